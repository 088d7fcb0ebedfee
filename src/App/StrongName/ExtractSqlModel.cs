/*
 * Keeps a database connection and two workload view models, one for AWR and one for SGA, that are
 * rebuilt from it whenever the connection property changes. GetStatistics uses FetchType to pick
 * one model, refreshes it and returns its statistics. Errors from resetting the AWR selection go
 * to ErrorOccurred subscribers instead of to the caller.
 */
using System;
using System.Collections.Generic;
using System.Waf.Foundation;
using Zallevio.ConnectionManager.Interfaces;
using Zallevio.Module.Common.Business.DataModel.SQLWorkload;
using Zallevio.Infrastructure.Interface;
using Zallevio.Module.Common.Interface;

namespace App.StrongName
{
    using EventHandler = Zallevio.Module.Common.Applications.DataModel.ExtractSQL.EventHandler<System.Exception>;

    class ExtractSqlModel : Model
    {
        public event EventHandler ErrorOccurred;
        
        private AwrWorkloadViewModel awrDataModel;
        public AwrWorkloadViewModel AWRDataModel
        {
            get { return awrDataModel; }
            private set { SetProperty(ref awrDataModel, value); }
        }

        private SqlSgaWorkloadViewModel sgaDataModel;
        public SqlSgaWorkloadViewModel SGADataModel
        {
            get { return sgaDataModel; }
            private set { SetProperty(ref sgaDataModel, value); }
        }

        private SQLWorkloadFetchTypes fetchType = SQLWorkloadFetchTypes.AWR;
        public SQLWorkloadFetchTypes FetchType
        {
            get { return fetchType; }
            private set { SetProperty(ref fetchType, value); }
        }

        /// <summary>
        /// Assigning through the property, even in the constructor, raises the change notification
        /// that OnPropertyChanged uses to build both view models.
        /// </summary>
        private IConnectionDataModel connectionToExtractSQL;
        public IConnectionDataModel ConnectionToExtractSQL
        {
            get { return connectionToExtractSQL; }
            set { SetProperty(ref connectionToExtractSQL, value); }
        }

        public ExtractSqlModel(IConnectionDataModel connectionToExtractSQL)
        {
            this.ConnectionToExtractSQL = connectionToExtractSQL;
        }
        
        public void ResetFetchType()
        {
            this.FetchType = SQLWorkloadFetchTypes.AWR;
        }

        public void RefreshAwrData()
        {
            try
            {
                AWRDataModel.ResetSelection();
            }
            catch (System.Exception ex)
            {
                // The handler is copied to a local so that a subscriber leaving between the null
                // check and the call cannot cause a null invocation. With no subscribers the
                // exception is dropped.
                EventHandler handler = ErrorOccurred;
                if (handler != null)
                {
                    handler(ex);
                }
            }
        }

        public IList<ISQLStatistics> GetStatistics()
        {
            IList<ISQLStatistics> statistics = null;

            // None is rejected before the switch. Any other unmatched value falls through the
            // switch and returns null.
            if (FetchType == SQLWorkloadFetchTypes.None)
            {
                throw new ArgumentException("Please specify the type of the fetch mechanisim for the 'Extract SQL(s)'");
            }

            switch (FetchType)
            {
                case SQLWorkloadFetchTypes.SGA:
                    {
                        // Refresh runs before GetStatistics so the returned list reflects the
                        // current state of the connection.
                        SGADataModel.Refresh();
                        statistics = SGADataModel.GetStatistics();
                    }
                    break;
                case SQLWorkloadFetchTypes.AWR:
                    {
                        AWRDataModel.Refresh();
                        statistics = AWRDataModel.GetStatistics();
                    }
                    break;
            }
            return statistics;
        }

        protected override void OnPropertyChanged(System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);

            // The name is taken from an expression, so a rename of the property keeps this check
            // in step. Both models are replaced, and each assignment raises its own change
            // notification.
            if (e.PropertyName == ExpressionHelper.GetPropertyName(() => ConnectionToExtractSQL))
            {
                SGADataModel = new SqlSgaWorkloadViewModel(ConnectionToExtractSQL);
                AWRDataModel = new AwrWorkloadViewModel(ConnectionToExtractSQL);
            }
        }
    }
}
