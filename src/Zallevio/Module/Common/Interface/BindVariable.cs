using System;

namespace Zallevio.Module.Common.Interface
{
    /// <summary>
    /// A bind variable of a statement (":NAME") with the type and value the user gives it for a test run.
    /// </summary>
    [Serializable]
    public class BindVariable
    {
        public string Name { get; set; }
        public VariableType Type { get; set; }
        public object Value { get; set; }
        public int Precision { get; set; }
        public int Scale { get; set; }
    }
}
