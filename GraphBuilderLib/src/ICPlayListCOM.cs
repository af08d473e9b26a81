// Interop declaration of the native playlist engine's interface (no member of it is called).
namespace GraphBuilderLib
{
	using System.Runtime.InteropServices;

	[ComImport]
	[Guid("6C3DE726-3B16-46B9-B27D-CD0519F5C4EE")]
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	[TypeLibType((short)0x10c0)]
	public interface ICPlayListCOM
	{
	}
}
