/*
 * Parses a SQL statement into hinted database objects and filters them by type, optionally
 * replacing nested objects with their leaf objects first, and splits hint name strings into parts
 * that are registered on a DatabaseSession.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zallevio.Connection.Oracle;
using Zallevio.Module.Common.Business.Parser;

namespace PlanAnalysis
{
    public static class DbObjectFlattener
    {
        public static void ExpandNameList(DatabaseSession session, List<string> names)
        {
            // Parts from every name are collected first, so the session gets one combined call.
            var list = new List<string>();
            foreach (var item in names)
            {
                list.AddRange(HintFormatter.SplitHintParts(item));
            }

            session.AddObjectNames(list);
        }

        public static void ExpandName(DatabaseSession session, string name)
        {
            var list = HintFormatter.SplitHintParts(name);
            session.AddObjectNames(list);
        }

        public static List<DBObjectWithHint> GetLeafDbObjects(ConnectionProfile profile, string statement, string defaultSchema, List<string> hints, bool flattenViews = false)
        {
            var queryMetadataExtractor = new SqlStatementParser();
            List<DBObjectWithHint> list;

            queryMetadataExtractor.ParseWithHints(statement, defaultSchema, hints, profile, out list);
            if (flattenViews)
            {
                var list2 = new List<DBObjectWithHint>();
                // Flattening replaces the parsed list, so the type filter below sees only the
                // collected leaves.
                CollectLeaves(list, ref list2);

                list = list2;
            }

            // Casting both sides to uint turns a negative Type into a large value, and a null
            // parse result returns null.
            return list?.Where(dbObject => (uint)(int)dbObject.Type > (uint)EmbeddedBinaryReader.ReadInt32(3112)).ToList();
        }

        private static void CollectLeaves(IEnumerable<DBObjectWithHint> source, ref List<DBObjectWithHint> leaves)
        {
            foreach (var item in source)
            {
                if (item.IsLeaf)
                {
                    leaves.Add(item);
                    continue;
                }

                // A non-leaf is expanded only when its Type matches this value and it has base
                // objects; other non-leaves are dropped, and leaves keep depth-first order.
                if ((int)item.Type == EmbeddedBinaryReader.ReadInt32(1400) && item.BaseObjects != null)
                {
                    CollectLeaves(item.BaseObjects, ref leaves);
                }
            }
        }
    }
}
