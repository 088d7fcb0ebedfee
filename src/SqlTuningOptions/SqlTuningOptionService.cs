namespace SqlTuningOptions
{
    using System;
    using System.ComponentModel.Composition;
    using Zallevio.Infrastructure.Interface;
    using Zallevio.SQLTuning.Interfaces;

    /// <summary>
    /// The Option service interface
    /// </summary>
    [Export]
    [Export(typeof(ISQLTuningOptionService))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    internal class SqlTuningOptionService : ISQLTuningOptionService, IBaseOptionService<ISQLTuningOptions>
    {
        /// <summary>
        /// Only one instance exists per container because of the Shared creation policy. All
        /// importers therefore see the same options object.
        /// </summary>
        private SqlTuningOptions2 mOptions;

        /// <summary>
        /// Class constructor
        /// </summary>
        [ImportingConstructor]
        public SqlTuningOptionService()
        {
            mOptions = new SqlTuningOptions2();
            // Stored values are loaded in the constructor, so Options is ready as soon as the
            // service is imported.
            mOptions.Load();
        }

        /// <summary>
        /// Get the options
        /// </summary>
        public ISQLTuningOptions Options
        {
            // Returns the live instance. Changes made through it are seen by every consumer, so
            // use GetOptionsClone for edits that may be discarded.
            get { return mOptions; }
        }

        /// <summary>
        /// Cloned the user options
        /// </summary>
        public ISQLTuningOptions GetOptionsClone()
        {
            return ( SqlTuningOptions2 )mOptions.Clone();
        }

        /// <summary>
        /// Save the options
        /// </summary>
        public void Save()
        {
            mOptions.Save();
        }

        /// <summary>
        /// Update the current options
        /// </summary>
        public void Update( ISQLTuningOptions aOption )
        {
            // Applies values to the shared instance without persisting them. Call Save to store
            // them.
            mOptions.Update( aOption );
        }

        /// <summary>
        /// It is Action delegate that can be settable by the bootstrapper.
        /// </summary>
        public Action OpenOptionsWindow { get; set; }

        /// <summary>
        /// It is Action for Option.
        /// Invokes the action that opens the option window.
        /// </summary>
        public void InvokeOpenOptionsWindow()
        {
            if (OpenOptionsWindow == null)
                return;

            OpenOptionsWindow();
        }

        /// <summary>
        /// It is Action for Option.
        /// Alternative Generation 옵션창을 여는 Action.
        /// </summary>
        public Action OpenIntelligentLevelOptionWindow { get; set; }

        /// <summary>
        /// It is Action for Option.
        /// Invokes the action that opens the Alternative Generation option window.
        /// </summary>
        public void InvokeOpenIntelligentLevelOptionWindow()
        {
            // Copying the delegate to a local first keeps it from changing between the null check
            // and the call.
            Action action = OpenIntelligentLevelOptionWindow;
            if (action == null)
                return;

            action();
        }

        /// <summary>
        /// Option을 사용할 수 있는지 여부를 update한다. 
        /// Option을 영속화하지 않고 활성 여부만 전달할 때 사용한다.
        /// </summary>
        /// <param name="isEnabled">Option을 사용할 수 있는지 여부.</param>
        public void SetOptionsEnabled( bool isEnabled )
        {
            mOptions.UpdateOptionsEnable(isEnabled);
        }

        internal void SetEnableFullPower(bool enable)
        {
            // Only this setting is persisted, immediately. The other options are left as they are.
            mOptions.EnableFullPower = enable;
            mOptions.SaveEnableFullPower();
        }
    }
}
