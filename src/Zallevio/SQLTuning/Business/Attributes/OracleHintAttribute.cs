/*
 * Tags one property with a hint name and a group name, both fixed by the constructor;
 * AllowMultiple false permits at most one such tag per property.
 */
using System;

namespace Zallevio.SQLTuning.Business.Attributes
{
  /// <summary>
  /// Represent Ora Hint(type particle group)
  /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public class OracleHintAttribute : Attribute
    {
       public OracleHintAttribute(string aHintName, string aGroupName)
        {
            HintName = aHintName;
            GroupName = aGroupName;
        }
       public string HintName { get;}
       public string GroupName{ get;} 
    }
}
