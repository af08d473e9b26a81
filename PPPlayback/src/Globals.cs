/*
 * Process-wide static state for the add-in: the single ThisAddIn instance, plus two flags written
 * by ThisAddIn's toolbar combo-box handlers when the user changes the loop and pack-with-player
 * choices.
 */
using System;

namespace PPPlayback
{
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    sealed class Globals
    {
        private static ThisAddIn _ThisAddIn;
        internal static ThisAddIn ThisAddIn
        {
            get
            {
                return _ThisAddIn;
            }
            set
            {
                // The first assignment is accepted even if it is null. Once a non-null instance is
                // stored, any later set throws NotSupportedException.
                if (_ThisAddIn == null)
                {
                    _ThisAddIn = value;
                    return;
                }
                throw new NotSupportedException();
            }
        }
        private static bool m_bLoopPresentation;
        internal static bool LoopPresentation {
            get
            {
                return m_bLoopPresentation;
            }
            set
            {
                m_bLoopPresentation = value;
            }
        }
        private static bool m_bPackWithPlayer = false;
        internal static bool PackWithPlayer{
            get { return m_bPackWithPlayer; }
            set { m_bPackWithPlayer = value; }
        }
    }
}
