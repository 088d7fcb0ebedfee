/*
 * Pairs a database object key with an in-memory flag. The derived class adds a serial number that
 * is fixed at construction, and both classes are [Serializable].
 */
using System;
using System.Waf.Business;
using Zallevio.Common.Business.DataModel;
using Zallevio.Module.Common.Interface;

namespace Zallevio.Module.Common.Business.DataModel.SQLWorkload
{
    [Serializable]
    public class DBObjectItem
    {
        public DBObjectItem(string key, bool newIM)
        {
            DBObjectKey = key;
            IsInmemory = newIM;
        }

        public string DBObjectKey { get; }
        /// <summary>
        /// Only this flag has a setter; the key and serial number cannot change after construction.
        /// </summary>
        public bool IsInmemory { get; set; }
    }

    [Serializable]
    public class DBObjectItemWithSerialNumber : DBObjectItem
    {
        public DBObjectItemWithSerialNumber(int aSerialNumber, string aDBObjectKey, bool aIsInmemory): base(aDBObjectKey, aIsInmemory)
        {
            SerialNumber = aSerialNumber;
        }

        public int SerialNumber { get; }
    }
}
