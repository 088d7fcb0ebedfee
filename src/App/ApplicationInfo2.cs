namespace App
{
    using System.Collections.Generic;

    using Zallevio.Infrastructure.Interface;
    using Zallevio.Interfaces;

    class ApplicationInfo2 : IApplicationInfo
    {
        
        private string _helperUrl;
        private List<IModuleMap> _moduleMaps;
        private string _releaseNote;

        #region Constructors.

        /// <summary>
        /// Both strings start empty, so neither getter returns null unless null is assigned later.
        /// The map holds just the given module at order 1.
        /// </summary>
        public ApplicationInfo2(ProductModule sqlTuning)
        {
            this.HelperUrl = string.Empty;
            this.ReleaseNote = string.Empty;
            this.ModuleMap = new List<IModuleMap> { new ModuleMapEntry(sqlTuning, 1) };
        }
        #endregion

        #region Implements IApplicationInfo

        public string HelperUrl
        {
            get
            {
                return _helperUrl;
            }
            set
            {
                _helperUrl = value;
            }
        }

        /// <summary>
        /// The setter keeps the caller's list itself, so later changes to that list show here.
        /// </summary>
        public List<IModuleMap> ModuleMap
        {
            get { return _moduleMaps; }
            set
            {
                _moduleMaps = value;
            }
        }

        public string ReleaseNote
        {
            get { return _releaseNote; }
            set
            {
                _releaseNote = value;
            }
        }
        #endregion
    }
}
