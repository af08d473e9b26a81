/*
 * Implements _IAudioStreamCOMEvents and forwards each FireStop callback to one managed delegate.
 * While that delegate is null, the callback does nothing.
 */
namespace GraphBuilderLib
{
	using System.Runtime.InteropServices;

	[ClassInterface(ClassInterfaceType.None)]
	[TypeLibType(TypeLibTypeFlags.FHidden)]
	public sealed class _IAudioStreamCOMEvents_SinkHelper : _IAudioStreamCOMEvents
	{
		public _IAudioStreamCOMEvents_FireStopEventHandler m_FireStopDelegate;

		public int m_dwCookie;

		public void FireStop()
		{
			if (m_FireStopDelegate != null)
				m_FireStopDelegate();
		}

		internal _IAudioStreamCOMEvents_SinkHelper()
		{
			m_dwCookie = 0;
			m_FireStopDelegate = null;
		}
	}
}
