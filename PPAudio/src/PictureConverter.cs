/*
 * Converts between .NET images or icons and COM IPictureDisp by deriving from AxHost, which gives
 * access to its protected static conversion helpers.
 */
using System.Drawing;
using System.Windows.Forms;
using stdole;

namespace PPAudio
{
	internal class PictureConverter : AxHost
	{
		/// <summary>
		/// Only the static methods are used; the empty CLSID just satisfies AxHost's constructor.
		/// </summary>
		private PictureConverter() : base(string.Empty)
		{
		}

		public static IPictureDisp ImageToPictureDisp(Image image)
		{
			return (IPictureDisp)AxHost.GetIPictureDispFromPicture(image);
		}

		public static IPictureDisp IconToPictureDisp(Icon icon)
		{
			return PictureConverter.ImageToPictureDisp(icon.ToBitmap());
		}

		public static Image PictureDispToImage(IPictureDisp picture)
		{
			return AxHost.GetPictureFromIPicture(picture);
		}
	}
}
