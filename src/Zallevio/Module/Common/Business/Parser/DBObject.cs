using System;
using System.Collections.Generic;
using Zallevio.Common.Business;
using PlanAnalysis;

namespace Zallevio.Module.Common.Business.Parser
{
  [Serializable]
  public class DBObject : DBObjectBase
  {
    protected List<DBObject> FBaseObjects = [];

    public DBObject() { }

    public DBObject(string aOwner, string aName, DBObjectType aType) : base(aOwner, aName, aType) { }

    public DBObject(int aId, string aOwner, string aName, string aAlias, DBObjectType aType, bool aIsInmemory, List<Partition> aPartitions)
      : base(aOwner, aName, aType)
    {
      Id = aId;
      Alias = aAlias;
      IsInmemory = aIsInmemory;
      Partitions = [];
      if (!CollectionChecks.IsNullOrEmpty(aPartitions))
        Partitions.AddRange(aPartitions);
      Parent = null;
    }

    public int Id { get; set; }

    public IReadOnlyCollection<DBObject> BaseObjects => FBaseObjects;

    public DBObject Parent { get; private set; }

    public string GetFullName() => string.Format(ResourceStrings.DecodeString(5460), Owner, Name);

    public void ClearBaseObjects() => FBaseObjects.Clear();

    public virtual void AddToBaseObjects<T>(List<T> aDBObjects) where T : DBObject
    {
      foreach (var aDBObject in aDBObjects)
        aDBObject.Parent = this;
      FBaseObjects.AddRange(aDBObjects);
    }

    public virtual void AddToBaseObjects<T>(T aDBObject) where T : DBObject
    {
      aDBObject.Parent = this;
      FBaseObjects.Add(aDBObject);
    }

    public override int GetHashCode() => EmbeddedBinaryReader.ReadInt32(2444);

    public override bool Equals(object obj)
    {
      if (obj == null) return EmbeddedBinaryReader.ReadInt32(2448) != 0;
      var dbObject = obj as DBObject;
      if (dbObject == null) return false;
      return Alias == dbObject.Alias && Name == dbObject.Name && Owner == dbObject.Owner && ((Parent != null && dbObject.Parent != null && Parent.Equals(dbObject.Parent)) || (Parent == null && dbObject.Parent == null));
    }
  }
}
