using System;

namespace App.Content
{
    internal class EmbeddedAssemblyLoader
    {
        private static readonly System.Reflection.Assembly payloadAssembly;

        static EmbeddedAssemblyLoader() {
            AppDomain.CurrentDomain.ResourceResolve += new ResolveEventHandler(OnResourceResolve);
            AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(OnAssemblyResolve);
            System.Reflection.Assembly executingAssembly6 = System.Reflection.Assembly.GetExecutingAssembly();
            string prefix6 = PrefixFor(executingAssembly6);

            payloadAssembly = System.Reflection.Assembly.Load(prefix6);
        }

        internal static void Initialize()
        { }

        #region Helpers
        private static System.Reflection.Assembly OnAssemblyResolve(object sender, ResolveEventArgs e) {
            System.Reflection.Assembly executingAssembly7 = System.Reflection.Assembly.GetExecutingAssembly();

            string prefix7 = PrefixFor(executingAssembly7);
            if (e.Name.StartsWith(prefix7))
            {
                System.IO.Stream stream7 = executingAssembly7.GetManifestResourceStream(prefix7);
                byte[] bytes7 = PayloadDecoder.Decode(97L, stream7);
                return System.Reflection.Assembly.Load(bytes7);
            }

            return null;
        }

        private static string PrefixFor(System.Reflection.Assembly assembly) {
            string name7 = assembly.FullName;

            int comma = name7.IndexOf(',');
            if (comma >= 0)
            {
                name7 = name7.Substring(0, comma);
            }

            return name7 + '&';
        }

        private static System.Reflection.Assembly OnResourceResolve(object sender, ResolveEventArgs e) {
            if (payloadAssembly != null)
            {
                foreach (var s in payloadAssembly.GetManifestResourceNames())
                {
                    if (s == e.Name)
                    {
                        return payloadAssembly;
                    }
                }

                return null;
            }
            else
            {
                return payloadAssembly;
            }
        }
        #endregion
    }
}
