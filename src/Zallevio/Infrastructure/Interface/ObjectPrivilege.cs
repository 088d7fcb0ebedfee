namespace Zallevio.Infrastructure.Interface
{
    /// <summary>
    /// A privilege on a database object (e.g. SELECT on SYS.V_$SQL).
    /// </summary>
    public class ObjectPrivilege
    {
        public ObjectPrivilege(string aOwner, string aName, string aPrivilege)
        {
            Owner = aOwner;
            Name = aName;
            Privilege = aPrivilege;
        }

        public string Owner { get; private set; }

        public string Name { get; private set; }

        public string Privilege { get; private set; }
    }
}
