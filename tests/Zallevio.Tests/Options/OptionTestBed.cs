using System;
using System.Collections.Generic;
using System.IO;
using System.Waf.Applications.Services;
using Microsoft.Win32;
using Zallevio.Infrastructure.Interface;
using Xunit;

namespace Zallevio.Tests.Options
{
    [CollectionDefinition("Registry", DisableParallelization = true)]
    public class RegistryCollection
    {
    }

    /// <summary>Empties the product's registry key (under Mono: the emulated HKEY_CURRENT_USER) before and after a test.</summary>
    public abstract class RegistryTest : IDisposable
    {
        protected RegistryTest()
        {
            Registry.CurrentUser.DeleteSubKeyTree(RegistryStore.ProductKeyPath, false);
        }

        public virtual void Dispose()
        {
            Registry.CurrentUser.DeleteSubKeyTree(RegistryStore.ProductKeyPath, false);
        }

        protected static object StoredValue(string name)
        {
            using (var key = Registry.CurrentUser.OpenSubKey(RegistryStore.ProductKeyPath))
            {
                return key?.GetValue(name);
            }
        }

        protected static string NewTempFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), "zt-options-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }
    }

    internal class RecordingMessages : IMessageService
    {
        public readonly List<string> Messages = new List<string>();
        public readonly List<string> Errors = new List<string>();

        public void ShowMessage(object owner, string message) => Messages.Add(message);
        public void ShowWarning(object owner, string message) => Messages.Add(message);
        public void ShowError(object owner, string message) => Errors.Add(message);
        public bool? ShowQuestion(object owner, string message) => true;
        public bool ShowYesNoQuestion(object owner, string message) => true;
    }
}
