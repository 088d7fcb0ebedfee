/*
 * Saves and loads profile repositories as binary files named after a profile, inside a folder
 * under a special system folder. The constructor creates that folder when it is missing and adds
 * stored attribute bits to it. Loading a name that has no file yields a new empty repository
 * rather than an error.
 */
using System;
using System.IO;
using System.Xml.Serialization;
namespace Licensing {
    internal class ProfileStore {
        private static readonly string FolderName = ResourceStrings.ReadString(1721);
        private static readonly string FileExtension = ResourceStrings.ReadString(1798);
        /// <summary>
        /// Resolved once per instance from a stored special-folder id combined with FolderName.
        /// </summary>
        private string storeDirectory = Path.Combine(Environment.GetFolderPath(((Environment.SpecialFolder) ResourceBytes.ReadInt32(900))), FolderName);
        public ProfileStore() {
            if (!Directory.Exists(storeDirectory)) {
                DirectoryInfo directory = Directory.CreateDirectory(storeDirectory);
                directory.Attributes =(FileAttributes) ((int) directory.Attributes | ResourceBytes.ReadInt32(904));
            }
        }
        public Zallevio.Common.Business.License.SnProfileRepository LoadProfile(string name) {
            Zallevio.Common.Business.License.SnProfileRepository repository;
            // LoadProfile and SaveProfile build the same path from name plus FileExtension, so a
            // saved profile is found again under the same name.
            string path = Path.Combine(storeDirectory, name + FileExtension);
            if (File.Exists(path)) {
                repository = FileSerializer<Zallevio.Common.Business.License.SnProfileRepository>.LoadBinary(path, null, ResourceBytes.ReadInt32(892) != 0);
            } else {
                repository = new Zallevio.Common.Business.License.SnProfileRepository();
            }
            return repository;
        }
        public void SaveProfile(Zallevio.Common.Business.License.SnProfileRepository repository, string name) {
            string path = Path.Combine(storeDirectory, name + FileExtension);
            FileSerializer<Zallevio.Common.Business.License.SnProfileRepository>.SaveBinary(repository, path, ResourceBytes.ReadInt32(896) != 0);
        }
    }
}
