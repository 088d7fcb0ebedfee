/*
 * Holds SGA fetch options: selected users, command types, modules and order columns as untyped
 * lists, plus a row limit given as a top row count or top percentage with a limit type. Each
 * setter notifies only when the value differs, and lists are compared by reference, so filling or
 * clearing an already assigned list raises nothing.
 */
namespace Zallevio.Module.Common.Domain.DataModel.ExtractSQL
{
    using System;
    using System.Collections.Generic;
    using Zallevio.Module.Common.Business.DataModel.SQLWorkload;
    using System.Waf.Foundation;

    [Serializable]
	public class SQLWorkloadSGAOptions : SQLWorkloadFetchTypeOption
	{
		public SQLWorkloadSGAOptions() : base()
		{
		}

		#region 属性
		/// <summary>
		/// All four list selections start null until assigned.
		/// </summary>
		private List<object> FSelectedUsers;
		public List<object> SelectedUsers
		{
			get
			{
				return FSelectedUsers;
			}
			set
			{
				if(value != FSelectedUsers)
				{
					FSelectedUsers = value;
					this.RaisePropertyChanged();
				}
			}
		}

		private IList<object> FSelectedCommandTypes;
		public IList<object> SelectedCommandTypes
		{
			get
			{
				return FSelectedCommandTypes;
			}
			set
			{
				if(value != FSelectedCommandTypes)
				{
					FSelectedCommandTypes = value;
                    this.RaisePropertyChanged();
				}
			}
		}

		private IList<object> FSelectedModules;
		public IList<object> SelectedModules
		{
			get
			{
                return FSelectedModules;
			}
			set
			{
				if(value != FSelectedModules)
				{
					FSelectedModules = value;
					this.RaisePropertyChanged();
				}
			}
		}

        private IList<object> FSelectedOrderColumns;
        public IList<object> SelectedOrderColumns
        {
            get
            {
                return FSelectedOrderColumns;
            }
            set
            {
                if (value != FSelectedOrderColumns)
                {
                    FSelectedOrderColumns = value;
                    this.RaisePropertyChanged();
                }
            }
        }

		/// <summary>
		/// Starts at 10 rows, while TopPercentage starts at 0 and LimitType at RowCount.
		/// </summary>
		private Decimal FTopN =  10;
		/// <summary>
		/// 获取或设置N行
		/// </summary>
		public Decimal TopN
		{
			get
			{
				return FTopN;
			}
			set
			{
				if(value != FTopN)
				{
					FTopN = value;
					this.RaisePropertyChanged();
				}
			}
		}

		private Decimal FTopPercentage =  0;
		/// <summary>
		/// 获取或设置N%
		/// </summary>
		public Decimal TopPercentage
		{
			get
			{
				return FTopPercentage;
			}
			set
			{
				if(value != FTopPercentage)
				{
					FTopPercentage = value;
					this.RaisePropertyChanged();
				}
			}
		}

        private RowLimitType FLimitType = RowLimitType.RowCount;
		public RowLimitType LimitType
		{
			get
			{
                return FLimitType;
			}
			set
			{
                if (value != FLimitType)
				{
                    FLimitType = value;
                    this.RaisePropertyChanged();
				}
			}
		}

        public void NotifyAllChanged()
        {
            // Raises a change only for SelectedCommandTypes, giving a caller that edited that list
            // in place a way to notify listeners, since its setter ignores reassignment of the
            // same instance.
            this.RaisePropertyChanged(nameof(SelectedCommandTypes));
        }
		#endregion
	}
}
