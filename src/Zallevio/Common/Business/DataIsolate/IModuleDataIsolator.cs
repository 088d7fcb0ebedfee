/*
 * Manages stored module items: existence checks, deletion by name, renaming a display name by key,
 * and loading every index entry.
 */
using System.Collections.Generic;

namespace Zallevio.Common.Business.DataIsolate
{
    public interface IModuleDataIsolator
    {
        void UpdateDisplayName(string key,string newName);
        void Delete(string aItemName);
        bool Exist(string aItemName);
        List<ModuleIndexData> LoadAllIndexes();
    }
}
