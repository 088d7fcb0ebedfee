/*
 * Stores objects as binary files and reads them back, creating a missing folder before a save and
 * returning the type's default when the file to load is absent. Loading passes a binder that
 * admits only primitives, strings, decimals, dates, the program's own types and a few framework
 * generics built from them. The remaining helpers delete single files, whole folders or the files
 * matching an extension under a folder, and build paths below the application data folder.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;

namespace Zallevio.Common.Business.DataIsolate
{
    // --------------------------------------------------
    //  FileIsolator
    //  [功能说明] 文件隔离存取支持类，提供泛型化的序列化和反序列化支持。
    // --------------------------------------------------
    public static class FileIsolator
    {
        #region 保存
        public static void Save<T>(T aItem, string aFilePath)
        {
            string folder = Path.GetDirectoryName(aFilePath);
            if (!Directory.Exists(folder))
            {
                CreateFolder(folder);
            }
            Licensing.FileSerializer<T>.SaveBinary(aItem, aFilePath, true);
        }

        public static void CreateFolder(string aPath)
        {
            if (!Directory.Exists(aPath))
            {
                Directory.CreateDirectory(aPath);
            }
        }
        #endregion

        #region 读取
        public static T Load<T>(string aFilePath)
        {
            if (!File.Exists(aFilePath))
                return default(T);
            return Licensing.FileSerializer<T>.LoadBinary(aFilePath, new DataTypeBinder(), true);
        }

        /// <summary>
        /// Binds only the types that the saved data are made of: the program's own types, and the framework's
        /// lists of them. A file changed outside the program can make no other type.
        /// </summary>
        private sealed class DataTypeBinder : SerializationBinder
        {
            private static readonly Type[] FrameworkTypes = { typeof(List<>), typeof(ObservableCollection<>), typeof(Nullable<>) };

            public override Type BindToType(string assemblyName, string typeName)
            {
                // Passing true makes an unresolvable name throw instead of returning null, so
                // IsDataType never sees null.
                Type type = Type.GetType(typeName + ", " + assemblyName, true);
                if (!IsDataType(type))
                {
                    throw new SerializationException("A data file may not hold the type " + type.FullName + ".");
                }
                return type;
            }

            private static bool IsDataType(Type aType)
            {
                // Arrays and other element types are judged by their element, so an array of one
                // of the program's types passes exactly when that type does.
                if (aType.HasElementType)
                    return IsDataType(aType.GetElementType());
                // Every generic argument must pass first. A Dictionary with string keys and int
                // values passes this step but fails below, because its definition is not in
                // FrameworkTypes.
                if (aType.IsGenericType && !aType.GetGenericArguments().All(IsDataType))
                    return false;
                Type definition = aType.IsGenericType ? aType.GetGenericTypeDefinition() : aType;
                // The DeclaringType test also admits types nested inside the listed generics.
                return aType.IsPrimitive || aType == typeof(string) || aType == typeof(decimal) || aType == typeof(DateTime)
                    || aType.Assembly == typeof(FileIsolator).Assembly
                    || FrameworkTypes.Contains(definition) || FrameworkTypes.Contains(definition.DeclaringType);
            }
        }
        #endregion

        #region 移除

        public static void Delete(string aFilePath)
        {
            if (File.Exists(aFilePath))
                File.Delete(aFilePath);
        }

        public static void DeleteFolder(string aFolder)
        {
            if (Directory.Exists(aFolder))
            {
                string[] files = Directory.GetFiles(aFolder); //当前文件夹下文件
                for (int i = 0; i < files.Length; i++)
                {
                    File.Delete(files[i]);
                }
                // The recursive delete removes any subfolders and their contents as well.
                Directory.Delete(aFolder, true);
            }
        }

        /// <summary>
        /// 移除指定文件夹下指定后缀名的文件
        /// </summary>
        public static bool ClearFileFormFolder(string aPath, string aExtension)
        {
            if (!Directory.Exists(aPath))
                return false;
            try
            {
                // The search pattern is a resource string followed by the extension, and it is
                // applied to every subfolder too.
                var bb = Licensing.ResourceStrings.ReadString(1709) + aExtension; var files = Directory.GetFiles(aPath, bb, SearchOption.AllDirectories);
                for (int i = 0; i < files.Length; i++)
                {
                    File.Delete(files[i]);
                }
                return true;
            }
            catch
            {
                // Files deleted before a failure stay deleted, so false can mean a partial clear.
                return false;
            }
        }

        #endregion
        /// <summary>
        /// 获得数据文件存储目录，并如果aSubPath不为空且与数据文件存储目录的子目录，
        /// 则返回最终存储目录。
        /// </summary>
        public static string GetDataFolder(string aSubPath)
        {
            var FBaseDataFolder = Licensing.AppPaths.AppDataFolder;
            if (!String.IsNullOrEmpty(aSubPath))
                FBaseDataFolder = Path.Combine(FBaseDataFolder, aSubPath);
            return FBaseDataFolder;
        }           
        
    }
}
