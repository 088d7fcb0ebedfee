/*
 * Models a database segment, a table or partition with its read counts, size and in-memory
 * options, as an editable copy of those options set against a baseline of the last applied ones.
 * Changes to the copy raise notifications and recompute a derived in-memory status. Turning the
 * enable flag on or off also resets the copy's other settings and clears the populate request.
 * UpdateOriginalData makes the edited copy the new baseline and sets the status from the populate
 * request and the out-of-memory flag.
 */
using Zallevio.Common.Business;
using System;
using System.ComponentModel;
using System.Waf.Foundation;
using PlanAnalysis;

namespace Zallevio.Module.Common.Business.DataModel
{
    [Serializable]
    public partial class DBSegment : BaseSegment
    {
        /// <summary>
        /// Baseline options that IsInmemoryOptionsChanged compares against; it is replaced by a
        /// clone of the edited options on apply.
        /// </summary>
        private InmemoryOptions FOriginalInmemoryOptions;
        private InmemoryOptions FIMOptions;
        private IMStatus? FTableIMStatus;
        private bool FPopulateData;
        private bool FIsChanged;
        public DBSegment(string aOwner, string aTableName, string aPartitionName, string aTableType,
            long aPhysicalReads, long aLogicalReads, long aSize, InmemoryOptions aIMOptions) : base(aOwner, aTableName,
            aTableType, aPartitionName)
        {
            PhysicalReads = aPhysicalReads;
            LogicalReads = aLogicalReads;
            Size = aSize;
            FOriginalInmemoryOptions = aIMOptions;
            // Edits go to a cloned instance, so the baseline object is never the one being edited,
            // and the handler is attached only to that clone.
            FIMOptions = (InmemoryOptions)aIMOptions.Clone();
            FIMOptions.PropertyChanged += ImOptions_PropertyChanged;
            // TableIMStatus stays null here until the first options, populate or apply update.
            FPopulateData = false;
        }

        private void ImOptions_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only a change of the enable flag resets the other settings; any other property
            // change skips straight to the status update and notifications.
            if (e.PropertyName == ExpressionUtility.Eval<bool>(() => FIMOptions.EnableInmemory))
            {
                // Detaching stops the assignments below from re-entering this handler; the finally
                // block re-attaches it even if a setter throws.
                FIMOptions.PropertyChanged -= ImOptions_PropertyChanged;
                try
                {
                    if (FIMOptions.EnableInmemory)
                    {
                        // Re-enabling restores the baseline's settings when the baseline was
                        // enabled, otherwise it applies fresh defaults.
                        if (FOriginalInmemoryOptions.EnableInmemory)
                        {
                            FIMOptions.Compression = FOriginalInmemoryOptions.Compression;
                            FIMOptions.Priority = FOriginalInmemoryOptions.Priority;
                            FIMOptions.Duplicate = FOriginalInmemoryOptions.Duplicate;
                            FIMOptions.Distribute = FOriginalInmemoryOptions.Distribute;
                        }
                        else
                        {
                            FIMOptions.Compression = InmemoryCompression.DEFAULT;
                            FIMOptions.Priority = InmemoryPriority.NONE;
                            FIMOptions.Duplicate = InmemoryDuplicate.NONE;
                            FIMOptions.Distribute = InmemoryDistribute.AUTO;
                        }
                    }
                    else
                    {
                        FIMOptions.Compression = InmemoryCompression.NONE;
                        FIMOptions.Priority = InmemoryPriority.NONE;
                        FIMOptions.Duplicate = InmemoryDuplicate.NONE;
                        FIMOptions.Distribute = InmemoryDistribute.AUTO;
                    }

                    FPopulateData = false;
                }
                finally
                {
                    FIMOptions.PropertyChanged += ImOptions_PropertyChanged;
                }
            }

            // Runs after every options property change, so the status always follows the edited
            // enable flag and populate request.
            UpdateTableIMStatus();
            OnPropertyChanged(new PropertyChangedEventArgs(ExpressionUtility.Eval(() => IMOptions)));
            OnPropertyChanged(new PropertyChangedEventArgs(ExpressionUtility.Eval(() => PopulateData)));
        }

        public long PhysicalReads { get; }
        
        public long LogicalReads { get; }
        
        public long Size { get; }
        
        public InmemoryOptions IMOptions
        {
            get { return FIMOptions; }
            set
            {
                // Moves the subscription from the old instance to the new one, so the replaced
                // object no longer drives this segment.
                FIMOptions.PropertyChanged -= ImOptions_PropertyChanged;
                SetProperty(ref FIMOptions, value);
                FIMOptions.PropertyChanged += ImOptions_PropertyChanged;
                UpdateTableIMStatus();
            }
        }

        public IMStatus? TableIMStatus
        {
            get { return FTableIMStatus; }
            private set { SetProperty(ref FTableIMStatus, value); }
        }

        public bool PopulateData
        {
            get { return FPopulateData; }
            set
            {
                SetProperty(ref FPopulateData, value);
                UpdateTableIMStatus();
            }
        }

        public bool IsInmemoryOptionsChanged
        {
            // Result depends on how InmemoryOptions implements Equals.
            get { return !FIMOptions.Equals(FOriginalInmemoryOptions); }
        }

        public bool IsChanged
        {
            get { return FIsChanged; }
            private set { SetProperty(ref FIsChanged, value); }
        }

        private void UpdateTableIMStatus()
        {
            // Uses the edited enable flag and passes false for out-of-memory, so this form never
            // yields OutofMemory.
            UpdateTableIMStatus(FIMOptions.EnableInmemory, FPopulateData, false);
        }

        /// <summary>
        /// Mapping: enable false gives NoInmemory whatever else is passed; true with populate true
        /// gives OutofMemory or Inmemory by the third flag; true with populate false gives
        /// OnDemand.
        /// </summary>
        private void UpdateTableIMStatus(bool aOriginal, bool aPopulateData, bool aOufOfMemory)
        {
            if (aOriginal == false)
            {
                TableIMStatus = IMStatus.NoInmemory;
            }
            else if (aOriginal && aPopulateData)
            {
                if (aOufOfMemory)
                {
                    TableIMStatus = IMStatus.OutofMemory;
                }
                else
                {
                    TableIMStatus = IMStatus.Inmemory;
                }
            }
            else
            {
                TableIMStatus = IMStatus.OnDemand;
            }
        }

        /// <summary>
        /// Uses the baseline enable flag rather than the edited one, so callers report the state of
        /// the applied settings.
        /// </summary>
        public void UpdateTableIMStatus(bool aIsPopulated, bool aOutOfMemory)
        {
            UpdateTableIMStatus(FOriginalInmemoryOptions.EnableInmemory, aIsPopulated, aOutOfMemory);
        }

        private void OnApplied()
        {
            // Snapshot of the current edits becomes the new baseline, making
            // IsInmemoryOptionsChanged false right after.
            FOriginalInmemoryOptions = (InmemoryOptions) IMOptions.Clone();
            PopulateData = false;
            UpdateTableIMStatus();
        }

        public void UpdateOriginalData(bool aOutOfMemory)
        {
            // Captured before OnApplied clears PopulateData: enabled, populate requested and out
            // of memory gives OutofMemory even though PopulateData then reads false.
            bool lPopulateData = PopulateData;
            OnApplied();
            UpdateTableIMStatus(IMOptions.EnableInmemory, lPopulateData, aOutOfMemory);
        }
    }
}
