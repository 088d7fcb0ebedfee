using System.ComponentModel.Composition;
using System.Waf.Applications;
using Zallevio.Infrastructure.Applications.Views;

namespace GARREVIA.Infrastructure.Applications.ViewModels
{
    /// <summary>
    /// The About window: the product's name and version.
    /// </summary>
    [Export, PartCreationPolicy(CreationPolicy.NonShared)]
    public class AboutViewModel : ViewModel<IAboutView>
    {
        [ImportingConstructor]
        public AboutViewModel(IAboutView view)
            : base(view)
        {
        }

        public string ProductName
        {
            get { return ApplicationInfo.ProductName; }
        }

        public string Version
        {
            get { return ApplicationInfo.Version; }
        }

        public void ShowDialog(object owner)
        {
            ViewCore.ShowDialog(owner);
        }
    }
}
