namespace App
{
    using System;
    using System.IO;
    using System.Reflection;

    [AttributeUsage(AttributeTargets.All, AllowMultiple = false)]
    class AssemblyInfoAttribute : System.Attribute
    {
        public AssemblyInfoAttribute(String str)
        {
        }
    }

    class EmbeddedAssemblyLoader
    {
        private static readonly Assembly FCurrentAssembly;

        /// <summary>
        /// Handlers are attached before Assembly.Load, so that load of the "&amp;" name can be
        /// served by the resolve handler.
        /// </summary>
        static EmbeddedAssemblyLoader()
        {
            AppDomain.CurrentDomain.ResourceResolve += CurrentDomain_ResourceResolve;
            AppDomain.CurrentDomain.AssemblyResolve += CurrentDomain_AssemblyResolve;

            Assembly myAssembly = Assembly.GetExecutingAssembly();

            string name = GetAssemblyName(myAssembly);
            FCurrentAssembly = Assembly.Load(name);
        }

        internal static void InitializeStatics()
        {
        }

        static private Assembly CurrentDomain_AssemblyResolve(Object sender, ResolveEventArgs args)
        {
            Assembly myAssembly = Assembly.GetExecutingAssembly();
            string name = GetAssemblyName(myAssembly);
            // Only names starting with that prefix come from the embedded resource. Other names
            // get null, so normal lookup continues.
            if (args.Name.StartsWith(name))
            {
                // Load assembly from resource.
                Stream stream = myAssembly.GetManifestResourceStream(name);
                byte[] assemblyRawBytes = StreamDecryptor.DecryptWithFallback(97L, stream);

                return Assembly.Load(assemblyRawBytes);
            }

            return null;
        }

        /// <summary>
        /// Keeps the simple name before the first comma and appends '&amp;', e.g. "App,
        /// Version=..." gives "App&amp;".
        /// </summary>
        private static string GetAssemblyName(Assembly assembly)
        {
            var fullName = assembly.FullName;
            int index = fullName.IndexOf(',');
            if (index >= 0)
            {
                fullName = fullName.Substring(0, index);
            }
            return fullName + '&';
        }

        /// <summary>
        /// Serves only resource names that the loaded assembly lists exactly.
        /// </summary>
        static private Assembly CurrentDomain_ResourceResolve(Object sender, ResolveEventArgs args)
        {
            if (FCurrentAssembly == null)
            {
                return null;
            }

            var names = FCurrentAssembly.GetManifestResourceNames();
            foreach (var name in names)
            {
                if (name == args.Name)
                {
                    return FCurrentAssembly;
                }
            }

            return null;
        }
    }
}
