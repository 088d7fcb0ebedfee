using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Waf.Applications.Services;
using App.Resources;
using App.StrongName;
using Zallevio.Infrastructure.Applications.Views;
using Xunit;

namespace Zallevio.Tests.Options
{
    [Collection("Registry")]
    public class SupportBundleTests : RegistryTest
    {
        private class BundleView : ISupportBundleView
        {
            public object DataContext { get; set; }
            public int Shown;
            public void ShowDialog(object owner) => Shown++;
        }

        private class SaveDialog : IFileDialogService
        {
            public string FileName;
            public FileType Asked;

            public FileDialogResult ShowOpenFileDialog(object owner, IEnumerable<FileType> fileTypes, FileType defaultFileType, string defaultFileName) => throw new NotSupportedException();

            public FileDialogResult ShowSaveFileDialog(object owner, IEnumerable<FileType> fileTypes, FileType defaultFileType, string defaultFileName)
            {
                Asked = defaultFileType;
                return new FileDialogResult(FileName, defaultFileType);
            }
        }

        private readonly string folder = NewTempFolder();
        private readonly SaveDialog dialog = new SaveDialog();
        private readonly RecordingMessages messages = new RecordingMessages();
        private readonly BundleView view = new BundleView();

        private SupportBundleViewModel ShowBundle(string logDirectory)
        {
            var logOptions = new LogOptionService();
            var option = (LogOption)logOptions.GetOptionsClone();
            option.LogDirectory = logDirectory;
            logOptions.Update(option);

            var viewModel = new SupportBundleViewModel(view, logOptions, new Lazy<IFileDialogService>(() => dialog), new Lazy<IMessageService>(() => messages));
            viewModel.ShowSupportBundle(null);
            return viewModel;
        }

        private List<string> Entries(string zipFile)
        {
            using (var zip = ZipFile.OpenRead(zipFile))
            {
                return zip.Entries.Select(e => e.FullName).ToList();
            }
        }

        [Fact]
        public void SupportBundle_ZipsTheLogsAndTheEnvironmentIntoTheChosenFile()
        {
            string logs = Path.Combine(folder, "logs");
            Directory.CreateDirectory(logs);
            File.WriteAllText(Path.Combine(logs, "ZALLEVIOLogFiles0.log"), "an entry");
            File.WriteAllText(Path.Combine(logs, "notes.txt"), "not a log");
            dialog.FileName = Path.Combine(folder, "bundle.zip");
            File.WriteAllText(dialog.FileName, "an older file of that name");

            var viewModel = ShowBundle(logs);
            Assert.Equal(1, view.Shown);
            Assert.Contains(Environment.MachineName, viewModel.EnvironmentInfo);

            viewModel.CompressAndSaveCommand.Execute(null);

            Assert.Equal(".zip", dialog.Asked.FileExtension);
            Assert.Equal(new[] { "ConnectionInfo.txt", "EnvironmentInfo.txt", "EnvironmentVariables.txt", "Logs/ZALLEVIOLogFiles0.log", "RegistryInfo.txt" },
                Entries(dialog.FileName).OrderBy(n => n, StringComparer.Ordinal));
            using (var zip = ZipFile.OpenRead(dialog.FileName))
            using (var reader = new StreamReader(zip.GetEntry("EnvironmentInfo.txt").Open()))
            {
                Assert.Equal(viewModel.EnvironmentInfo, reader.ReadToEnd());
            }
            Assert.Equal(new[] { MessageResources.SupportBundleInfoSavedMessage }, messages.Messages);
        }

        [Fact]
        public void SupportBundle_WithoutALogFolder_HoldsTheEnvironmentOnly_AndACancelledDialogWritesNothing()
        {
            dialog.FileName = Path.Combine(folder, "bundle.zip");
            var viewModel = ShowBundle(Path.Combine(folder, "missing"));
            viewModel.CompressAndSaveCommand.Execute(null);
            Assert.DoesNotContain(Entries(dialog.FileName), n => n.StartsWith("Logs/"));

            dialog.FileName = null;
            viewModel.CompressAndSaveCommand.Execute(null);
            Assert.Single(messages.Messages);
        }

        public override void Dispose()
        {
            Directory.Delete(folder, true);
            base.Dispose();
        }
    }
}
