using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

// Both PPAudio builds (PPAudio2000.dll, PPAudio2003.dll) compile this file.
[assembly: AssemblyTitle("LORNENOR Music & SoundFX Studio")]
[assembly: AssemblyDescription("PowerPoint add-in: music and sound effects for presentations")]
[assembly: AssemblyCompany("LORNENOR")]
[assembly: AssemblyProduct("LORNENOR Music & SoundFX Studio")]
[assembly: AssemblyCopyright("© 2010 LORNENOR")]

// ThisAddIn is created by the host through COM (ProgId on the class).
[assembly: ComVisible(true)]

// PPTAudioEditionControl.GetFileVersionCode reads "<major>.<minor>" of the file version; it is
// stored as strRegKey\Version and enters the activation codes.
[assembly: AssemblyVersion("2.0.0.0")]
[assembly: AssemblyFileVersion("2.0.0.0")]

[assembly: InternalsVisibleTo("Tests")]
