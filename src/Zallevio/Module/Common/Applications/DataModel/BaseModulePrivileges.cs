using System;
using System.Collections.Generic;
using System.Linq;
using Zallevio.Infrastructure.Interface;

namespace Zallevio.Module.Common.Applications.DataModel
{
    /// <summary>
    /// The privileges a module needs, function by function, and the check of a user's privileges against them
    /// (the privilege check on connect asks every exported IModulePrivilegesService).
    /// </summary>
    public abstract class BaseModulePrivileges : IModulePrivilegesService
    {
        protected BaseModulePrivileges()
        {
        }

        /// <summary>The functions of the module with the system and object privileges each needs.</summary>
        protected abstract List<FunctionPrivileges> RequiredPrivileges();

        public List<string> RequiredSystemPrivileges
        {
            get { return RequiredPrivileges().SelectMany(f => f.SystemPrivileges).Distinct(StringComparer.OrdinalIgnoreCase).ToList(); }
        }

        public List<ObjectPrivilege> RequiredObjectPrivileges
        {
            get
            {
                return RequiredPrivileges().SelectMany(f => f.ObjectPrivileges)
                    .GroupBy(o => (o.Owner + "." + o.Name + " " + o.Privilege).ToUpperInvariant()).Select(g => g.First()).ToList();
            }
        }

        public void CheckPrivileges(string aUserName, List<ObjectPrivilege> aSelectObjectPrivileges, List<string> aSystemPrivileges,
            out List<FunctionPrivileges> aMissingPrivileges, out List<string> aGrantScript)
        {
            aMissingPrivileges = new List<FunctionPrivileges>();
            aGrantScript = new List<string>();
            var held = aSelectObjectPrivileges ?? new List<ObjectPrivilege>();
            var system = aSystemPrivileges ?? new List<string>();

            foreach (var function in RequiredPrivileges())
            {
                var missingSystem = function.SystemPrivileges.Where(p => !system.Contains(p, StringComparer.OrdinalIgnoreCase)).ToList();
                var missingObjects = function.ObjectPrivileges.Where(o => !held.Any(h => IsSame(h, o))).ToList();
                if (missingSystem.Count == 0 && missingObjects.Count == 0)
                {
                    continue;
                }

                aMissingPrivileges.Add(new FunctionPrivileges(function.Module, function.FunctionName, missingSystem, missingObjects));
                var scripts = missingSystem.Select(p => string.Format("GRANT {0} TO {1}", p, aUserName))
                    .Concat(missingObjects.Select(o => string.Format("GRANT {0} ON {1}.{2} TO {3}", o.Privilege, o.Owner, o.Name, aUserName)));
                foreach (var script in scripts)
                {
                    if (!aGrantScript.Contains(script))
                    {
                        aGrantScript.Add(script);
                    }
                }
            }
        }

        private static bool IsSame(ObjectPrivilege held, ObjectPrivilege required)
        {
            return string.Equals(held.Owner, required.Owner, StringComparison.OrdinalIgnoreCase)
                && string.Equals(held.Name, required.Name, StringComparison.OrdinalIgnoreCase)
                && string.Equals(held.Privilege, required.Privilege, StringComparison.OrdinalIgnoreCase);
        }
    }
}
