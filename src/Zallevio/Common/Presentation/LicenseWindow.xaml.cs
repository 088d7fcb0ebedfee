/*
 * Provides an MEF-exported ILicenseView window, one per import, that can be shown modally or
 * modelessly. The explicit interface members forward to the Window's own Show, Close and Closed.
 */
using System;
using System.ComponentModel.Composition;
using System.Waf.Applications;
using System.Windows;
using Zallevio.Common.Applications.Views;

namespace Zallevio.Common.Presentation
{
    /// <summary>
    /// Interaction logic for LicenseView.xaml
    /// </summary>
    [Export(typeof(ILicenseView))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class LicenseWindow : Window, ILicenseView
    {
        public LicenseWindow()
        {
            this.InitializeComponent();
        }
        public void ShowDialog(object owner)
        {
            // An owner that is not a Window becomes null, leaving this window unowned.
            this.Owner = owner as Window;
            bool? status =  this.ShowDialog();
        }
        #region ILicenseView Members

        /// <summary>
        /// Subscribers are attached to the Window's own Closed event, so they are notified when the
        /// window actually closes.
        /// </summary>
        event EventHandler ILicenseView.Closed
        {
            add { this.Closed += value; }
            remove { this.Closed -= value; }
        }

        void ILicenseView.Show()
        {
            this.Show();
        }

        void ILicenseView.Close()
        {
            this.Close();
        }
        #endregion
    }
}
