/*
 * Builds a multi-line report of missing grants from two bound values, a list of user names and a
 * list of object privileges. The users line comes first, then the Select entries, then the Execute
 * entries, with each entry's owner and name on its own line. Any section with no items is left
 * out.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using Licensing;
using Zallevio.Infrastructure.Interface;

namespace Zallevio.Infrastructure.Presentation.Converters
{
    public class FunctionPrivilegesToTextConverter : IMultiValueConverter
    {
        public FunctionPrivilegesToTextConverter()
        {

        }

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // If any bound source is null or unset, returning UnsetValue lets the binding use its
            // fallback instead of showing partial text.
            if (values == null || values.Any(l => l == null || l == DependencyProperty.UnsetValue))
            {
                return DependencyProperty.UnsetValue;
            }

            string resultText = string.Empty;
            // Binding order matters: index 0 must be a List<string> and index 1 a
            // List<ObjectPrivilege>, or these casts throw.
            List<string> needGrantUsers = (List<string>)values[0];
            if (needGrantUsers != null && !needGrantUsers.IsNullOrEmpty())
            {
                // For users A and B this gives "Below users need to be granted A B:" followed by a
                // newline.
                String userlist = String.Join(" ", needGrantUsers);
                resultText += String.Format("Below users need to be granted {0}:" + Environment.NewLine, userlist);
            }

            var missingPrivileges = (List<ObjectPrivilege>)values[1];
            if (missingPrivileges != null && !missingPrivileges.IsNullOrEmpty())
            {
                // Privilege names must match exactly, case included, so entries with any other
                // value appear in neither section.
                var select = missingPrivileges.Where(l => l.Privilege == "Select").ToList();
                if (!select.IsNullOrEmpty())
                {
                    resultText += String.Format("Below views need to be granted {0}:" + Environment.NewLine, "select");
                    foreach (var item in select)
                    {
                        resultText += String.Format("ALL_ALL_TABLES.OWNER=\"{0}\",ALL_ALL_TABLES.TABLE_NAME=\"{1}\"" + Environment.NewLine, item.Owner, item.Name);
                    }
                }

                var execution = missingPrivileges.Where(l => l.Privilege == "Execute").ToList();
                if (!execution.IsNullOrEmpty())
                {
                    resultText += String.Format("Below functions/pakcages need to be granted {0}:" + Environment.NewLine, "execution");
                    foreach (var item in execution)
                    {
                        resultText += String.Format("ALL_ALL_TABLES.OWNER=\"{0}\",ALL_ALL_TABLES.TABLE_NAME=\"{1}\"" + Environment.NewLine, item.Owner, item.Name);
                    }
                }
            }

            // Strips the newline that ends the last written line.
            return resultText.TrimEnd();
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
