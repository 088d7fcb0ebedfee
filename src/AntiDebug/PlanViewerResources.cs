/*
 * Supplies shared values for the plan viewer: a list of font sizes read from EmbeddedBlob and a
 * binding source that resolves to an enclosing PlanViewer.
 */
namespace AntiDebug
{
  internal class AssemblyInfoAttribute: System.Attribute
  {
    /// <summary>
    /// The string argument is discarded, so the attribute carries no data.
    /// </summary>
    public AssemblyInfoAttribute(string str)
    {
    }
  }

  internal static class PlanViewerResources
  {
    public static System.Collections.Generic.IEnumerable<double> FontSizeList
    {
      get
      {
        // Each get builds a new list of nineteen values read at offsets 28 through 172, spaced 8
        // apart.
        return new System.Collections.Generic.List<double>
        {
          EmbeddedBlob.ReadDouble(28),
          EmbeddedBlob.ReadDouble(36), EmbeddedBlob.ReadDouble(44), EmbeddedBlob.ReadDouble(52),
          EmbeddedBlob.ReadDouble(60), EmbeddedBlob.ReadDouble(68), EmbeddedBlob.ReadDouble(76),
          EmbeddedBlob.ReadDouble(84), EmbeddedBlob.ReadDouble(92), EmbeddedBlob.ReadDouble(100),
          EmbeddedBlob.ReadDouble(108), EmbeddedBlob.ReadDouble(116),
          EmbeddedBlob.ReadDouble(124), EmbeddedBlob.ReadDouble(132), EmbeddedBlob.ReadDouble(140),
          EmbeddedBlob.ReadDouble(148), EmbeddedBlob.ReadDouble(156), EmbeddedBlob.ReadDouble(164),
          EmbeddedBlob.ReadDouble(172)
        };
      }
    }

    public static System.Windows.Data.RelativeSource RS_PlanViewer
    {
      get
      {
        // FindAncestor makes a binding resolve against the nearest PlanViewer above its target.
        return new System.Windows.Data.RelativeSource
        {
          Mode = System.Windows.Data.RelativeSourceMode.FindAncestor,
          AncestorType = typeof(Zallevio.ControlLibrary.ExecutionPlanViewer.PlanViewer)
        };
      }
    }
  }
}
