/*
 * Binds the WPF Help command (F1) on every FrameworkElement to a CHM help file once Initialize has
 * been called. The can-execute handler enables the command only when the MEF-imported resolver is
 * non-null and CHMHelper.GetTopic returns a topic for the element. The execute handler passes that
 * topic through the resolver and opens it with the WinForms Help viewer. The lazy resolver is
 * first created when either handler reads Value.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Forms;
using Zallevio.Interfaces;
using Zallevio.Common.Presentation.Extensions;
using System.ComponentModel.Composition;

namespace EmbeddedResources
{
    [Export(typeof(IHelperService))]
    class HelpService : IHelperService
    {
        private readonly Lazy<ICHMHelpResolver> FHelpProvider;

        [ImportingConstructor]
        public HelpService(Lazy<ICHMHelpResolver> helpProvider)
        {
            FHelpProvider = helpProvider;
        }

        private System.Lazy<Zallevio.Interfaces.ICHMHelpResolver> CHMHelpResolver
        {
            get
            {
                return FHelpProvider;
            }
        }

        // Обработка нажатия клавиши "F1": 
        private void HandlerExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            string LTopic = CHMHelper.GetTopic(sender as FrameworkElement);
            ShowHelp(FHelpProvider.Value.CHMFile, FHelpProvider.Value.ResolveTopicName(LTopic));
        }

        /// <summary>
        /// CanExecute starts out false, so each early return leaves F1 disabled for that element.
        /// </summary>
        private void HandlerCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            //some critical resource provider operation may have failed and that leaves resolver null...
            if (FHelpProvider.Value == null)
            {
                return;
            }

            if (CHMHelper.GetTopic(sender as FrameworkElement) != null)
            {
                e.CanExecute = true;
            }
        }

        private static void ShowHelp(string chmFile, string topic)
        {
            Help.ShowHelp(null, chmFile, HelpNavigator.Topic, topic);
        }

        public void Initialize()
        {
            // A class binding covers every FrameworkElement instance without per-control
            // registration.
            CommandManager.RegisterClassCommandBinding(typeof(FrameworkElement), new CommandBinding(ApplicationCommands.Help, HandlerExecuted, HandlerCanExecute));
        }
    }
}
