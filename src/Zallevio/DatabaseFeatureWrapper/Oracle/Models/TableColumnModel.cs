/*
 * Holds one column's metadata as a flat record of text, number and date values, with one property
 * per value backed by a private field. Every property has a public getter and an internal setter,
 * so code outside this assembly can read a record but only code inside it can fill one. No
 * property checks or converts what it stores, and each getter returns exactly the last value set.
 */
using System;
namespace Zallevio.DatabaseFeatureWrapper.Oracle.Models {
	public class TableColumnModel
	{
		/// <summary>
		/// Sets nothing, so until the internal setters run, string properties read as null, decimal
		/// and long ones as 0, and LAST_ANALYZED as DateTime.MinValue.
		/// </summary>
		public TableColumnModel()
		{
		}

		/// <summary>
		/// Every property in this class follows this pattern of a public getter and an internal
		/// setter. A caller in another assembly therefore sees these members as read-only.
		/// </summary>
		public string OWNER
		{
			get
			{
				return this.owner;
			}
			internal set
			{
				this.owner = value;
			}
		}

		public string TABLE_NAME
		{
			get
			{
				return this.tableName;
			}
			internal set
			{
				this.tableName = value;
			}
		}

		public string COLUMN_NAME
		{
			get
			{
				return this.columnName;
			}
			internal set
			{
				this.columnName = value;
			}
		}

		public string DATA_TYPE
		{
			get
			{
				return this.dataType;
			}
			internal set
			{
				this.dataType = value;
			}
		}

		public string DATA_TYPE_MOD
		{
			get
			{
				return this.dataTypeMod;
			}
			internal set
			{
				this.dataTypeMod = value;
			}
		}

		public string DATA_TYPE_OWNER
		{
			get
			{
				return this.dataTypeOwner;
			}
			internal set
			{
				this.dataTypeOwner = value;
			}
		}

		/// <summary>
		/// Numeric values are held as decimal, so a stored value comes back exactly as it was set,
		/// with no binary floating-point rounding.
		/// </summary>
		public decimal DATA_LENGTH
		{
			get
			{
				return this.dataLength;
			}
			internal set
			{
				this.dataLength = value;
			}
		}

		public decimal DATA_PRECISION
		{
			get
			{
				return this.dataPrecision;
			}
			internal set
			{
				this.dataPrecision = value;
			}
		}

		public decimal DATA_SCALE
		{
			get
			{
				return this.dataScale;
			}
			internal set
			{
				this.dataScale = value;
			}
		}

		public string NULLABLE
		{
			get
			{
				return this.nullable;
			}
			internal set
			{
				this.nullable = value;
			}
		}

		public decimal COLUMN_ID
		{
			get
			{
				return this.columnId;
			}
			internal set
			{
				this.columnId = value;
			}
		}

		public decimal DEFAULT_LENGTH
		{
			get
			{
				return this.defaultLength;
			}
			internal set
			{
				this.defaultLength = value;
			}
		}

		/// <summary>
		/// Unlike the other numeric properties, this one is a long, so it holds only whole numbers.
		/// </summary>
		public long DATA_DEFAULT
		{
			get
			{
				return this.dataDefault;
			}
			internal set
			{
				this.dataDefault = value;
			}
		}

		public decimal NUM_DISTINCT
		{
			get
			{
				return this.numDistinct;
			}
			internal set
			{
				this.numDistinct = value;
			}
		}

		public decimal DENSITY
		{
			get
			{
				return this.density;
			}
			internal set
			{
				this.density = value;
			}
		}

		public decimal NUM_NULLS
		{
			get
			{
				return this.numNulls;
			}
			internal set
			{
				this.numNulls = value;
			}
		}

		public decimal NUM_BUCKETS
		{
			get
			{
				return this.numBuckets;
			}
			internal set
			{
				this.numBuckets = value;
			}
		}

		/// <summary>
		/// DateTime is a value type, so a record never given this value reports DateTime.MinValue
		/// rather than null, and callers cannot tell an unset value from that date.
		/// </summary>
		public DateTime LAST_ANALYZED
		{
			get
			{
				return this.lastAnalyzed;
			}
			internal set
			{
				this.lastAnalyzed = value;
			}
		}

		public decimal SAMPLE_SIZE
		{
			get
			{
				return this.sampleSize;
			}
			internal set
			{
				this.sampleSize = value;
			}
		}

		public string CHARACTER_SET_NAME
		{
			get
			{
				return this.characterSetName;
			}
			internal set
			{
				this.characterSetName = value;
			}
		}

		public decimal CHAR_COL_DECL_LENGTH
		{
			get
			{
				return this.charColDeclLength;
			}
			internal set
			{
				this.charColDeclLength = value;
			}
		}

		public string GLOBAL_STATS
		{
			get
			{
				return this.globalStats;
			}
			internal set
			{
				this.globalStats = value;
			}
		}

		public string USER_STATS
		{
			get
			{
				return this.userStats;
			}
			internal set
			{
				this.userStats = value;
			}
		}

		public decimal AVG_COL_LEN
		{
			get
			{
				return this.avgColLen;
			}
			internal set
			{
				this.avgColLen = value;
			}
		}

		public decimal CHAR_LENGTH
		{
			get
			{
				return this.charLength;
			}
			internal set
			{
				this.charLength = value;
			}
		}

		/// <summary>
		/// Each private field backs the property of matching name above and is read or written only
		/// by that property's getter and setter.
		/// </summary>
		private string owner;

		private string tableName;

		private string columnName;

		private string dataType;

		private string dataTypeMod;

		private string dataTypeOwner;

		private decimal dataLength;

		private decimal dataPrecision;

		private decimal dataScale;

		private string nullable;

		private decimal columnId;

		private decimal defaultLength;

		private long dataDefault;

		private decimal numDistinct;

		private decimal density;

		private decimal numNulls;

		private decimal numBuckets;

		private DateTime lastAnalyzed;

		private decimal sampleSize;

		private string characterSetName;

		private decimal charColDeclLength;

		private string globalStats;

		private string userStats;

		private decimal avgColLen;

		/// <summary>
		/// A new property needs both a field here and a matching getter and internal setter above
		/// to fit the rest of the class.
		/// </summary>
		private decimal charLength;
	}
}
