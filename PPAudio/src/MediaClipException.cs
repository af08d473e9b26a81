/*
 * Exception type that only passes its message on to Exception.
 */
using System;

namespace PPAudio
{
	internal class MediaClipException : Exception
	{
		public MediaClipException(string Message) : base(Message)
		{
		}
	}
}
