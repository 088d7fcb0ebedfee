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

    /// <summary>
    /// Removes the values of the product's registry key (under Mono: the emulated HKEY_CURRENT_USER), where the
    /// general, log and AWR licence options live, before and after a test. Tests that use the registry share this collection.
    /// </summary>
    public abstract class RegistryTest : IDisposable
    {
        protected RegistryTest()
        {
            ClearOptions();
        }

        public virtual void Dispose()
        {
            ClearOptions();
        }

        private static void ClearOptions()
        {
            using (var key = Registry.CurrentUser.CreateSubKey(RegistryStore.ProductKeyPath))
            {
                foreach (string name in key.GetValueNames())
                {
                    key.DeleteValue(name);
                }
            }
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

    /// <summary>The message box: records what the program shows and answers questions with <see cref="Answer"/>.</summary>
    internal class RecordingMessages : IMessageService
    {
        public readonly List<string> Messages = new List<string>();
        public readonly List<string> Errors = new List<string>();
        public readonly List<string> Questions = new List<string>();
        public bool Answer = true;

        public void ShowMessage(object owner, string message) => Messages.Add(message);
        public void ShowWarning(object owner, string message) => Messages.Add(message);
        public void ShowError(object owner, string message) => Errors.Add(message);
        public bool? ShowQuestion(object owner, string message) => ShowYesNoQuestion(owner, message);
        public bool ShowYesNoQuestion(object owner, string message)
        {
            Questions.Add(message);
            return Answer;
        }
    }
}
