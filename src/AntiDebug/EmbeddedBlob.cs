using System.Collections.Generic;

namespace AntiDebug
{
  /// <summary>
  /// The constants of the plan viewer, by offset: the default display mode and the font sizes of the options window.
  /// </summary>
  internal static class EmbeddedBlob
  {
    static readonly Dictionary<int, int> Int32Values = new Dictionary<int, int>
    {
      { 260, (int)Zallevio.ControlLibrary.ExecutionPlanViewer.PlanDisplayMode.Default },
    };

    static readonly double[] FontSizes = { 6, 7, 8, 9, 10, 11, 12, 13, 14, 16, 18, 20, 22, 24, 26, 28, 36, 48, 72 };

    public static int ReadInt32(int offset)
    {
      return Int32Values[offset];
    }

    /// <summary>Font sizes stand at offsets 28, 36, … 172 (eight bytes each).</summary>
    public static double ReadDouble(int offset)
    {
      return FontSizes[(offset - 28) / 8];
    }
  }
}
