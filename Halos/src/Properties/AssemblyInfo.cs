using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

// The project sets GenerateAssemblyInfo to false, so the attributes are written here.
// Application.ProductName and Application.ProductVersion (window title, About box, message box
// captions) are read from AssemblyProduct and the version attributes.
[assembly: AssemblyTitle("Halos")]
[assembly: AssemblyDescription("Measures zones of inhibition around antibiotic discs")]
[assembly: AssemblyConfiguration("")]
[assembly: AssemblyProduct("Halos")]
[assembly: ComVisible(false)]
[assembly: AssemblyVersion("1.0.0.0")]
[assembly: AssemblyFileVersion("1.0.0.0")]

// The csproj's InternalsVisibleTo item is only emitted when assembly info is generated.
[assembly: InternalsVisibleTo("Halos.Tests")]
