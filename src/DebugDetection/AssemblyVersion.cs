using System;

[assembly: CLSCompliant(false)]

// BEWARE, MANUALLY MAINTAINING THIS FILE IS ERROR PRONE.

// It is auto-generated from this template.
//     .\Source\Presentation\Meta\AssemblyVersion.cs.tt

// Version is a composition of following code
// values
// 1          from MajorVersion1
// .1         from MinorVersion1
// .1         from PatchVersion
// .0418   	  from PatchBuildVersion

[assembly: DebugDetection.AssemblyInfo("1")]
[assembly: DebugDetection.AssemblyInfo(".1")]
[assembly: DebugDetection.AssemblyInfo(".1")]
[assembly: DebugDetection.AssemblyInfo(".0418")]

namespace DebugDetection
{
    class AssemblyInfoAttribute : Attribute
    {
        /// <summary>
        /// The string is discarded and nothing is stored, so the version parts exist only as
        /// attribute arguments in the assembly metadata.
        /// </summary>
        public AssemblyInfoAttribute(String str)
        {
        }
    }

}
