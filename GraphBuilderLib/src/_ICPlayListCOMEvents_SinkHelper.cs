/*
 * Implements _ICPlayListCOMEvents and forwards FireStop and FireNext each to its own delegate,
 * dropping any callback whose delegate is null. For example, FireNext(3) calls the set delegate
 * with 3.
 */
namespace GraphBuilderLib
{
	using System.Runtime.InteropServices;

	[ClassInterface(ClassInterfaceType.None)]
	[TypeLibType(TypeLibTypeFlags.FHidden)]
	public sealed class _ICPlayListCOMEvents_SinkHelper : _ICPlayListCOMEvents
	{
		public _ICPlayListCOMEvents_FireStopEventHandler m_FireStopDelegate;

		public _ICPlayListCOMEvents_FireNextEventHandler m_FireNextDelegate;

		public int m_dwCookie;

		public void FireStop()
		{
			if (m_FireStopDelegate != null)
				m_FireStopDelegate();
		}

		public void FireNext(int nID)
		{
			if (m_FireNextDelegate != null)
				m_FireNextDelegate(nID);
		}

		internal _ICPlayListCOMEvents_SinkHelper()
		{
			m_dwCookie = 0;
			m_FireStopDelegate = null;
			m_FireNextDelegate = null;
		}
	}
}
