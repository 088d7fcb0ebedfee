namespace GARREVIA.Infrastructure.Presentation.DataModel
{
    /// <summary>
	/// This DataModel used to present group node in the treelist
	/// </summary>
	public class TreeGroupNodeDataModel : BaseTreeNodeDataModel
	{
		private string _mGroupName;

		/// <summary>
		/// Constructor
		/// </summary>
		public TreeGroupNodeDataModel(string aGroupName, bool? aIsChecked)
		{
			this._mGroupName = aGroupName;
			IsChecked = aIsChecked;
		}

		public override bool? IsChecked { get; set; }
		public override string Caption
		{
			get { return _mGroupName; }
		}

        /// <summary>
        /// A group node belongs to no group, so this is always null; its group name is exposed as
        /// Caption instead.
        /// </summary>
        public override string GroupName
        {
            get
            {
                return null;
            }
        }
	}
}
