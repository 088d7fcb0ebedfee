/*
 * Drives a modal dialog that compares two SQLSimulation entries. ShowCompareDialog builds a new
 * SimulationCompareSource from the list and both chosen items and assigns it to DataModel, which
 * raises change notification, before blocking on the dialog; ChangeLeftCompareItemCommand then
 * replaces the left item inside that same model.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Waf.Applications;
using Zallevio.SQLTuning.Applications.Views;
using Zallevio.SQLTuning.Domain.DataModels;

namespace SqlTuningOptions
{
    /// <summary>
    /// NonShared creation gives each import its own instance, so one dialog's DataModel is never
    /// shared with another.
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    internal class CompareTuningSimulationViewModel : ViewModel<ICompareTuningSimulationView>
    {
        private SimulationCompareSource _dataModel;
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the CompareTuningSimulationViewModel class.
        /// </summary>
        /// <param name="view">The view.</param>
        [ImportingConstructor]
        public CompareTuningSimulationViewModel(ICompareTuningSimulationView view)
            : base(view)
        {
            
        }

        #endregion

        public void ShowCompareDialog(object parentWindow, IEnumerable<SQLSimulation> simulationList, SQLSimulation leftCompareItem, SQLSimulation rightCompareItem)
        {
            // The model is assigned before ShowDialog because ChangeLeftCompareItem dereferences
            // DataModel without a null check.
            DataModel = new SimulationCompareSource(simulationList, leftCompareItem, rightCompareItem);
            ViewCore.ShowDialog(parentWindow);
        }

        public SimulationCompareSource DataModel
        {
            get { return _dataModel; }
            set { SetProperty(ref _dataModel, value); }
        }

        private DelegateCommand _changeLeftCompareItemCommand;
        public DelegateCommand ChangeLeftCompareItemCommand
        {
            get
            {
                if (_changeLeftCompareItemCommand == null)
                {
                    _changeLeftCompareItemCommand = new DelegateCommand(ChangeLeftCompareItem);
                }
                return _changeLeftCompareItemCommand;
            }
        }

        private void ChangeLeftCompareItem(object parameter)
        {
            // Matches by name: the parameter is cast to SQLSimulation, and SingleOrDefault yields
            // null when no key equals its Name and throws when two keys do.
            DataModel.CompareSource.LeftCompareItem = DataModel.CompareSource.LeftCompareItemsSource.SingleOrDefault(p => (string)p.Key == ((SQLSimulation)parameter).Name);
        }
    }
}
