using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
// 어셈블리의 일반 정보는 다음 특성 집합을 통해 제어됩니다. 
// 하나의 어셈블리와 관련된 정보를 수정하려면
// 이러한 특성 값을 변경하십시오.
[assembly: AssemblyTitle("Zallevio.Module.Common.Presentation")]
[assembly: AssemblyDescription("")]
[assembly: AssemblyConfiguration("")]
[assembly: AssemblyCompany("")]
[assembly: AssemblyProduct("Zallevio.Module.Common.Presentation")]
[assembly: AssemblyCopyright("Copyright ©  2019")]
[assembly: AssemblyTrademark("")]
[assembly: AssemblyCulture("")]

// ComVisible을 FALSE로 설정하면 이 어셈블리의 형식이 COM 구성 요소에 표시되지 않습니다.
// COM에서 이 어셈블리의 형식을 사용하려면 해당 형식에 대해 
// ComVisible 특성을 TRUE로 설정하십시오.
[assembly: ComVisible(false)]

// 이 프로젝트가 COM에 노출되는 경우 다음 GUID는 typelib의 ID를 나타냅니다.
[assembly: Guid("56bf3fe2-7cfb-4b6c-8f1b-a2fd265b072e")]

// 어셈블리의 버전 정보는 다음 네 가지 값으로 구성됩니다.
//      주 버전
//      부 버전
//      빌드 번호
//      수정 버전
// 모든 값을 지정하거나 아래와 같이 '*'를 사용하여 빌드 번호 및 수정 번호를 
// 기본값으로 할 수 있습니다.
[assembly: AssemblyVersion("1.1.*")]
[assembly: AssemblyFileVersion("1.0.0.0")]
