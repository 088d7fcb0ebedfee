/*
 * Static helpers over a plan's tree of database objects. Recursive walks up the Parent chain build
 * dotted names and Id paths, and a recursive walk down BaseObjects collects leaf objects.
 * BuildObjectScript turns one object into a hint string through HintFormatter, choosing partitions
 * by their in-memory flag for WithItem objects. The list and pair methods either loop over
 * BuildObjectScript or call it twice with opposite flags. No state is kept between calls.
 */
using System.Collections.Generic;
using System.Linq;
using Zallevio.Common.Business;
using Zallevio.Module.Common.Business.DataModel;
using Zallevio.Module.Common.Business.Parser;

namespace PlanAnalysis
{
    public static class DbObjectExtensions
    {
        /// <summary>
        /// Get full path of Object by using its Parent.
        /// It use recursive function to get full Path of Parent.
        /// </summary>
        public static string BuildQualifiedName(this DBObject @object)
        {
            // A non-empty Alias wins over Name, so Name "EMP" with Alias "E" yields "E".
            var name = string.IsNullOrEmpty(@object.Alias) ? @object.Name : @object.Alias;
            if (@object.Parent != null)
            {
                // The parent's name is built first and put on the left, so the root comes
                // leftmost: a root "Q1" with a child aliased "E" gives "Q1.E". Recursion depth
                // equals the length of the Parent chain.
                name = string.Format("{0}.{1}", @object.Parent.BuildQualifiedName(), name);
            }

            return name;
        }

        /// <summary>
        /// Get full identifier of an object.
        /// </summary>
        public static string GetOwnerQualifiedName(this DBObject @object)
        {
            // Only Owner and Name are used, ignoring Alias and Parent; Owner "HR" and Name "EMP"
            // give "HR.EMP".
            return string.Format("{0}.{1}", @object.Owner, @object.Name);
        }

        /// <summary>
        /// Return mapped path of the database object in main plan using its Id.
        /// Each item of path represents database object Id.
        /// </summary>
        public static DBObjectPath GetObjectPath(this DBObject @object)
        {
            var mappedPath = new DBObjectPath();

            // The path starts with this object's own Id.
            mappedPath.Add(@object.Id);

            if (@object.Parent != null)
            {
                // The parent's path is built first and this object's Id is appended after it, so
                // the path reads root to leaf: root Id 1 with child Id 5 gives [1, 5].
                var parentMappedPath = @object.Parent.GetObjectPath();
                parentMappedPath.AddRange(mappedPath);
                return parentMappedPath;
            }

            return mappedPath;
        }

        /// <summary>
        /// Gets full name list from list of DBObjects.
        /// </summary>
        /// <param name="dbObjects"></param>
        public static List<string> BuildScripts(IReadOnlyList<DBObjectBase> dbObjects, bool enableInmemory)
        {
            List<string> fullNameList = new List<string>();
            foreach (var dbObject in dbObjects)
            {
                // Every object is passed with getPartitionWithName set to true, and results keep
                // the input order.
                fullNameList.Add(BuildObjectScript(dbObject, true, enableInmemory));
            }
            return fullNameList;
        }

        /// <summary>
        /// Gets full name list from list of DBObjects.
        /// </summary>
        /// <param name="dbObjects"></param>
        public static List<string> BuildScriptsWithUsing(IReadOnlyList<DBObjectBase> dbObjects, bool enableInmemory)
        {
            List<string> fullNameList = new List<string>();
            foreach (var dbObject in dbObjects)
            {
                // Makes the same call as BuildScripts, with the same flags.
                fullNameList.Add(BuildObjectScript(dbObject, true, enableInmemory));
            }
            return fullNameList;
        }

        /// <summary>
        /// Get formatted string which represents database object type using database object.
        /// </summary>
        /// <param name="dbObject"></param>
        /// <param name="getPartitionWithName"></param>
        public static string BuildObjectScript(DBObjectBase dbObject, bool getPartitionWithName, bool enableInmemory,
            InmemoryOptions inmemoryOptions = null)
        {
            string fullName = string.Empty;

            // Owner and Name only; Alias plays no part in the hint text.
            string fullTableName = string.Format("{0}.{1}", dbObject.Owner, dbObject.Name);

            // Built once from inmemoryOptions and passed to the Table, Partition and Subpartition
            // cases; the WithItem case does not use it.
            string inmemoryClause = HintFormatter.BuildInmemoryHint(inmemoryOptions);

            // A type matching no case, such as SelectItem, leaves fullName empty, so the method
            // returns "".
            switch (dbObject.Type)
            {
                case DBObjectType.Table:
                    {
                        fullName = HintFormatter.FormatObjectHint(getPartitionWithName, DBObjectType.Table, fullTableName, null,
                            inmemoryClause);
                    }
                    break;
                case DBObjectType.WithItem:
                    {
                        // With getPartitionWithName true, the partitions whose in-memory flag
                        // equals enableInmemory are kept and false is passed to
                        // BuildPartitionHint; otherwise the selection is inverted and true is
                        // passed. For partitions A (in-memory) and B (not), (true, true) keeps [A]
                        // and (false, true) keeps [B].
                        if (getPartitionWithName)
                        {
                            List<Partition> partitions;

                            if (enableInmemory)
                            {
                                partitions = dbObject.Partitions.Where(partition => (partition.IMOptions.EnableInmemory)).ToList();
                            }
                            else
                            {
                                partitions = dbObject.Partitions.Where(partition => !(partition.IMOptions.EnableInmemory)).ToList();
                            }

                            fullName = HintFormatter.BuildPartitionHint(fullTableName, partitions, false);
                        }
                        else
                        {
                            List<Partition> partitions;

                            if (enableInmemory)
                            {
                                partitions = dbObject.Partitions.Where(partition => !partition.IMOptions.EnableInmemory).ToList();
                            }
                            else
                            {
                                partitions = dbObject.Partitions.Where(partition => partition.IMOptions.EnableInmemory).ToList();
                            }

                            fullName = HintFormatter.BuildPartitionHint(fullTableName, partitions, true);
                        }

                    }
                    break;
                case DBObjectType.Partition:
                    {
                        // Single throws unless exactly one partition has type Partition.
                        var partition = dbObject.Partitions.Single(v => v.Type == PartitionType.Partition);
                        fullName = HintFormatter.FormatObjectHint(getPartitionWithName, DBObjectType.Partition, fullTableName, partition.Name, inmemoryClause);
                    }
                    break;
                case DBObjectType.Subpartition:
                    {
                        // Single throws unless exactly one partition has type Subpartition.
                        var partition = dbObject.Partitions.Single(v => v.Type == PartitionType.Subpartition);
                        fullName = HintFormatter.FormatObjectHint(getPartitionWithName, DBObjectType.Subpartition, fullTableName, partition.Name, inmemoryClause);
                    }
                    break;
            }

            // Trimming strips any leading or trailing whitespace from the built hint.
            return fullName.Trim();
        }

        /// <summary>
        /// Gets formatted string which represents database object, both partition name and non partition name.
        /// </summary>
        /// <param name="dbObject"></param>
        /// <param name="nameIncludingPartitionName"></param>
        /// <param name="nameNotIncludingPartitionName"></param>
        public static void BuildScriptPairWithOptions(DBObjectBase dbObject, out string nameIncludingPartitionName,
            out string nameNotIncludingPartitionName, InmemoryOptions inmemoryOptions = null)
        {
            // The flags are (false, true) and then (true, false). Traced through the WithItem
            // case, both calls keep only partitions that are not in-memory and differ only in the
            // last argument to BuildPartitionHint.
            nameIncludingPartitionName = BuildObjectScript(dbObject, false, true, inmemoryOptions);
            nameNotIncludingPartitionName = BuildObjectScript(dbObject, true, false, inmemoryOptions);
        }

        /// <summary>
        /// Gets formatted string which represents database object, both partition name and non partition name.
        /// </summary>
        /// <param name="dbObject"></param>
        /// <param name="nameIncludingPartitionName"></param>
        /// <param name="nameNotIncludingPartitionName"></param>
        public static void BuildScriptPair(DBObjectBase dbObject, out string nameIncludingPartitionName,
            out string nameNotIncludingPartitionName)
        {
            // Same flag pairs as BuildScriptPairWithOptions, but with no inmemoryOptions, so both
            // calls pass null to BuildInmemoryHint.
            nameIncludingPartitionName = BuildObjectScript(dbObject, false, true);
            nameNotIncludingPartitionName = BuildObjectScript(dbObject, true, false);
        }

        /// <summary>
        /// Gets all Leaf object from DBObject.
        /// </summary>
        public static List<DBObjectWithIndex> GetIndexedObjects(IndexedObjectGroup mainPlan)
        {
            // Leaves are gathered from the plan's top-level objects downward.
            List<DBObjectWithIndex> allLeaves = FlattenLeaves(mainPlan.DBObjects);
            // Only Table, WithItem and SelectItem leaves are returned; Partition and Subpartition
            // leaves are dropped.
            var noneHintedLeaves = allLeaves.Where(v => v.Type == DBObjectType.Table || v.Type == DBObjectType.WithItem || v.Type == DBObjectType.SelectItem);
            return noneHintedLeaves.ToList();
        }

        ///<summary>
        /// Gets all leaves, descending recursively into base objects.
        ///</summary>
        ///<param name="dbObjects"></param>
        internal static List<T> FlattenLeaves<T>(IEnumerable<T> dbObjects) where T : DBObject
        {
            // Traversal is depth-first, so leaves appear in the order their ancestors are listed.
            var allLeaves = new List<T>();
            foreach (var dbObject in dbObjects)
            {
                // A leaf is kept without looking at its base objects. A non-leaf with base objects
                // is descended into, and a non-leaf with none is dropped.
                if (dbObject.IsLeaf)
                {
                    allLeaves.Add(dbObject);
                }
                else if (dbObject.BaseObjects.Count() != 0)
                {
                    // Cast throws InvalidCastException when a base object is not a T.
                    IEnumerable<T> casted = dbObject.BaseObjects.Cast<T>();
                    allLeaves.AddRange(FlattenLeaves(casted));
                }
            }
            return allLeaves;
        }
    }
}
