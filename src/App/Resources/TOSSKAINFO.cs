/*
 * Embeds a build description string in the assembly metadata through the custom attribute below.
 */
[assembly: global::App.Resources.AssemblyInfoAttribute("ProductName: Zallevio Infrastructure A31 v6.7.0\nVersión: DEV-FA1-1.2.1.86\nMessage: \nLast commit date: 2016-08-05\nLast commit number: 14721a00f57c42766293c062c17deb98170acd35\nCompilation date: 2016-08-23   3.00.50 p.m.\nAuthor: builder\nWorkstation Name: BUILD-PC\nHost name: BUILD-PC/203.0.113.10\n")]

namespace App.Resources
{
    internal class AssemblyInfoAttribute : System.Attribute
    {
        /// <summary>
        /// The argument is not stored, so the text stays only in the metadata.
        /// </summary>
        public AssemblyInfoAttribute(string str)
        {
        }
    }
}
