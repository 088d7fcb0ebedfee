using Zallevio.Common.Business.DataIsolate;
using Zallevio.SQLTuning.Domain.DataModels;

namespace SqlTuningOptions
{
    /// <summary>
    /// Keeps the SQL tuning sessions of one connection in the program's data folder: an index of the sessions and
    /// one data file per session (the navigation lists, renames and deletes them through IModuleDataIsolator).
    /// </summary>
    internal class SQLTuningDatalsolator : BaseModuleDataIsolator<SQLTuningDataModel>
    {
        private const string Folder = "SQLTuning";

        private static readonly SingleModuleDataIsolator<SQLTuningDataModel> Isolator = new SingleModuleDataIsolator<SQLTuningDataModel>(Folder, Folder);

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
    }
}
