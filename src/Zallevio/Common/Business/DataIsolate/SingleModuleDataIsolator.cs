/*
 * Stores one T per item folder, at AppDataFolder/aModuleFolder/aItemFolder/fileName. Load and Save
 * both build that path and pass it to FileIsolator, so Load returns default when nothing is saved
 * yet and Save creates missing folders. Delete removes the whole item folder.
 */
using System.IO;

namespace Zallevio.Common.Business.DataIsolate
{
	// --------------------------------------------------
	//  SingleModuleDataIsolator
	//	单一数据集数据隔离，用于单一大型数据集的隔离，存取通过完整文件路径调用。
	// --------------------------------------------------
	public class SingleModuleDataIsolator<T>
	{
		protected string FModuleFolder;
		private readonly string FFileName;
		/// <summary>
		/// The suffix is static, so it is read once for each closed T and shared by every instance
		/// of that type.
		/// </summary>
		private static readonly string transFile = Licensing.ResourceStrings.ReadString(2241);

		public SingleModuleDataIsolator(string aModuleFolder, string aFileName)
		{
			FModuleFolder = FileIsolator.GetDataFolder(aModuleFolder);
			// For example, aModuleFolder "Reports" and aFileName "data" give the folder
			// AppDataFolder\Reports and a file name of "data" followed by the suffix.
			FFileName = aFileName + transFile;
		}

		private string FileName
		{
			get { return FFileName; }
		}
		public T Load(string aItemFolder)
		{
			string dataFilePath = Path.Combine(GetModuleFolder(aItemFolder), FileName);
			return FileIsolator.Load<T>(dataFilePath);
		}

		public void Save(T aContent, string aItemFolder)
		{
			string dataFilePath = Path.Combine(GetModuleFolder(aItemFolder), FileName);
			FileIsolator.Save(aContent, dataFilePath);
		}

		public void Delete(string aItemFolder)
		{
			// The entire item folder is removed, so any other files kept in that folder are lost
			// with it.
			FileIsolator.DeleteFolder(GetModuleFolder(aItemFolder));
		}

		private string GetModuleFolder(string aItemFolder)
		{
			return Path.Combine(FModuleFolder, aItemFolder);
		}

		public string GetFullItemFolder(string aItemFolder)
		{
			return GetModuleFolder(aItemFolder);
		}
	}
}
