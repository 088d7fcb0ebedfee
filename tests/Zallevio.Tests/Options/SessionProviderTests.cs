using System;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Linq;
using System.Waf.Applications;
using System.Waf.Applications.Services;
using SqlTuningOptions;
using Zallevio.Infrastructure.Applications.DataModel;
using Zallevio.Infrastructure.Interface;
using Zallevio.Interfaces;
using Zallevio.Module.Common.Applications;
using Zallevio.Module.Common.Applications.Controllers;
using Zallevio.SQLTuning.Domain.DataModels;
using Zallevio.Tests.ConnectionManager;
using Xunit;

namespace Zallevio.Tests.Options
{
    public class SessionProviderTests : IDisposable
    {
        private class Page : ViewModel
        {
            public Page(IView view) : base(view) { }
        }

        /// <summary>The sessions of a module kept by the SQL tuning module's data isolator.</summary>
        private class Provider : BaseIsolatedModuleContentProvider<SQLTuningDatalsolator, Page>
        {
            public Provider(Lazy<CompositionContainer> container) : base(container) { }
            public override string ModuleCaption => "Module";
            public override ProductModule ModuleName => ProductModule.SQLTuning;
            public override string SessionCaption => "Session";
        }

        private readonly RecordingMessages messages = new RecordingMessages();
        private readonly BaseConnectionNode node = new BaseConnectionNode(null, null, new ConnectionTestBed(null).NewConnection("sessions", true));
        private readonly Provider provider;
        private readonly SQLTuningDatalsolator isolator;

        public SessionProviderTests()
        {
            var container = new CompositionContainer();
            container.ComposeExportedValue<IMessageService>(messages);
            provider = new Provider(new Lazy<CompositionContainer>(() => container));
            isolator = new SQLTuningDatalsolator(node.Model.Connection.Key);
        }

        [Fact]
        public void StoredSessionsAreListed_RenamedAndDeleted_AndANewOneIsMarkedForAnalysis()
        {
            var created = provider.CreateNavigationData("first", node);
            Assert.Equal(NavigationNodeCommandType.Analysis, created.CommandType);
            Assert.Equal(created.CreateTime.ToString(LocalizedStrings.TimeStampLogFormatString), created.Key);
            isolator.Save(new SQLTuningDataModel { ListSQLSimulation = new ObservableCollection<SQLSimulation>() }, created.CreateTime, created.Key, created.Caption, created.Key);

            var listed = provider.BuildNavigationNodeList(node).Single();
            Assert.Equal(created.Key, listed.Key);
            Assert.Equal(NavigationNodeCommandType.SelfCommand, listed.CommandType);

            ((BaseNavigationNodeData)listed).Caption = "";
            provider.SessionRenameHandler(listed, node);
            Assert.Equal(new[] { LocalizedStrings.Navigation_Caption_Rename_Empty_Warning }, messages.Errors);
            Assert.Equal("first", provider.BuildNavigationNodeList(node).Single().Caption);

            ((BaseNavigationNodeData)listed).Caption = "renamed";
            provider.SessionRenameHandler(listed, node);
            Assert.Equal("renamed", provider.BuildNavigationNodeList(node).Single().Caption);

            Assert.True(provider.SessionDeleteHandler(listed, node));
            Assert.Empty(provider.BuildNavigationNodeList(node));
        }

        public void Dispose()
        {
            foreach (var index in isolator.LoadAllIndexes())
            {
                isolator.Delete(index.Key);
            }
        }
    }
}
