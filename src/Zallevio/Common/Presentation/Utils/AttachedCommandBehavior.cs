namespace Zallevio.Common.Presentation.Utils
{
    /// <summary>
    /// The command that a command source binds: CommandParameterUtils watches this property for changes.
    /// </summary>
    public static class AttachedCommandBehavior
    {
        public const string CommandPropertyName = "Command";
    }
}
