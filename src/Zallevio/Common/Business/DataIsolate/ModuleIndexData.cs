/*
 * Serializable index entry for one module's data: creation time, search key, connection key,
 * display name and data path. Two entries are equal when Key and ConnectionKey match, whatever
 * their other fields hold. GetHashCode reads one value from Licensing.ResourceBytes and uses no
 * field of the instance. Update changes only the display name, which leaves equality unchanged.
 */
using System;

namespace Zallevio.Common.Business.DataIsolate
{
	// --------------------------------------------------
	//  ModuleIndex
	//  [功能说明] 模块索引数据。
	// --------------------------------------------------
	[Serializable]
	public class ModuleIndexData
	{
		#region 保存导出数据
		public ModuleIndexData() { }

		/// <summary>
		/// The third argument, connKey, becomes ConnectionKey, even though ConnectionKey is
		/// declared last among the properties.
		/// </summary>
		public ModuleIndexData(DateTime aCreateTime, string key, string connKey, string displayName, string dataPath):
			this()
		{
			CreateTime = aCreateTime;
			Key = key;
			ConnectionKey = connKey;
			DisplayName = displayName;
			DataPath = dataPath;
		}

		/// <summary>
		/// 配置创建时间，标识文件。
		/// </summary>
		public DateTime CreateTime { get; set; }

		/// <summary>
		/// 搜索用索引名称。
		/// </summary>
		public string Key { get; set; }

		/// <summary>
		/// 控件绑定显示名称。
		/// </summary>
		public string DisplayName { get; set; }

		/// <summary>
		/// 数据位置（标识）
		/// </summary>
		public string DataPath { get; set; }

		/// <summary>
		/// 隔离数据库配置用
		/// </summary>
		public string ConnectionKey { get; set; }
		#endregion
		#region Methods

		public override int GetHashCode()
		{
			return Licensing.ResourceBytes.ReadInt32(1260);
		}

		public override bool Equals(object obj)
		{
			ModuleIndexData index= obj as ModuleIndexData;
			if (index == null)
				return false;
			// Strings are compared by ordinal value, and two null keys count as equal; CreateTime,
			// DisplayName and DataPath are ignored.
			if (index.Key == Key && index.ConnectionKey == ConnectionKey)
				return true;
			return false;
		}

		#endregion
		/// <summary>
		/// 更新显示名称
		/// </summary>
		public void Update(string newDisplayName)
		{
			DisplayName = newDisplayName;
		}
	}
}
