/*
 * Converts between System.Drawing images and COM IPictureDisp objects by subclassing AxHost only
 * to reach its protected static conversion helpers; the private constructor keeps the class from
 * being instantiated elsewhere.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using stdole;

namespace PPPlayback
{
    /// <summary>
    /// Convert Image to IPictureDispand back
    /// </summary>
	internal class PictureConverter : AxHost
	{
		private PictureConverter() : base(string.Empty)
		{
		}

		public static IPictureDisp ImageToPictureDisp(Image image)
		{
            return (IPictureDisp)GetIPictureDispFromPicture(image);
		}

		public static IPictureDisp IconToPictureDisp(Icon icon)
		{            
			return ImageToPictureDisp(icon.ToBitmap());
		}

		public static Image PictureDispToImage(IPictureDisp picture)
		{			
			return GetPictureFromIPicture(picture);
		}
	}

}
