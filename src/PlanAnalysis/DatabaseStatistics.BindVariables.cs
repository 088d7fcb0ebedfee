/*
 * Turns column metadata and bind-variable lists into text fragments: type text for a column or
 * variable, numbered declarations, numbered value assignments, a list of positions and a map from
 * names to positions. Column type text comes from a chain of integer comparisons against values
 * read by EmbeddedBinaryReader, and bind-variable type text comes from a switch on VariableType.
 * Both throw when no branch matches. BuildBindDeclarations and BuildBindAssignments walk the same
 * list in the same order but keep separate counters, so their numbering agrees only when their
 * start and step values do.
 */
namespace PlanAnalysis
{
    using System;
    using System.Collections.Generic;
    using Zallevio.Module.Common.Interface;
    using Zallevio.Module.Common.Business.DataModel;

    public partial class DatabaseStatistics
    {
        /// <summary>The value given to a bind variable without one.</summary>
        private const string c5aebf93fd4b868dcee77a5f5df0645b7 = "NULL";

        /// <summary>
        /// Bundles a session, SQL text, an abort type and two callbacks into one object; Terminated
        /// takes no argument and UpdateRunTimes takes an Int32.
        /// </summary>
        private class PlanRunRequest
        {
            internal DatabaseSession Helper { get; set; }
            internal String SQLText { get; set; }
            internal TestRunAbortType AbortType { get; set; }
            internal Action Terminated { get; set; }
            internal Action<Int32> UpdateRunTimes { get; set; }
        }

        private partial class PlanRunResult
        {
            /// <summary>
            /// DescriptionAttribute attaches a text label that can be read through reflection; it
            /// has no effect on how the value is stored.
            /// </summary>
            [System.ComponentModel.DescriptionAttribute("RESPONSE_TIME")]
            public Int64 ResponseTime { get; set; }

            [System.ComponentModel.DescriptionAttribute("ELAPSED_TIME")]
            public Int64 ElapsedTime { get; set; }

            [System.ComponentModel.DescriptionAttribute("FIRST_ROW_WITH_SQL_ID")]
            public String SQLID { get; set; }
        }


        /// <summary>
        /// Transfer Variable Type To string
        /// </summary>
        /// <param name="isNcharType">if type is nchar ,in order to get the byte lenth</param>
        private static string TransferVariableTypeTostring(int type, string typeName, int maxLen, int precision, int scale, Boolean isNcharType)
        {
            // Each comparison reads its value from the reader again, and the first match wins, so
            // if two offsets held the same value the earlier branch would hide the later one.
            if (type == EmbeddedBinaryReader.ReadInt32(2124))
            {
                // The nchar flag only chooses between two format strings; both are filled with
                // maxLen.
                if (isNcharType)
                {
                    return String.Format(ResourceStrings.DecodeString(29456), maxLen);
                }
                return String.Format(ResourceStrings.DecodeString(29485), maxLen);
            }
            if (type == EmbeddedBinaryReader.ReadInt32(2128))
            {
                // Within this type, scale is tested first: when it matches, a zero precision gives
                // the fixed text, and any other precision is formatted alone.
                if (scale == EmbeddedBinaryReader.ReadInt32(2176))
                {
                    if (precision == 0)
                    {
                        return ResourceStrings.DecodeString(29512);
                    }
                    return String.Format(ResourceStrings.DecodeString(29525), precision);
                }
                // When scale does not match, this precision value returns fixed text before the
                // zero check; otherwise precision and scale are both formatted.
                if (precision == EmbeddedBinaryReader.ReadInt32(2180))
                {
                    return ResourceStrings.DecodeString(29546);
                }
                if (precision == 0)
                {
                    return ResourceStrings.DecodeString(29512);
                }
                return String.Format(ResourceStrings.DecodeString(29561), precision, scale);
            }
            if (type == EmbeddedBinaryReader.ReadInt32(2132))
            {
                return ResourceStrings.DecodeString(29592);
            }
            // These types are matched as offsets from one base value: base+3 and base+4 here.
            // Base+1 and base+2 fall through to the later comparisons or to the exception.
            if (type == EmbeddedBinaryReader.ReadInt32(2132) + 3)
            {
                return ResourceStrings.DecodeString(29601);
            }
            if (type == EmbeddedBinaryReader.ReadInt32(2132) + 4)
            {
                return ResourceStrings.DecodeString(29612);
            }
            if (type == EmbeddedBinaryReader.ReadInt32(2136))
            {
                return String.Format(ResourceStrings.DecodeString(29621), maxLen);
            }
            if (type == EmbeddedBinaryReader.ReadInt32(2140))
            {
                return ResourceStrings.DecodeString(29638);
            }
            if (type == EmbeddedBinaryReader.ReadInt32(2144))
            {
                if (isNcharType)
                {
                    return String.Format(ResourceStrings.DecodeString(29655), maxLen);
                }
                return String.Format(ResourceStrings.DecodeString(29676), maxLen);
            }
            if (type == EmbeddedBinaryReader.ReadInt32(2152))
            {
                return ResourceStrings.DecodeString(29695);
            }
            if (type == EmbeddedBinaryReader.ReadInt32(2156))
            {
                return ResourceStrings.DecodeString(29720);
            }
            if (type == EmbeddedBinaryReader.ReadInt32(2160))
            {
                if (isNcharType)
                {
                    return ResourceStrings.DecodeString(29747);
                }
                return ResourceStrings.DecodeString(29758);
            }
            // The same offset pattern continues: base+1 and base+2 of this value each have their
            // own fixed text.
            if (type == EmbeddedBinaryReader.ReadInt32(2160) + 1)
            {
                return ResourceStrings.DecodeString(29767);
            }
            if (type == EmbeddedBinaryReader.ReadInt32(2160) + 2)
            {
                return ResourceStrings.DecodeString(29776);
            }
            if (type == EmbeddedBinaryReader.ReadInt32(2164))
            {
                return ResourceStrings.DecodeString(29787);
            }
            // Offsets +1 to +3 from this base each return distinct fixed text.
            if (type == EmbeddedBinaryReader.ReadInt32(2164) + 1)
            {
                return ResourceStrings.DecodeString(29806);
            }
            if (type == EmbeddedBinaryReader.ReadInt32(2164) + 2)
            {
                return ResourceStrings.DecodeString(29855);
            }
            if (type == EmbeddedBinaryReader.ReadInt32(2164) + 3)
            {
                return ResourceStrings.DecodeString(29900);
            }
            if (type == EmbeddedBinaryReader.ReadInt32(2168))
            {
                return ResourceStrings.DecodeString(29945);
            }
            if (type == EmbeddedBinaryReader.ReadInt32(2172))
            {
                return ResourceStrings.DecodeString(29958);
            }

            // A code that matches no branch throws a plain Exception, which aborts the whole
            // BuildColumnDefinitions call.
            throw new Exception(ResourceStrings.DecodeString(30019));
        }

        /// <summary>
        /// Transfer column properties
        /// </summary>
        private static String TransferVariableTypeTostring(VariableType type, object value, int precision, int scale)
        {
            // colLen starts at a value read from the reader and is replaced by the length of the
            // value's text when that text is non-empty; for example, a value of "abcde" gives 5.
            var colLen = EmbeddedBinaryReader.ReadInt32(2184);

            if (value != null)
            {
                if (value.ToString() != String.Empty)
                {
                    colLen = value.ToString().Length;
                }
            }

            switch (type)
            {
                // These three types return the enum's own description, so the output depends on
                // the DescriptionAttribute on VariableType.
                case VariableType.ROWID:
                case VariableType.UROWID:
                case VariableType.MLSLABEL:
                    return EnumParser.GetDescription<VariableType>(type);

                // These six types share one fixed string, the same one the integer overload
                // returns for base+4.
                case VariableType.BOOLEAN:
                case VariableType.BFILE:
                case VariableType.BINARY_DOUBLE:
                case VariableType.INTERVAL_YEAR_TO_MONTH:
                case VariableType.INTERVAL_DAY_TO_SECOND:
                case VariableType.EVALUATION_CONTEXT:
                    return ResourceStrings.DecodeString(29612);

                // VARCHAR2 and NCHAR use the same two format strings as the integer overload's
                // first branch, but they are sized by the value's text length rather than a
                // declared maximum.
                case VariableType.VARCHAR2:
                    return String.Format(ResourceStrings.DecodeString(29485), colLen);

                case VariableType.NCHAR:
                    return String.Format(ResourceStrings.DecodeString(29456), colLen);
            }

            // The eleven types listed here are exactly those InsertTempVariableSQL accepts; any
            // other type throws the same exception as the integer overload.
            throw new Exception(ResourceStrings.DecodeString(30019));
        }

        /// <summary>
        /// Get Temporary Column Properties
        /// </summary>
        private static String BuildColumnDefinitions(List<ColumnDefinition> tempColumnSourceInfo)
        {
            // Fragments are concatenated in list order, so an empty list yields an empty string.
            var columsString = string.Empty;
            var order = 1;

            foreach (var field in tempColumnSourceInfo)
            {
                /*---set column charset---*/
                var isNcharType = false;
                // A column counts as nchar only when its charset id is 1 and its charset form is
                // 2; any other charset id leaves the flag false.
                if (field.Col_Charsetid == 1)
                {

                    isNcharType = field.Col_Charsetform == 2 ? true : false;
                }
                else
                {
                    isNcharType = false;
                }

                var colType = TransferVariableTypeTostring(field.Col_Type, field.Col_Type_Name, field.Col_Max_len, field.Col_Precision, field.Col_Scale, isNcharType);
                // The first column gets position 1, and each later column adds the step read
                // below, so positions follow list order.
                var columSQLStr = String.Format(ResourceStrings.DecodeString(30080), order, colType);
                columsString += columSQLStr;

                order += EmbeddedBinaryReader.ReadInt32(2204);
            }

            return columsString;
        }


        /// <summary>
        /// Get Temp Bind Variables values Column Properties  
        /// </summary>
        private static String BuildBindDeclarations(List<Zallevio.Module.Common.Interface.BindVariable> BindVariables)
        {
            // A null list gives null, while an empty list gives an empty string; callers must
            // handle both results.
            if (BindVariables == null)
            {
                return null;
            }
            var columsString = string.Empty;
            // The starting position is read from the reader, unlike the literal 1 in
            // BuildColumnDefinitions.
            int order = EmbeddedBinaryReader.ReadInt32(2208);
            foreach (var field in BindVariables)
            {
                // The type text is sized from the value's text length, not from Precision or
                // Scale.
                var colType = TransferVariableTypeTostring(field.Type, field.Value, field.Precision, field.Scale);

                var columSQLStr = String.Format(ResourceStrings.DecodeString(30101), order, colType);
                columsString += columSQLStr;
                order += EmbeddedBinaryReader.ReadInt32(2212);
            }
            return columsString;
        }
        /// <summary>
        /// Get Temp Bind Variables values Column Properties  
        /// </summary>
        private static String BuildBindAssignments(List<Zallevio.Module.Common.Interface.BindVariable> BindVariables)
        {
            if (BindVariables == null)
            {
                return null;
            }
            var columsString = string.Empty;
            // This counter is separate from the one in BuildBindDeclarations; an assignment lands
            // on its matching declaration only when both methods read equal start and step values.
            int order = EmbeddedBinaryReader.ReadInt32(2216);
            foreach (var field in BindVariables)
            {
                string insertValueSql = string.Empty;
                // Null values and values whose text is empty are both written with the NULL
                // constant, so InsertTempVariableSQL never receives them from here.
                if (field.Value == null || field.Value.ToString() == string.Empty)
                {
                    insertValueSql = String.Format(ResourceStrings.DecodeString(30122), order, c5aebf93fd4b868dcee77a5f5df0645b7);
                }
                else
                {
                    insertValueSql = InsertTempVariableSQL(order, field);
                }

                columsString += insertValueSql;

                order += EmbeddedBinaryReader.ReadInt32(2220);
            }
            return columsString;
        }


        /// <summary>
        /// handle special symbol  and insert BindVariables
        /// </summary>
        private static string HanleSpecialSymbol(object bindVarible)
        {
            // Replaces every occurrence of one resource string with another in the value's text; a
            // null input gives null.
            return bindVarible == null ? null : bindVarible.ToString().Replace(ResourceStrings.DecodeString(1008), ResourceStrings.DecodeString(9424));
        }

        /// <summary>
        ///  insert BindVariables
        /// </summary>
        private static string InsertTempVariableSQL(int order, Zallevio.Module.Common.Interface.BindVariable bindVaribles)
        {

            string insertValueString;
            VariableType type = bindVaribles.Type;
            switch (type)
            {
                // ROWID uses the same format as the NULL case and inserts the value's text
                // unchanged.
                case VariableType.ROWID:
                    insertValueString = String.Format(ResourceStrings.DecodeString(30122), order, bindVaribles.Value);
                    break;

                case VariableType.VARCHAR2:
                case VariableType.UROWID:
                case VariableType.MLSLABEL:
                // Text-like types are passed through HanleSpecialSymbol before formatting, which
                // ROWID is not.
                case VariableType.NCHAR:
                    {
                        string bindValue = HanleSpecialSymbol(bindVaribles.Value);
                        insertValueString = String.Format(ResourceStrings.DecodeString(30149), order, bindValue);
                    }
                    break;

                case VariableType.BOOLEAN:
                case VariableType.BFILE:
                case VariableType.BINARY_DOUBLE:
                case VariableType.INTERVAL_YEAR_TO_MONTH:
                case VariableType.INTERVAL_DAY_TO_SECOND:
                case VariableType.EVALUATION_CONTEXT:
                    {
                        // These six types add GetTypeSizeText's result as a third argument;
                        // GetTypeSizeText throws ArgumentException for any type code outside the
                        // six values it checks.
                        insertValueString = String.Format(ResourceStrings.DecodeString(30180), order, bindVaribles.Value, GetTypeSizeText(bindVaribles.Type));
                        break;
                    }

                default:
                    // Every other VariableType ends here with the shared exception text.
                    throw new Exception(ResourceStrings.DecodeString(30019));
            }

            return insertValueString;
        }




        /// <summary>
        /// Get the part of the type description between its two markers
        /// </summary>
        private static String GetTypeSizeText(VariableType varType)
        {
            // The enum is cast to its integer code and compared with six values read from the
            // reader.
            var typeCode = (int)varType;
            if (typeCode == EmbeddedBinaryReader.ReadInt32(2224)
                || typeCode == EmbeddedBinaryReader.ReadInt32(2228)
                || typeCode == EmbeddedBinaryReader.ReadInt32(2232)
                || typeCode == EmbeddedBinaryReader.ReadInt32(2236)
                || typeCode == EmbeddedBinaryReader.ReadInt32(2240)
                || typeCode == EmbeddedBinaryReader.ReadInt32(2244))
            {
                String firstType = EnumParser.GetDescription<VariableType>(varType);

                // With the start marker at index s and the end marker at e, the result begins at s
                // plus the first read value and its length is e − s minus the second. IndexOf
                // returns -1 when a marker is absent, and Substring throws
                // ArgumentOutOfRangeException if the computed start or length falls outside the
                // text.
                var startIndex = firstType.IndexOf(ResourceStrings.DecodeString(30241));
                var endIndex = firstType.IndexOf(ResourceStrings.DecodeString(9394));
                return firstType.Substring(startIndex + EmbeddedBinaryReader.ReadInt32(2248), endIndex - startIndex - EmbeddedBinaryReader.ReadInt32(2252));
            }
            throw new ArgumentException(ResourceStrings.DecodeString(30244));
        }

        /// <summary>
        /// Get Dynamic wait setup template sql
        /// </summary>
        private static String BuildPositionList(int rowNumber)
        {
            var returnSqlValue = string.Empty;
            // Counts from a start value read from the reader up to and including rowNumber; the
            // final number uses a different format from the earlier ones. If rowNumber is below
            // the start, the result is an empty string.
            for (int i = EmbeddedBinaryReader.ReadInt32(2256); i <= rowNumber; i += EmbeddedBinaryReader.ReadInt32(2260))
            {
                if (i == rowNumber)
                {
                    returnSqlValue += String.Format(ResourceStrings.DecodeString(30291), i);
                }
                else
                {
                    returnSqlValue += String.Format(ResourceStrings.DecodeString(30300), i);
                }
            }

            return returnSqlValue;
        }

        /// <summary>
        /// Maps each bind variable's name, upper-cased with the current culture, to a formatted
        /// position. Dictionary.Add throws ArgumentException when two names match after ToUpper, so
        /// names must differ ignoring case; a null list returns null.
        /// </summary>
        private static Dictionary<string, string> MapBindNamesToPositions(List<Zallevio.Module.Common.Interface.BindVariable> BindVariables)
        {
            if (BindVariables == null)
            {
                return null;
            }

            Dictionary<string, string> returnValue = new Dictionary<string, string>();
            for (var i = EmbeddedBinaryReader.ReadInt32(2264); i < BindVariables.Count; i += EmbeddedBinaryReader.ReadInt32(2272))
            {
                // The position is the list index plus a value read from the reader, independent of
                // the counters in the other builders.
                returnValue.Add(BindVariables[i].Name.ToUpper(), String.Format(ResourceStrings.DecodeString(30311), i + EmbeddedBinaryReader.ReadInt32(2268)));
            }

            return returnValue;
        }
    }
}
