/*
 * Declares an attribute whose single constructor takes a string and stores nothing from it.
 */
using System;

using Zallevio.Connection.Oracle;
using System.ComponentModel.Composition;

namespace OracleDataAccess
{
    class AssemblyInfoAttribute : Attribute
    {
        public AssemblyInfoAttribute(string str)
        {
        }
    }
}
