using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;

using Oracle.ManagedDataAccess.Client;

namespace Zallevio.Connection.Oracle.Utils
{
    public static class OracleDataReaderExtensions
    {
        /// <summary>
        /// Transform an OracleDataReader row to the output type provided
        /// </summary>
        /// <typeparam name="T">Type of the object that will be returned</typeparam>
        /// <param name="aReader">A reader opened on datas of a certain type</param>
        public static T ToDotnetObject<T>(this OracleDataReader aReader) where T : class, new()
        {
            // Reads the current row without calling Read, so the caller must already have
            // positioned the reader. A reader with no rows yields null, since T is a class.
            if (!aReader.HasRows)
            {
                return default(T);
            }
            T dotnetObject = new T();

            for (int index = 0; index < aReader.FieldCount; index += 1)
            {
                // Null columns are skipped, leaving the property at whatever the new T's
                // constructor set.
                if (!aReader.IsDBNull(index))
                {
                    string propertyName = aReader.GetName(index);

                    var propertyInfo = InvokePropertyInfo(dotnetObject.GetType(), propertyName);

                    // Columns with no matching property are ignored silently.
                    if (propertyInfo != null)
                    {
                        try
                        {
                            // Types are compared exactly, so nullable properties such as int? and
                            // enums fall to the final branch and throw. FailoverMode.Retries and
                            // FailoverMode.Type are examples.
                            if (propertyInfo.PropertyType == typeof(Int32))
                            {
                                propertyInfo.SetValue(dotnetObject, aReader.GetInt32(index));
                            }
                            else if (propertyInfo.PropertyType == typeof(Int64))
                            {
                                propertyInfo.SetValue(dotnetObject, aReader.GetInt64(index));
                            }
                            else if (propertyInfo.PropertyType == typeof(Double))
                            {
                                propertyInfo.SetValue(dotnetObject, aReader.GetDouble(index));
                            }
                            else if (propertyInfo.PropertyType == typeof(String))
                            {
                                propertyInfo.SetValue(dotnetObject, aReader.GetString(index));
                            }
                            else if (propertyInfo.PropertyType == typeof(DateTime))
                            {
                                propertyInfo.SetValue(dotnetObject, aReader.GetDateTime(index));
                            }
                            else if (propertyInfo.PropertyType == typeof(TimeSpan))
                            {
                                propertyInfo.SetValue(dotnetObject, aReader.GetTimeSpan(index));
                            }
                            else if (propertyInfo.PropertyType == typeof(Decimal))
                            {
                                propertyInfo.SetValue(dotnetObject, aReader.GetDecimal(index));
                            }
                            else if (propertyInfo.PropertyType == typeof(Boolean))
                            {
                                propertyInfo.SetValue(dotnetObject, aReader.GetBoolean(index));
                            }
                            else
                            {
                                throw new Exception("Cannot manage this type");
                            }
                        }
                        catch (Exception e)
                        {
                            // Any failure here is rewrapped with the property name in the message
                            // and the original as the inner exception. This includes a typed
                            // getter that cannot convert the column and the unsupported-type throw
                            // above.
                            throw new Exception(String.Format("Can't create object for property {0}", propertyInfo.Name), e);
                        }
                    }
                }
            }
            return dotnetObject;
        }

        /// <summary>
        /// Properties are checked in GetProperties order, each first by name and then by
        /// Description, and the first hit wins. So a Description on an earlier property can claim a
        /// column that a later property matches by name. Example: column "backup" matches
        /// FailoverMode.Backup by name. The lookup runs again for every column of every row.
        /// </summary>
        private static PropertyInfo InvokePropertyInfo(Type entityType, string propertyName)
        {
            PropertyInfo[] infos = entityType.GetProperties();
            for (int i = 0; i < infos.Length; i += 1)
            {
                PropertyInfo info = infos[i];
                if (info.Name.ToUpper().Equals(propertyName.ToUpper()))
                {
                    return info;
                }
                else
                {
                    DescriptionAttribute dscpt = info.GetCustomAttribute<DescriptionAttribute>();
                    if (dscpt != null)
                    {
                        if (dscpt.Description.ToUpper().Equals(propertyName.ToUpper()))
                        {
                            return info;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Transform an OracleDataReader rows to a List of the output type provided
        /// </summary>
        /// <typeparam name="T">Type of the object that will be returned</typeparam>
        /// <param name="aReader">A reader opened on datas of a certain type</param>
        public static IList<T> ToDotnetObjectList<T>(this OracleDataReader aReader) where T : class, new()
        {
            IList<T> lotOfDotnetObject = new List<T>();
            while (aReader.Read())
            {
                lotOfDotnetObject.Add(aReader.ToDotnetObject<T>());
            }

            return lotOfDotnetObject;
        }        
    }
}
