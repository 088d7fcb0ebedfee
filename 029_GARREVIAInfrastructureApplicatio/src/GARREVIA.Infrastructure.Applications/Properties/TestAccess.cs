using System.Runtime.CompilerServices;

// the tests create the program's internal classes (view models, services) directly
[assembly: InternalsVisibleTo("Zallevio.Tests")]
