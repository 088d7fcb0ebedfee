/*
 * Keeps named items for one connection key, each item pairing an entry in a shared index file with
 * module data stored under a separate data path. Index entries live in an in-memory list and are
 * matched by both item key and connection key. After each change the whole list is written back to
 * disk. The item content itself is saved, loaded and deleted through the subclass's
 * ModuleIsolator. Derived classes supply that isolator and the module folder, and they can
 * override the data-level steps.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zallevio.Common.Business.DataModel;

namespace Zallevio.Common.Business.DataIsolate
{
	// --------------------------------------------------
	//  BaseModuleDataIsolator
	//	模块数据隔离器，供模块调用。
	// --------------------------------------------------
	public abstract class BaseModuleDataIsolator<T> : IModuleDataIsolator
	{        
		/// <summary>
		/// Shared with every other instance of the same T whose module folder gives the same index
		/// path, so changes made through one instance are seen by the others.
		/// </summary>
		private readonly IndexFile FIndexData;
		/// <summary>
		/// Filter applied to every index lookup, so instances with different keys see only their
		/// own entries in the shared file.
		/// </summary>
		internal readonly string connectionKey;

		protected abstract SingleModuleDataIsolator<T> ModuleIsolator { get; }

		protected abstract string ModuleFolder { get; }

		#region ctor
		public BaseModuleDataIsolator(string aConnKey)
		{
			connectionKey = aConnKey; 
			// Reads the abstract ModuleFolder, so the derived class's override runs before its own
			// constructor body does.
			string indexFilePath = System.IO.Path.Combine(FileIsolator.GetDataFolder(ModuleFolder), IndexFilePath);
			FIndexData = IndexFileCache.GetIndexFile(indexFilePath);
		}
		#endregion

		#region IModuleDataIsolator 成员

		/// <summary>
		/// Static, so it is set before any constructor runs and the constructor can combine it with
		/// the data folder.
		/// </summary>
		private static readonly string IndexFilePath = Licensing.ResourceStrings.ReadString(2222);

		public List<ModuleIndexData> LoadAllIndexes()
		{
			return FIndexData.FindByConnectionKey(connectionKey);
		}

		public void Save(T aItemContent, DateTime aCreateTime, string aItemName, string aDisplayName, string aDataPath)
		{
			// The index entry is written before the data, so a failure in the data save leaves an
			// entry pointing at that data path.
			FIndexData.Upsert(aCreateTime, aItemName, aDisplayName, aDataPath, connectionKey);
			SaveModuleData(aItemContent, aDataPath);
		}

		protected virtual void SaveModuleData(T aItemContent, string aDataPath)
		{
			ModuleIsolator.Save(aItemContent, aDataPath);
		}

		public T Load(string aItemName)
		{
			// Returns default(T) for an unknown name, which is null for reference types, instead
			// of throwing.
			var module = FIndexData.FindEntry(aItemName, connectionKey);
			if (module == null)
				return default(T);
			return LoadModuleData(module.DataPath);
		}

		protected virtual T LoadModuleData(string aDataPath)
		{
			return ModuleIsolator.Load(aDataPath);
		}

		public void Delete(string aItemName)
		{
			ModuleIndexData moduleItem = FIndexData.FindEntry(aItemName, connectionKey);
			if (moduleItem == null)
				return;

			FIndexData.RemoveEntry(moduleItem.Key, connectionKey);
			// Passes the entry's stored data path, not the item name.
			DeleteModuleFolder(moduleItem.DataPath);
		}

		protected virtual void DeleteModuleFolder(string aItemName)
		{
			ModuleIsolator.Delete(aItemName);
		}

		protected virtual void DeleteModuleDataByConnectionKey(IList<string> aDataPaths)
		{
			// A null or empty list deletes nothing.
			if (Licensing.CollectionHelpers.IsNullOrEmpty(aDataPaths))
				return;
            
			foreach (var dataPath in aDataPaths)
			{
				ModuleIsolator.Delete(dataPath);
			}
		}

		public void UpdateDisplayName(string aItemName, string newName)
		{
			FIndexData.RenameEntry(aItemName, newName, connectionKey);
		}


		public bool Exist(string aItemName)
		{
			// Builds a filtered copy of the index on each call.
			return LoadAllIndexes().Exists(c => c.Key == aItemName);
		}

		#endregion

		#region DataAccess
		private class IndexFile
		{
			internal readonly string filePath;
			private readonly List<ModuleIndexData> FIndexes;

			internal IndexFile(string indexFilePath)
			{
				filePath = indexFilePath;
				if (!System.IO.File.Exists(indexFilePath))
					FIndexes = new List<ModuleIndexData>();
				else
				{
					FIndexes = FileIsolator.Load<List<ModuleIndexData>>(indexFilePath);
				}
			}

			public List<ModuleIndexData> FindByConnectionKey(string connKey)
			{
				return FIndexes.Where(item => item.ConnectionKey == connKey).ToList();
			}

			public void Upsert(DateTime aCreateTime, string aIndexName, string displayName, 
				string aDataPath, string connKey)
			{
				// For an existing entry only the display name changes, and its create time and
				// data path stay as first saved.
				ModuleIndexData moduleIndex = FIndexes.SingleOrDefault(c => c.Key == aIndexName && c.ConnectionKey == connKey);
				if (moduleIndex != null)
				{
					moduleIndex.Update(displayName);
				}
				else
				{
					ModuleIndexData newIndex = new ModuleIndexData(aCreateTime, aIndexName, connKey, displayName, aDataPath);
					FIndexes.Add(newIndex);
				}
				FileIsolator.Save(FIndexes, filePath);
			}

			public void RemoveEntry(string aIndexName, string connKey)
			{
				ModuleIndexData moduleIndex = FIndexes.SingleOrDefault(c => c.Key == aIndexName && c.ConnectionKey == connKey);
				if (moduleIndex != null)
				{
					bool re = FIndexes.Remove(moduleIndex);
					// Once the last entry of any connection key is removed, the index file is
					// deleted instead of being saved empty.
					if (FIndexes.Count < 1)
					{
						FileIsolator.Delete(filePath);
					}
					else
					{
						FileIsolator.Save(FIndexes, filePath);
					}
				}
			}

			public void RenameEntry(string aItemName, string displayName, string connKey)
			{
				// Single throws if no entry matches, unlike the other lookups, which return null.
				FIndexes.Single(c => c.Key == aItemName && c.ConnectionKey == connKey).Update(displayName);
				FileIsolator.Save(FIndexes, filePath);
			}            

			public ModuleIndexData FindEntry(string aIndexName, string connKey)
			{
				return FIndexes.SingleOrDefault(
					c => c.Key == aIndexName && c.ConnectionKey == connKey);
			}
		}

		/// <summary>
		/// A cache keyed by file path that only grows. Because it is nested in a generic class,
		/// each T gets its own cache.
		/// </summary>
		private class IndexFileCache
		{
			private IndexFileCache()
			{
			}

			private static readonly IndexFileCache ins = new IndexFileCache();
			private readonly List<IndexFile> _IndexCaches = new List<IndexFile>();
		    

			public static IndexFile GetIndexFile(string indexFilePath)
			{
				IndexFile indexData = ins._IndexCaches.SingleOrDefault(c => c.filePath == indexFilePath);
				if (indexData == null)
				{
					indexData = new IndexFile(indexFilePath);
					ins._IndexCaches.Add(indexData);
				}
				return indexData;
				
			}
		}     
		#endregion

	}
}
