// Interop declaration: the coclass interface of the native playlist engine.
namespace GraphBuilderLib
{
	using System.Runtime.InteropServices;

	[ComImport]
	[Guid("6C3DE726-3B16-46B9-B27D-CD0519F5C4EE")]
	[CoClass(typeof(CPlayListCOMClass))]
	public interface CPlayListCOM : ICPlayListCOM, _ICPlayListCOMEvents_Event
	{
	}
}
