// Stand-in for Oracle.ManagedDataAccess.Client.OracleParameterCollection (Oracle's managed client).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.Common;

namespace Oracle.ManagedDataAccess.Client
{
    public sealed class OracleParameterCollection : DbParameterCollection
    {
        private readonly List<OracleParameter> items = new List<OracleParameter>();

        public new OracleParameter this[int index]
        {
            get { return items[index]; }
            set { items[index] = value; }
        }

        public new OracleParameter this[string parameterName]
        {
            get { return items[IndexOfExisting(parameterName)]; }
            set { items[IndexOfExisting(parameterName)] = value; }
        }

        public override int Count => items.Count;

        public override object SyncRoot => ((ICollection)items).SyncRoot;

        public OracleParameter Add(OracleParameter value)
        {
            items.Add(value);
            return value;
        }

        public override int Add(object value)
        {
            items.Add((OracleParameter)value);
            return items.Count - 1;
        }

        public override void AddRange(Array values)
        {
            foreach (object value in values)
            {
                Add(value);
            }
        }

        public override void Clear() => items.Clear();

        public override bool Contains(object value) => items.Contains(value as OracleParameter);

        public override bool Contains(string value) => IndexOf(value) >= 0;

        public override void CopyTo(Array array, int index) => ((ICollection)items).CopyTo(array, index);

        public override IEnumerator GetEnumerator() => items.GetEnumerator();

        public override int IndexOf(object value) => items.IndexOf(value as OracleParameter);

        public override int IndexOf(string parameterName)
        {
            string wanted = Bare(parameterName);
            return items.FindIndex(p => string.Equals(Bare(p.ParameterName), wanted, StringComparison.OrdinalIgnoreCase));
        }

        public override void Insert(int index, object value) => items.Insert(index, (OracleParameter)value);

        public override void Remove(object value) => items.Remove(value as OracleParameter);

        public override void RemoveAt(int index) => items.RemoveAt(index);

        public override void RemoveAt(string parameterName) => items.RemoveAt(IndexOfExisting(parameterName));

        protected override DbParameter GetParameter(int index) => items[index];

        protected override DbParameter GetParameter(string parameterName) => this[parameterName];

        protected override void SetParameter(int index, DbParameter value) => items[index] = (OracleParameter)value;

        protected override void SetParameter(string parameterName, DbParameter value) => this[parameterName] = (OracleParameter)value;

        internal static string Bare(string name) => (name ?? string.Empty).TrimStart(':');

        private int IndexOfExisting(string parameterName)
        {
            int index = IndexOf(parameterName);
            if (index < 0)
            {
                throw new IndexOutOfRangeException("Parameter '" + parameterName + "' not found.");
            }
            return index;
        }
    }
}
