namespace PPAudio
{
    /// <summary>
    /// Global access to the add-in instance. ThisAddIn's constructor stores itself here, and the
    /// forms and helper classes reach the application, settings, edition control and error log
    /// through it.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    sealed class Globals
    {
        private static ThisAddIn _ThisAddIn;

        /// <summary>
        /// The add-in instance created last; a new instance replaces the previous one.
        /// </summary>
        internal static ThisAddIn ThisAddIn
        {
            get
            {
                return _ThisAddIn;
            }
            set
            {
                _ThisAddIn = value;
            }
        }
    }
}
