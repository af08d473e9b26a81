/*
 * Holds a sound entry's file, mouse and delay numbers and a position, defaulting to an empty file,
 * zeros and position 1.
 */
using System;

namespace PPAudio
{
    class CustomAnimationSound
    {
        public int m_nMouse;
        public int m_nDelay;
        public String m_strFile;

        public int m_nPos;

        public CustomAnimationSound()
        {
            m_nMouse = 0;
            m_nDelay = 0;
            m_strFile = "";
            m_nPos = 1;
        }
    }// class CustomAnimationSound
}
