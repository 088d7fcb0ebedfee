/*
 * Implements a modal options dialog that edits a PlanViewerSettings object supplied by the caller.
 * The two-argument constructor rejects null settings, sets the owner window and then builds the
 * Reset and Save commands. It makes the window its own DataContext so the XAML can bind to
 * Settings and both commands. Edits act on the caller's instance directly, so cancelling only
 * undoes them if the caller reloads.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Zallevio.ControlLibrary.Common;
using Zallevio.ControlLibrary.ExecutionPlanViewer.Model.Settings;

namespace Zallevio.ControlLibrary.ExecutionPlanViewer
{
	#region Assembly Zallevio.ControlLibrary.ExecutionPlanViewer.v1.0.cs

	public partial class OptionWindow : Window
	{
		PlanViewerSettings settings;

		/// <summary>
		/// Used alone, this leaves Settings null and both commands unset; only the two-argument
		/// constructor calls Init.
		/// </summary>
		public OptionWindow()
		{
			InitializeComponent();
		}

		public OptionWindow(PlanViewerSettings aSettings, Window aOwner):this()
		{
			if (aSettings == null)
			{
				throw new ArgumentNullException("aSettings is null.");
			}

			this.Owner = aOwner;
			this.Settings = aSettings;

			Init();
		}

		public static readonly DependencyProperty ResetCommandProperty =
		DependencyProperty.Register(
		"ResetCommand",
		typeof(ICommand),
		typeof(OptionWindow),
		new PropertyMetadata(null));

		public static readonly DependencyProperty SaveCommandProperty =
		DependencyProperty.Register(
		"SaveCommand",
		typeof(ICommand),
		typeof(OptionWindow),
		new PropertyMetadata(null));

		void Init()
		{
			// ResetDefault changes the shared settings in memory only; nothing is persisted unless
			// Save runs afterwards.
			this.ResetCommand = new CommandHandler(() => this.Settings.ResetDefault(), true);
			this.SaveCommand = new CommandHandler(() =>
			{
				this.Settings.Save();
				// Setting DialogResult to true is what makes the caller's ShowDialog return true.
				this.DialogResult = true;
				this.Close();
			}, true);
			// Binding to the window itself lets XAML reach Settings, ResetCommand and SaveCommand
			// by name.
			this.DataContext = this;
		}

		#region Property

		public PlanViewerSettings Settings
		{
			get { return this.settings; }
			set { this.settings = value; }
		}

		public ICommand ResetCommand
		{
			get { return (ICommand)this.GetValue(ResetCommandProperty); }
			set { this.SetValue(ResetCommandProperty, value); }
		}

		public ICommand SaveCommand
		{
			get { return (ICommand)this.GetValue(SaveCommandProperty); }
			set { this.SetValue(SaveCommandProperty, value); }
		}

		#endregion
	}
	#endregion
}
