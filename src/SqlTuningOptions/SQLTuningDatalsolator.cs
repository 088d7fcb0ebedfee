using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Zallevio.Common.Business.DataIsolate;
using Zallevio.SQLTuning.Domain.DataModels;

namespace SqlTuningOptions
{
    /// <summary>
    /// Keeps the SQL tuning sessions of one connection in the program's data folder: an index of the sessions and
    /// one data file per session (the navigation lists, renames and deletes them through IModuleDataIsolator).
    /// The data model does not serialize its simulations: they are kept in a second file beside it.
    /// </summary>
    internal class SQLTuningDatalsolator : BaseModuleDataIsolator<SQLTuningDataModel>
    {
        private const string Folder = "SQLTuning";

        private static readonly SingleModuleDataIsolator<SQLTuningDataModel> Isolator = new SingleModuleDataIsolator<SQLTuningDataModel>(Folder, Folder);

        private static readonly SingleModuleDataIsolator<List<SQLSimulation>> SimulationIsolator = new SingleModuleDataIsolator<List<SQLSimulation>>(Folder, "Simulations");

        public SQLTuningDatalsolator(string aConnectionKey)
            : base(aConnectionKey)
        {
        }

        protected override SingleModuleDataIsolator<SQLTuningDataModel> ModuleIsolator
        {
            get { return Isolator; }
        }

        protected override string ModuleFolder
        {
            get { return Folder; }
        }

        protected override void SaveModuleData(SQLTuningDataModel aItemContent, string aDataPath)
        {
            base.SaveModuleData(aItemContent, aDataPath);
            SimulationIsolator.Save(aItemContent.ListSQLSimulation.ToList(), aDataPath);
        }

        protected override SQLTuningDataModel LoadModuleData(string aDataPath)
        {
            var model = base.LoadModuleData(aDataPath);
            model.ListSQLSimulation = new ObservableCollection<SQLSimulation>(SimulationIsolator.Load(aDataPath));
            return model;
        }
    }
}
