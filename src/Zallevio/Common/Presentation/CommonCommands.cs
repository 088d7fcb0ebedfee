/*
 * Supplies a static command that passes its parameter's text to Process.Start.
 */
using System.Waf.Applications;
using System.Windows.Input;

namespace Zallevio.Common.Presentation
{
    public static class CommonCommands
    {
        /// <summary>
        /// Each read builds a new DelegateCommand instance.
        /// </summary>
        public static ICommand OpenWebsiteCommand { get { return new DelegateCommand(OpenWebsiteCommandExecuted); } }
        private static void OpenWebsiteCommandExecuted(object sender)
        {
            System.Diagnostics.Process.Start(sender.ToString());
        }
    }
}
