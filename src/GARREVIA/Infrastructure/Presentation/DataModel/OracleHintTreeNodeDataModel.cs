/*
 * Presents one boolean hint property of an ISQLTuningOracleHints model as a tree node. Caption and
 * group name are fetched once at construction, IsChecked reads and writes the property by
 * reflection, and model changes come back as IsChecked notifications.
 */
using System.ComponentModel;
using System.Reflection;
using System.Waf.Foundation;
using Zallevio.SQLTuning.Interfaces;

namespace GARREVIA.Infrastructure.Presentation.DataModel
{
    /// <summary>
	/// This DataModel used to present one node in the SQLTuning
	/// </summary>
	public class OracleHintTreeNodeDataModel : BaseTreeNodeDataModel
	{
		private PropertyInfo _mPropInfo;
		private ISQLTuningOracleHints _mModel;
		private string _mGroupName;
		private string _mCaption;

		public OracleHintTreeNodeDataModel(PropertyInfo aPropInfo, ISQLTuningOracleHints aModel)
		{
			_mPropInfo = aPropInfo;

		    string aCaption = null;
		    string aGroupName = null;
		    aModel.GetOracleHintInfo(_mPropInfo, out aCaption, out aGroupName);

			_mCaption = aCaption;
			_mGroupName = aGroupName;
		    _mModel = aModel;

            // Keeps the node's check state in step when the hint changes elsewhere.
            _mModel.PropertyChanged += OracleHintPropertyChange;
		}

		private void OracleHintPropertyChange(object sender, PropertyChangedEventArgs e)
		{
			// Changes to other hints on the same model are ignored.
			if(e.PropertyName == _mPropInfo.Name) RaisePropertyChanged("IsChecked");
		}

        public override string GroupName
        {
            get { return _mGroupName; }
        }

		public override bool? IsChecked
		{
			// The property must hold a bool, so this getter never yields null.
			get {bool? i = (bool) _mPropInfo.GetValue(_mModel);return i;}
			set {_mPropInfo.SetValue(_mModel, value);}
		}
		public override string Caption
		{
			get { return _mCaption; }
		}

	}
}
