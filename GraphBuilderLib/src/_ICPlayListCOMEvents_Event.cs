// Interop declaration: the managed event interface over the playlist engine's _ICPlayListCOMEvents source interface
// (no event of it is subscribed).
namespace GraphBuilderLib
{
	using System.Runtime.InteropServices;

	[ComVisible(false)]
	[TypeLibType((short)16)]
	public interface _ICPlayListCOMEvents_Event
	{
	}
}
