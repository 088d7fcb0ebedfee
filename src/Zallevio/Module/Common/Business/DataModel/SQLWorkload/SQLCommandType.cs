/*
 * Holds a command type number and a command name. The name setter folds any casing of the BEGIN
 * command name onto the SupportCommandTypes spelling.
 */
using System;
using System.Data;
using System.Windows;

namespace Zallevio.Module.Common.Business.DataModel.SQLWorkload
{
    [Serializable]
    public class SQLCommandType
    {
        private string FCommandName = string.Empty;

        public SQLCommandType()
        { }

        public int CommandType { get; set; }

        public string CommandName
        {
            get { return FCommandName; }
            set
            {
                if (value != null)
                {
                    // For example, "begin" upper-cases to match Enum.GetName for BEGIN and is
                    // stored as SupportCommandTypes.BEGIN.ToString(). "Select" is kept unchanged,
                    // and null is stored as null despite the empty-string default.
                    if (value.ToUpper() == Enum.GetName(typeof(SupportCommandTypes), SupportCommandTypes.BEGIN))
                        FCommandName = SupportCommandTypes.BEGIN.ToString();
                    else
                        FCommandName = value;
                }
                else
                {
                    FCommandName = value;
                }
            }
        }
    }
}
