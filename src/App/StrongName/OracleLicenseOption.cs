/*
 * Stores one registry-backed flag, under the key "Show AWR License Warning" with a default of
 * true, which BaseOption loads and saves by reflection.
 */
using System.Waf.Foundation;
using Zallevio.Infrastructure.Business.Options;
using Zallevio.Module.Common.Applications.DataModel.Options;
using Zallevio.Module.Common.Interface;

namespace App.StrongName
{
    class OracleLicenseOption : BaseOption, IOracleLicenseOption
    {
        private bool showAWRLicenseWarning;


        [RegistryAttribute("Show AWR License Warning", true)]
        public bool ShowAWRLicenseWarning
        {
            get { return showAWRLicenseWarning; }
            set
            {
                if (value != showAWRLicenseWarning)
                {
                    SetProperty(ref showAWRLicenseWarning, value, "ShowAWRLicenseWarning");
                }
            }
        }

        /// <summary>
        /// Always true, because the flag needs no outside resource before it can be used.
        /// </summary>
        public override bool IsFullFilled
        {
            get
            {
                return true;
            }
        }
    }
}
