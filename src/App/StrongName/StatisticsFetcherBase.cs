/*
 * Abstract base for statistics fetchers. It keeps the connection data model passed to its
 * constructor in a protected field for subclasses, and leaves Options, Refresh and GetStatistics
 * for each subclass to define.
 */
using System.Collections.Generic;
using System.Waf.Foundation;
using Zallevio.ConnectionManager.Interfaces;
using Zallevio.Module.Common.Domain.DataModel.ExtractSQL;
using Zallevio.Module.Common.Interface;

namespace App.StrongName
{
    abstract class StatisticsFetcherBase : Model
    {
        protected IConnectionDataModel connectionDataModel;

        public StatisticsFetcherBase(IConnectionDataModel aDataModel)
        {
            connectionDataModel = aDataModel;
        }

        public abstract SQLWorkloadFetchTypeOption Options
        {
            get;
            set;
        }

        public abstract void Refresh();

        public abstract IList<ISQLStatistics> GetStatistics();

    }
}
