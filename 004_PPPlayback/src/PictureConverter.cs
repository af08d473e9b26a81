using System.Drawing;
using System.Windows.Forms;


namespace PPPlayback
{
    /// <summary>
    /// This class is a converter class to convert between images
    /// and Office picture dispatch objects.
    /// </summary>
    internal class PictureConverter : AxHost
    {
        /// <summary>
        /// No instance is ever created. Deriving from AxHost only gives access to its protected
        /// static picture helpers, so the empty CLSID is never used.
        /// </summary>
        private PictureConverter()
            : base(string.Empty)
        {
        }

        /// <summary>
        /// This function converts from image to picture dispatch. 
        /// </summary>
        /// <param name="image">Drawing Image</param>
        /// <returns>Picture</returns>
        public static stdole.IPictureDisp ImageToPictureDisp(Image image)
        {
            return (stdole.IPictureDisp)PictureConverter.GetIPictureDispFromPicture(image);
        }

        /// <summary>
        /// This function converts from icon picture dispatch.
        /// </summary>
        /// <param name="icon">System.Drawing.Icon</param>
        /// <returns>Picture</returns>
        public static stdole.IPictureDisp IconToPictureDisp(Icon icon)
        {
            // The icon is converted to a bitmap first because the conversion accepts only an
            // Image.
            return ImageToPictureDisp(icon.ToBitmap());
        }

        /// <summary>
        /// This function converts from picture dispatch to an image.
        /// </summary>
        /// <param name="picture">Picture</param>
        /// <returns>Drawing.System.Image</returns>
        public static Image PictureDispToImage(stdole.IPictureDisp picture)
        {
            return PictureConverter.GetPictureFromIPicture(picture);
        }
    }
}
