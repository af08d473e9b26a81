using System.Drawing;
	using stdole;
	using System.Windows.Forms;

namespace PPPlayback
{
class PictureConverter : System.Windows.Forms.AxHost
	{

		private PictureConverter() : 

	base (string.Empty)
		{
		}

public static stdole.IPictureDisp ImageToPictureDisp(Image image)
		{
			return (stdole.IPictureDisp) GetIPictureDispFromPicture(image);
		}

public static stdole.IPictureDisp IconToPictureDisp(Icon icon)
		{
return ImageToPictureDisp(icon.ToBitmap());
}

public static Image PictureDispToImage(stdole.IPictureDisp picture)
		{
			return (Image) GetPictureFromIPicture(picture);
		}
	}
}
