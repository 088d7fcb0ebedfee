namespace Licensing {
    
    
    /// <summary>
    /// EmbeddedAssemblyLoader это статический класс для загрузки встроенных сборок
    /// из ресурсов сборки.
    /// </summary>
    internal class EmbeddedAssemblyLoader {
        
        /// <summary>
        /// Сборка, загруженная из ресурсов.
        /// </summary>
        private static readonly System.Reflection.Assembly embeddedAssembly;
        
        /// <summary>
        /// Инициализирует статический <see cref="EmbeddedAssemblyLoader" /> класс.
        /// </summary>
        static EmbeddedAssemblyLoader() {
            System.AppDomain.CurrentDomain.ResourceResolve += EmbeddedAssemblyLoader.OnResourceResolve;
            System.AppDomain.CurrentDomain.AssemblyResolve += EmbeddedAssemblyLoader.OnAssemblyResolve;
            System.Reflection.Assembly executingAssembly = System.Reflection.Assembly.GetExecutingAssembly();
            string assemblyName = EmbeddedAssemblyLoader.GetEmbeddedAssemblyName(executingAssembly);
            embeddedAssembly = System.Reflection.Assembly.Load(assemblyName);
        }
        
        internal static void Initialize() {
        }
        
        /// <summary>
        /// Когда среда разрешает сборку, эта функция проверяет ресурсы
        /// выполняемой сборки и загружает из них сборку,
        /// если потребуется.
        /// </summary>
        /// <param name="sender">Отправитель.</param>
        /// <param name="e">Аргументы обработчика событий.</param>
        /// <returns>Сборка, которую формирует это разрешение.</returns>
        private static System.Reflection.Assembly OnAssemblyResolve(object sender, System.ResolveEventArgs e) {
            System.Reflection.Assembly executingAssembly = System.Reflection.Assembly.GetExecutingAssembly();
            string assemblyName = EmbeddedAssemblyLoader.GetEmbeddedAssemblyName(executingAssembly);
            if (e.Name.StartsWith(assemblyName)) {
                System.IO.Stream stream = executingAssembly.GetManifestResourceStream(assemblyName);
                byte[] assemblyBytes = ResourceDecoder.ReadResourceSafe(97, stream);
                return System.Reflection.Assembly.Load(assemblyBytes);
            }
            return null;
        }
        
        /// <summary>
        /// Получает имя сборки с суффиксом '&amp;'.
        /// </summary>
        /// <param name="executingAssembly">The executing assembly.</param>
        /// <returns>Имя встроенной сборки.</returns>
        private static string GetEmbeddedAssemblyName(System.Reflection.Assembly executingAssembly) {
            string text = executingAssembly.FullName;
            int commaIndex = text.IndexOf(',');
            if (commaIndex >= 0) {
                text = text.Substring(0, commaIndex);
            }
            return text + '&';
        }
        
        /// <summary>
        /// Если указанный ресурс не может быть найден, он будет проверен в
        /// ресурсах загруженной встроенной сборки.
        /// </summary>
        /// <param name="sender">Отправитель.</param>
        /// <param name="e">Аргументы обработчика событий.</param>
        /// <returns>Сборка из локальных ресурсов.</returns>
        private static System.Reflection.Assembly OnResourceResolve(object sender, System.ResolveEventArgs e) {
            if (embeddedAssembly != null) {
                string[] manifestResourceNames = embeddedAssembly.GetManifestResourceNames();
                for (int i = 0; i < manifestResourceNames.Length; ++i) {
                    if (manifestResourceNames[i] == e.Name) {
                        return embeddedAssembly;
                    }
                }
                return null;
            }
            else {
                return embeddedAssembly;
            }
        }
    }
}
