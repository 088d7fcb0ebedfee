/*
 * Declares an internal attribute that accepts one string but stores nothing.
 */
namespace App.Content
{
    internal class AssemblyInfoAttribute : System.Attribute
    {
        public AssemblyInfoAttribute(string str) { }
    }
}
