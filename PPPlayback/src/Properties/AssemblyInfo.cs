using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[assembly: AssemblyTitle("LORNENOR Play & Share")]
[assembly: AssemblyCompany("LORNENOR")]
[assembly: AssemblyProduct("LORNENOR Play & Share")]

// ThisAddIn is created by the host through COM (ProgId on the class).
[assembly: ComVisible(true)]

[assembly: AssemblyVersion("1.0.0.0")]
[assembly: AssemblyFileVersion("1.0.0.0")]

[assembly: InternalsVisibleTo("Tests")]
