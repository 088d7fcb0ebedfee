/*
 * Defines an attribute that classes can carry with one text argument.
 */
using System;

namespace App.Runtime
{
    internal class AssemblyInfoAttribute : Attribute
    {
        public AssemblyInfoAttribute(string str)
        {
        }
    }
}
