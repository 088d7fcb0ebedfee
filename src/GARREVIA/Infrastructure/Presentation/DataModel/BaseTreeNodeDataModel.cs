using System.Waf.Foundation;

namespace GARREVIA.Infrastructure.Presentation.DataModel
{
    /// <summary>
	/// This DataModel used to present one node in the SQLTuning
	/// </summary>
	public abstract class BaseTreeNodeDataModel : Model
	{
		/// <summary>
		/// Nullable so a node can show a third, undetermined check state.
		/// </summary>
		public abstract bool? IsChecked { get; set; }
		public abstract string Caption { get; }
		public abstract string GroupName { get; }
	}
}
