namespace Zallevio.Module.Common.Presentation.Constants
{
    public abstract class ModuleConstants { }
}
