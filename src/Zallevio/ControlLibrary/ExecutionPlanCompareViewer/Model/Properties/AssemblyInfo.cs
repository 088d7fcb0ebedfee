using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

// 어셈블리와 관련된 일반 정보는 다음과 같은 특성 집합에 의해 제어됩니다. 
// 어셈블리와 관련된 정보를 수정하려면 
// 이 특성 값을 변경하십시오.
[assembly: AssemblyTitle("Zallevio.ControlLibrary.ExecutionPlanCompareViewer.Model")]
[assembly: AssemblyDescription("")]
[assembly: AssemblyConfiguration("")]
[assembly: AssemblyCompany("")]
[assembly: AssemblyProduct("Zallevio.ControlLibrary.ExecutionPlanCompareViewer.Model")]
[assembly: AssemblyCopyright("Copyright ©  2015")]
[assembly: AssemblyTrademark("")]
[assembly: AssemblyCulture("")]

// ComVisible을 false로 설정하면 이 어셈블리의 형식이 COM 구성 요소에 표시되지 않습니다. 
// COM에서 이 어셈블리의 형식에 액세스하려면 
// ComVisible 특성을 true로 설정하십시오.
[assembly: ComVisible(false)]

// 이 프로젝트가 COM에 노출되는 경우 다음 GUID는 typelib의 ID를 나타냅니다.
[assembly: Guid("c11fa031-bbeb-41c5-846d-9a24846af928")]

// 어셈블리의 버전 정보는 다음 네 가지 값으로 구성됩니다.
//
//      Major Version
//      Minor Version 
//      Build Number
//      Revision
//
[assembly: AssemblyVersion("1.0.0.260")]
[assembly: AssemblyFileVersion("1.0.0.0")]
