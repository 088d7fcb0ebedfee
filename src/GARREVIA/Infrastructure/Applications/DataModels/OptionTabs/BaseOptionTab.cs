/*
 * Pairs an options tab title and a selection flag with the option set the tab shows. Title and
 * option set are fixed at construction, and the selection flag starts false and can only be set
 * true through Select.
 */
using System.Waf.Foundation;
using Zallevio.Infrastructure.Interface;

namespace GARREVIA.Infrastructure.Applications.DataModels.OptionTabs
{
    public class BaseOptionTab : Model
    {
        private string _TabTitle;
        private bool _IsSelected;
        private IBaseOption _Options;

        public BaseOptionTab(IBaseOption aOption, string aTabTitle)
        {
            Options = aOption;
            TabTitle = aTabTitle;
            IsSelected = false;
        }

        public string TabTitle
        {
            get { return _TabTitle; }
            private set { _TabTitle = value; }
        }

        public bool IsSelected
        {
            get { return _IsSelected; }
            private set { _IsSelected = value; }
        }

        public IBaseOption Options
        {
            get { return _Options; }
            private set { _Options = value; }
        }

        public void Select()
        {
            IsSelected = true;
        }

        /// <summary>
        /// The tab holds no defaults of its own, so the option set given to the constructor must be
        /// non-null.
        /// </summary>
        public void ResetDefault()
        {
            Options.ResetDefault();
        }
    }
}
