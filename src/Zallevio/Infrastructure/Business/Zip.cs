using System;
using System.IO.Compression;
using System.IO;

namespace Zallevio.Infrastructure.Business
{
	/// <summary>
	/// This class provides support bundle extended methods to ZipArchive class in .NET framework.
	/// http://msdn.microsoft.com/en-us/library/system.io.compression.ziparchive.aspx
	/// </summary>
	public class Zip: IDisposable
	{
		// filename variable for extended zip class.
		private string zipFileName;

		/// <summary>
		/// Initializer method for creating Archive settings.
		/// </summary>
		/// <param name="aZipFileName">Archive file name</param>
		public Zip(string aZipFileName)
		{
			// Only the name is stored. Each Add call opens and closes the archive itself, so
			// Dispose has nothing to release.
			zipFileName = aZipFileName;
		}

		/// <summary>
		/// Add file to Zip Archive with defined file name
		/// </summary>
		/// <param name="aFileName">FileName property</param>
		/// <param name="aEntryName">Assign the file its destination path in ZipArchive</param>
		public void AddFile(string aFileName, string aEntryName)
		{
			// OpenOrCreate makes the file on the first call. FileShare.None means an open handle
			// elsewhere causes an IOException. The entry is written when the archive is disposed.
			// Adding an existing entry name creates a second entry rather than replacing it.
			using (ZipArchive archive= new ZipArchive(new FileStream(zipFileName,FileMode.OpenOrCreate, FileAccess.ReadWrite,FileShare.None),ZipArchiveMode.Update))
			{
				ZipArchiveEntry entry = ZipFileExtensions.CreateEntryFromFile(archive, aFileName, Path.Combine(aEntryName));
			}
			
			
		}

		/// <summary>
		/// Add a string content to the zip archive with defined entry name
		/// </summary>
		/// <param name="aStrContent">Text written into the entry</param>
		/// <param name="aEntryName">Assign the file its destination path in ZipArchive</param>
		public void AddString(string aStrContent,string aEntryName)
		{
			using (
				ZipArchive archive =
					new ZipArchive(
						new FileStream(zipFileName, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.None),
						ZipArchiveMode.Update))
			{
				// The writer must be disposed before the archive, so the entry stream is flushed
				// and closed first.
				using (
					StreamWriter writer =
						new StreamWriter(archive.CreateEntry(aEntryName).Open()))
				{
					writer.Write(aStrContent);
				}
			}
		}

		/// <summary>
		/// Releases resources.
		/// </summary>
		public void Dispose()
		{
			
		}
	}
}
