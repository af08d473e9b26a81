// Interop declaration: the coclass interface of the native audio engine (what `new AudioStreamCOM()` creates).
namespace GraphBuilderLib
{
	using System.Runtime.InteropServices;

	[ComImport]
	[Guid("1AC2BF89-48B4-4F39-94D4-CCECAB6D8674")]
	[CoClass(typeof(AudioStreamCOMClass))]
	public interface AudioStreamCOM : IAudioStreamCOM, _IAudioStreamCOMEvents_Event
	{
	}
}
