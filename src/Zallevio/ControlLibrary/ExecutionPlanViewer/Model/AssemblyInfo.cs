namespace Zallevio.ControlLibrary.ExecutionPlanViewer.Model
{
    using System.Runtime.CompilerServices;
}
