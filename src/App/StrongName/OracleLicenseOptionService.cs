/*
 * Holds one OracleLicenseOption that the constructor creates and loads. Options returns that live
 * object, and GetOptionsClone returns the result of its Clone. Update forwards a changed option to
 * the live object, and Save persists it.
 */
using System.ComponentModel.Composition;
using Zallevio.Infrastructure.Interface;
using Zallevio.Module.Common.Interface;

namespace App.StrongName
{
    /// <summary>
    /// Exported under both the interface and the concrete type, so importers may ask for either
    /// contract.
    /// </summary>
    [Export(typeof(IOracleLicenseOptionService))]
    [Export]
    internal class OracleLicenseOptionService
        :IOracleLicenseOptionService
        ,IBaseOptionService<IOracleLicenseOption>
    {
        private OracleLicenseOption MyOptions;

        [ImportingConstructor]
        public OracleLicenseOptionService()
        {
            MyOptions = new OracleLicenseOption();
            MyOptions.Load();
        }

        public IOracleLicenseOption GetOptionsClone()
        {
            return (OracleLicenseOption)MyOptions.Clone();
        }

        public IOracleLicenseOption Options
        {
            get
            {
                return MyOptions;
            }
        }

        public void Save()
        {
            this.MyOptions.Save();
        }

        public void Update(IOracleLicenseOption aOption)
        {
            this.MyOptions.Update(aOption);
        }
    }
}
