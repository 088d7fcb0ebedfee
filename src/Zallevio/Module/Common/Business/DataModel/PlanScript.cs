/*
 * Holds a SQL statement together with commands to run before and after it, and renders them as one
 * script text. ToString writes each prefix command on its own line, then a blank line and the
 * statement, then a blank line and each postfix command. ProcessEndings trims every piece and
 * gives it a closing separator. Only SQLText raises a change notification through the base model;
 * the command lists are replaced without one.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Waf.Foundation;
using PlanAnalysis;
using Zallevio.Module.Common.Business.Interfaces;

namespace Zallevio.Module.Common.Business.DataModel
{
    [Serializable]
    public class PlanScript : Model, IPlanScript
    {
        private string FSQLText;
        private List<string> FPrefixCommands;
        private List<string> FPosfixCommands;
        
        public PlanScript()
        {
        }
        public string SQLText
        {
            get { return FSQLText; }
            set { SetProperty(ref FSQLText, value); }
        }
        public List<string> PrefixCommands
        {
            get
            {
                return FPrefixCommands;
            }
            set
            {
                FPrefixCommands = value;
            }
        }
        public List<string> PosfixCommands
        {
            get
            {
                return FPosfixCommands;
            }
            set
            {
                FPosfixCommands = value;
            }
        }
        
        public override string ToString()
        {
            var retValue = new StringBuilder();
            if (!CollectionChecks.IsNullOrEmpty(PrefixCommands))
            {
                foreach (string L_Str in PrefixCommands)
                {
                    retValue.AppendLine(ProcessEndings(L_Str));
                }
                retValue.AppendLine("");
            }
            retValue.AppendLine(ProcessEndings(SQLText));
            if (!CollectionChecks.IsNullOrEmpty(PosfixCommands))
            {
                retValue.AppendLine("");
                foreach (string L_Str in PosfixCommands)
                {
                    retValue.AppendLine(ProcessEndings(L_Str));
                }
            }

            return retValue.ToString();
        }

        /// <summary>
        /// Trims the text, then appends HintFormatter.ListSeparator unless the trimmed text already
        /// ends with it, so no piece gets the separator twice. The text must not be null, because
        /// Trim is called on it.
        /// </summary>
        private string ProcessEndings(string aStr)
        {
            aStr = aStr.Trim();
            if (aStr.EndsWith(HintFormatter.ListSeparator.ToString()))
            {
                return aStr;
            }
            else
            {
                return aStr + HintFormatter.ListSeparator.ToString();
            }
        }
    }
}
