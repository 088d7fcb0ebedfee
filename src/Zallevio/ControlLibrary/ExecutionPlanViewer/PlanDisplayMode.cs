namespace Zallevio.ControlLibrary.ExecutionPlanViewer
{
    /// <summary>
    /// How the PlanViewer shows a plan: as the step tree (graphic) or as the text plan.
    /// The converters pair Text with Graphic and Tree with Navigator; the graphic display is the tree.
    /// </summary>
    public enum PlanDisplayMode
    {
        Default = 0,
        Graphic = Default,
        Tree = Default,
        Text = 1,
        Navigator = 2
    }
}
