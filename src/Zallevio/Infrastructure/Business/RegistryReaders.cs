using System.Text;
using Microsoft.Win32;

namespace Zallevio.Infrastructure.Business
{
    /// <summary>Reads the Oracle keys of the local machine's registry as text for the support bundle.</summary>
    public interface IRegistryReader
    {
        string GetValueString();
    }

    public class LocalRegistryReader : IRegistryReader
    {
        private readonly RegistryView view;

        public LocalRegistryReader(RegistryView aView)
        {
            view = aView;
        }

        protected virtual string KeyPath => @"SOFTWARE\ORACLE";

        public string GetValueString()
        {
            var builder = new StringBuilder();
            using (RegistryKey root = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, view))
            using (RegistryKey key = root.OpenSubKey(KeyPath))
            {
                builder.AppendFormat("[{0} {1}]", view, KeyPath).AppendLine();
                if (key != null)
                {
                    AppendKey(builder, key);
                }
            }
            return builder.ToString();
        }

        private static void AppendKey(StringBuilder builder, RegistryKey key)
        {
            builder.AppendLine(key.Name);
            foreach (string name in key.GetValueNames())
            {
                builder.AppendFormat("  {0} = {1}", name, key.GetValue(name)).AppendLine();
            }
            foreach (string subKeyName in key.GetSubKeyNames())
            {
                using (RegistryKey subKey = key.OpenSubKey(subKeyName))
                {
                    if (subKey != null)
                    {
                        AppendKey(builder, subKey);
                    }
                }
            }
        }
    }

    /// <summary>The 32-bit programs' view on a 64-bit Windows.</summary>
    public class WowRegistryReader : LocalRegistryReader
    {
        public WowRegistryReader(RegistryView aView) : base(aView)
        {
        }

        protected override string KeyPath => @"SOFTWARE\Wow6432Node\ORACLE";
    }
}
