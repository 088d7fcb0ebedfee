using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.ComponentModel.Composition.Primitives;
using System.Linq;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Waf.Applications;
using System.Waf.Applications.Services;
using ConnectionManager.Services;
using Zallevio.ConnectionManager.Applications.DataModels;
using Zallevio.Infrastructure.Applications.DataModel;
using Zallevio.Interfaces;
using Zallevio.Tests.Options;

namespace Zallevio.Tests
{
    /// <summary>
    /// The program's own MEF parts, composed and started as BaseApplication does (BaseApplication is a WPF Application,
    /// which Mono cannot load): a catalog of the program's exported types that load without WPF, and doubles for what
    /// needs WPF: every view (a new one for each import), the message box, the file dialogs and the F1 help.
    /// </summary>
    internal sealed class ProgramParts : IDisposable
    {
        public readonly RecordingMessages Messages = new RecordingMessages();
        public readonly CompositionContainer Container;

        /// <summary>The views shown and closed, as "IMainView.Show", in order.</summary>
        public readonly List<string> Shown = new List<string>();

        /// <summary>What the user does in the dialog of a view, and whether it is confirmed; other dialogs are confirmed.</summary>
        public readonly Dictionary<Type, Func<IView, bool>> Dialogs = new Dictionary<Type, Func<IView, bool>>();

        static ProgramParts()
        {
            // WPF registers its pack:// scheme (the program's icons) when it loads
            if (!UriParser.IsKnownScheme("pack"))
            {
                UriParser.Register(new GenericUriParser(GenericUriParserOptions.GenericAuthority), "pack", -1);
            }
        }

        public ProgramParts()
        {
            Type[] types;
            try
            {
                types = typeof(App.ShellController).Assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                types = e.Types.Where(t => t != null).ToArray();
            }
            Container = new CompositionContainer(new TypeCatalog(types.Where(LoadsWithoutWpf)), new ViewDoubles(this, types));
            var batch = new CompositionBatch();
            batch.AddExportedValue(Container);
            batch.AddExportedValue<IMessageService>(Messages);
            Container.Compose(batch);
        }

        public T Get<T>() => Container.GetExportedValue<T>();

        /// <summary>Saves a profile as the manage-connections dialog does and connects its node from the navigation.</summary>
        public BaseConnectionNode Connect(ConnectionDataModel profile)
        {
            Get<ConnectionService>().SaveCommand.Execute(profile);
            var node = Get<App.ShellViewModel>().AllConnections.Single(c => c.Model.Connection.Name == profile.Connection.Name);
            node.Connect();
            return node;
        }

        /// <summary>BaseApplication.OnStartup once the container is built: help, licence, the module controllers.</summary>
        public ProgramParts Start()
        {
            Get<IHelperService>().Initialize();
            var licence = Get<ILicenseController>();
            licence.Initialize();
            foreach (var controller in Container.GetExportedValues<IModuleController>())
            {
                controller.Initialize();
            }
            if (!licence.IsNeverExpire)
            {
                licence.ShowLicenseWindow(null, false);
            }
            foreach (var controller in Container.GetExportedValues<IModuleController>())
            {
                controller.Run();
            }
            return this;
        }

        /// <summary>BaseApplication.OnExit.</summary>
        public void Dispose()
        {
            Get<ILicenseController>().Dispose();
            foreach (var controller in Container.GetExportedValues<IModuleController>().Reverse())
            {
                controller.Shutdown();
            }
            Container.Dispose();
        }

        private static bool LoadsWithoutWpf(Type type)
        {
            try
            {
                foreach (var part in new TypeCatalog(type).Parts)
                {
                    part.ImportDefinitions.ToList();
                    part.ExportDefinitions.ToList();
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>A new double for each import of a view, of the file dialogs or of the help.</summary>
        private sealed class ViewDoubles : ExportProvider
        {
            private readonly ProgramParts parts;
            private readonly Dictionary<string, Type> doubled;

            public ViewDoubles(ProgramParts parts, IEnumerable<Type> programTypes)
            {
                this.parts = parts;
                doubled = programTypes.Where(t => t.IsInterface && typeof(IView).IsAssignableFrom(t))
                    .Concat(new[] { typeof(IFileDialogService), typeof(IHelperService) })
                    .ToDictionary(AttributedModelServices.GetContractName);
            }

            protected override IEnumerable<Export> GetExportsCore(ImportDefinition definition, AtomicComposition atomicComposition)
            {
                Type type;
                if (!doubled.TryGetValue(definition.ContractName, out type))
                {
                    return Enumerable.Empty<Export>();
                }
                var metadata = new Dictionary<string, object> { { "ExportTypeIdentity", definition.ContractName } };
                return new[] { new Export(definition.ContractName, metadata, () => new Double(type, parts).GetTransparentProxy()) };
            }
        }

        /// <summary>Keeps what is set on it, records what is shown or closed, and answers dialogs.</summary>
        private sealed class Double : RealProxy
        {
            private readonly ProgramParts parts;
            private readonly Dictionary<string, object> properties = new Dictionary<string, object>();

            public Double(Type type, ProgramParts parts) : base(type)
            {
                this.parts = parts;
            }

            public override IMessage Invoke(IMessage message)
            {
                var call = (IMethodCallMessage)message;
                var method = (MethodInfo)call.MethodBase;
                object result = null;
                if (method.Name.StartsWith("set_"))
                {
                    properties[method.Name.Substring(4)] = call.Args[0];
                }
                else if (method.Name.StartsWith("get_"))
                {
                    properties.TryGetValue(method.Name.Substring(4), out result);
                }
                else if (method.Name.StartsWith("Show") || method.Name == "Close")
                {
                    parts.Shown.Add(method.DeclaringType.Name + "." + method.Name);
                }
                Func<IView, bool> user;
                bool confirmed = !parts.Dialogs.TryGetValue(method.DeclaringType, out user) || method.Name != "ShowDialog" || user((IView)GetTransparentProxy());
                if (method.ReturnType == typeof(bool) || method.ReturnType == typeof(bool?))
                {
                    result = result ?? confirmed;
                }
                else if (result == null && method.ReturnType.IsValueType && method.ReturnType != typeof(void))
                {
                    result = Activator.CreateInstance(method.ReturnType);
                }
                return new ReturnMessage(result, call.Args, call.ArgCount, call.LogicalCallContext, call);
            }
        }
    }
}
