/*
 * Holds five in-memory settings as a serializable, cloneable WAF Model. Each setter calls
 * SetProperty with a property name read from ResourceStrings, so bound views see changes.
 * Defaults, the hash code and each result of Equals come from integers in ResourceBytes, not from
 * literals in the code.
 */
namespace Zallevio.Common.Business
{
    using System;
    using System.Waf.Applications;
    using System.Waf.Foundation;
    using Licensing;

    [Serializable]
    public class InmemoryOptions : Model, ICloneable
    {
        private bool FEnableInmemory;
        private InmemoryCompression FCompression;
        private InmemoryPriority FPriority;
        private InmemoryDistribute FDistribute;
        private InmemoryDuplicate FDuplicate;

        /// <summary>
        /// Each default comes from its own 4-byte slot in the payload. For the flag, any nonzero
        /// integer means enabled.
        /// </summary>
        public InmemoryOptions()
        {
            FEnableInmemory = ResourceBytes.ReadInt32(80) != 0;
            FCompression = (InmemoryCompression) ResourceBytes.ReadInt32(84);
            FPriority = (InmemoryPriority) ResourceBytes.ReadInt32(88);
            FDistribute = (InmemoryDistribute) ResourceBytes.ReadInt32(92);
            FDuplicate = (InmemoryDuplicate) ResourceBytes.ReadInt32(96);
        }

        /// <summary>
        /// Only EnableInmemory goes through its setter here. The other four fields are assigned
        /// directly, without change notification.
        /// </summary>
        public InmemoryOptions(bool aEnableInmemory, InmemoryCompression aCompression, InmemoryPriority aPriority, InmemoryDistribute aDistribute, InmemoryDuplicate aDuplication)
        {
            EnableInmemory = aEnableInmemory;
            FCompression = aCompression;
            FPriority = aPriority;
            FDistribute = aDistribute;
            FDuplicate = aDuplication;
        }

        public bool EnableInmemory
        {
            get => FEnableInmemory;
            set => SetProperty(ref FEnableInmemory, value, ResourceStrings.ReadString(35));
        }

        public InmemoryCompression Compression
        {
            get => FCompression;
            set => SetProperty(ref FCompression, value, ResourceStrings.ReadString(64));
        }

        public InmemoryPriority Priority
        {
            get => FPriority;
            set => SetProperty(ref FPriority, value, ResourceStrings.ReadString(87));
        }

        public InmemoryDistribute Distribute
        {
            get => FDistribute;
            set => SetProperty(ref FDistribute, value, ResourceStrings.ReadString(104));
        }

        public InmemoryDuplicate Duplicate
        {
            get => FDuplicate;
            set => SetProperty(ref FDuplicate, value, ResourceStrings.ReadString(125));
        }

        /// <summary>
        /// Starts from the default constructor's payload values, then overwrites all five through
        /// the setters, so the clone matches this instance.
        /// </summary>
        public object Clone()
        {
            return new InmemoryOptions
            {
                EnableInmemory = EnableInmemory,
                Compression = Compression,
                Priority = Priority,
                Distribute = Distribute,
                Duplicate = Duplicate
            };
        }

        /// <summary>
        /// Every instance returns the same payload integer, whatever its settings.
        /// </summary>
        public override int GetHashCode()
        {
            return ResourceBytes.ReadInt32(64);
        }

        /// <summary>
        /// Compares all five properties. Each outcome maps to its own payload integer, where
        /// nonzero means true: wrong type (null included), some property differs, or all match.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (!(obj is InmemoryOptions))
            {
                return ResourceBytes.ReadInt32(68) != 0;
            }

            var o = (InmemoryOptions) obj;
            if ((EnableInmemory != o.EnableInmemory) ||
                (Compression != o.Compression) ||
                (Priority != o.Priority) ||
                (Distribute != o.Distribute) ||
                (Duplicate != o.Duplicate))
            {
                return ResourceBytes.ReadInt32(72) != 0;
            }

            return ResourceBytes.ReadInt32(76) != 0;
        }
    }
}
