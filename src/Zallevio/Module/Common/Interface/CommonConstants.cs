namespace Zallevio.Module.Common.Interface
{
    public static class CommonConstants
    {
        /// <summary>The prefix of a bind variable's name in SQL text.</summary>
        public const string VARIABLE_PREFIX = ":";
    }
}
