using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.IO;
using System.Waf.Applications;
using System.Waf.Applications.Services;
using Zallevio.Infrastructure.Applications.Views;
using Zallevio.Infrastructure.Business;
using Zallevio.Infrastructure.Interface;

namespace App.Resources
{
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    internal class SupportBundleViewModel : ViewModel<ISupportBundleView>
    {
        private readonly ILogOptionService logOptionService;
        private readonly Lazy<IFileDialogService> fileDialogService;
        private readonly Lazy<IMessageService> messageService;

        private IEnumerable<string> logFileList;
        private string environmentInfo;
        private string registryInfo;
        private string environmentVariables;
        private string connectionInfos;

        /// <summary>
        /// Initializes a new instance of the <see cref="SupportBundleViewModel"/> class.
        /// </summary>
        /// <param name="view">The view.</param>
        /// <param name="logOptionService">The log option service.</param>
        /// <param name="fileDialogService">The file dialog service.</param>
        /// <param name="messageService">The message service.</param>
        [ImportingConstructor]
        public SupportBundleViewModel(ISupportBundleView view, ILogOptionService logOptionService,
            Lazy<IFileDialogService> fileDialogService, Lazy<IMessageService> messageService)
            : base(view)
        {
            this.logOptionService = logOptionService;
            this.fileDialogService = fileDialogService;
            this.messageService = messageService;
        }


        #region Properties

        /// <summary>
        /// Gets the log file list.
        /// </summary>
        /// <value>
        /// The log file list.
        /// </value>
        public IEnumerable<string> LogFileList
        {
            get { return logFileList; }
            private set { logFileList = value; }
        }

        /// <summary>
        /// Gets or sets the environment info.
        /// </summary>
        /// <value>
        /// The environment info.
        /// </value>
        public string EnvironmentInfo
        {
            get { return environmentInfo; }
            private set { environmentInfo = value; }
        }

        /// <summary>
        /// Gets or sets the registry info.
        /// </summary>
        /// <value>
        /// The registry info.
        /// </value>
        public string RegistryInfo
        {
            get { return registryInfo; }
            private set { registryInfo = value; }
        }

        /// <summary>
        /// Gets or sets the environment variables.
        /// </summary>
        /// <value>
        /// The environment variables.
        /// </value>
        public string EnvironmentVariables
        {
            get { return environmentVariables; }
            private set { environmentVariables = value; }
        }

        /// <summary>
        /// Gets or sets the connection infos.
        /// </summary>
        /// <value>
        /// The connection infos.
        /// </value>
        public string ConnectionInfos
        {
            get { return connectionInfos; }
            private set { connectionInfos = value; }
        }
        #endregion

        /// <summary>
        /// Shows the support bundle dialog for the specified parent.
        /// </summary>
        /// <param name="parent">The parent.</param>
        internal void ShowSupportBundle(object parent)
        {
            LogFileList = SupportBundleInfoCollector.CollectLogFileList(logOptionService.Options.LogDirectory);
            EnvironmentInfo = SupportBundleInfoCollector.CollectEnvironmentInfo();
            EnvironmentVariables = SupportBundleInfoCollector.CollectEnvironmentVariables();
            ConnectionInfos = SupportBundleInfoCollector.CollectConnectionInfos();
            RegistryInfo = SupportBundleInfoCollector.CollectRegistryInfo();
            ViewCore.ShowDialog(parent);
        }

        #region SupportBundle

        /// <summary>
        /// Gets the compress and save command.
        /// </summary>
        /// <value>
        /// The compress and save command.
        /// </value>
        public DelegateCommand CompressAndSaveCommand => compressAndSaveCommand ??
            (compressAndSaveCommand = new DelegateCommand(CompressAndSaveCommandExecute));
        private DelegateCommand compressAndSaveCommand;

        /// <summary>
        /// Executes the <see cref="CompressAndSaveCommand"/>.
        /// </summary>
        /// <param name="obj">The object.</param>
        private void CompressAndSaveCommandExecute(object obj)
        {
            FileDialogResult fileDialogResult = fileDialogService.Value.ShowSaveFileDialog(
                new FileType(StringTable.ReadString(285), StringTable.ReadString(316)));

            if (string.IsNullOrEmpty(fileDialogResult.FileName)) return;

            if (File.Exists(fileDialogResult.FileName))
            {
                File.Delete(fileDialogResult.FileName);
            }

            using (Zip zip = new Zip(fileDialogResult.FileName))
            {
                foreach (string filePath in LogFileList ?? new string[0])
                {
                    zip.AddFile(filePath, StringTable.ReadString(325) + Path.GetFileName(filePath));
                }

                zip.AddString(ConnectionInfos, StringTable.ReadString(336));
                zip.AddString(EnvironmentInfo, StringTable.ReadString(373));
                zip.AddString(EnvironmentVariables, StringTable.ReadString(412));
                zip.AddString(RegistryInfo, StringTable.ReadString(461));
            }

            messageService.Value.ShowMessage(MessageResources.SupportBundleInfoSavedMessage);
        }

        #endregion
    }
}
