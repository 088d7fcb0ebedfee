/*
 * Represents a toolbar command that also holds child toolbar commands and reports itself as a
 * group. The base constructor still requires a non-null icon URI.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;

namespace Zallevio.Infrastructure.Interface
{
    public class GroupToolBarCommand : ToolBarCommand
    {
        private readonly IEnumerable<ToolBarCommand> _toolBars;

        public GroupToolBarCommand(ICommand command, Uri uriToolbarIcon, string caption, IEnumerable<ToolBarCommand> toolBars, string toolTip = null, bool aKeepRight = false)
            : base(command, uriToolbarIcon, caption, toolTip, aKeepRight)
        {
            // The sequence is kept as passed, with no null check.
            _toolBars = toolBars;
        }

        public IEnumerable<ToolBarCommand> ToolBars
        {
            get { return _toolBars; }
        }
        /// <summary>
        /// Overrides the base value of false.
        /// </summary>
        public override bool IsGroup
        {
            get { return true; }
        }
    }
}
