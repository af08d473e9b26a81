// Interop declaration: the managed event interface over the engine's _IAudioStreamCOMEvents source interface.
namespace GraphBuilderLib
{
	using System.Runtime.InteropServices;

	/// <summary>
	/// FireStop is raised when the prepared file has played to its end or the stream is stopped.
	/// The Guid (tlbimp gives none) lets Mono's COM interop query the engine for this interface when the
	/// coclass's FireStop event is subscribed.
	/// </summary>
	[Guid("525B1FA7-B8C7-4649-B968-33A81BEA74E0")]
	[ComEventInterface(typeof(_IAudioStreamCOMEvents), typeof(_IAudioStreamCOMEvents_EventProvider))]
	[TypeLibType((short)16)]
	public interface _IAudioStreamCOMEvents_Event
	{
		event _IAudioStreamCOMEvents_FireStopEventHandler FireStop;
	}
}
