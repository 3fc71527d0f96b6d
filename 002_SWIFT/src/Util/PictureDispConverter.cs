/*
 * Wraps a Bitmap in PictureDispImpl so it can be handed out as IPictureDisp.
 */
using stdole;
using System.Drawing;

namespace SWIFT.Util
{    
    internal class PictureDispConverter
    {
        public static IPictureDisp BitmapToPictureDisp(Bitmap bitmap)
        {
            return new PictureDispImpl(bitmap);
        }
    }

}
