using System;
using System.Drawing;
using stdole;

namespace SWIFT.Util
{
    /// <summary>
    /// An OLE picture over the bitmap it is given, for the ribbon's loadImage and getImage
    /// callbacks. Width and Height are in HIMETRIC (0.01 mm), as OLE pictures report them.
    /// </summary>
    internal class PictureDispImpl : IPictureDisp
    {
        private const short PICTYPE_BITMAP = 1;

        private Bitmap m_Bitmap;
        private IntPtr m_Handle = IntPtr.Zero;

        public PictureDispImpl(Bitmap bitmap)
        {
            m_Bitmap = bitmap;
        }

        /// <summary>
        /// The picture's bitmap, for a host that draws it itself.
        /// </summary>
        public Bitmap Bitmap { get { return m_Bitmap; } }

        /// <summary>
        /// The bitmap handle, made on first use and kept for the picture's life.
        /// </summary>
        public int Handle
        {
            get
            {
                if (m_Handle == IntPtr.Zero)
                    m_Handle = m_Bitmap.GetHbitmap();
                return unchecked((int)m_Handle.ToInt64());
            }
        }

        public int hPal { get { return 0; } set { } }

        public short Type { get { return PICTYPE_BITMAP; } }

        public int Width { get { return (int)Math.Round(m_Bitmap.Width * 2540.0 / m_Bitmap.HorizontalResolution); } }

        public int Height { get { return (int)Math.Round(m_Bitmap.Height * 2540.0 / m_Bitmap.VerticalResolution); } }

        /// <summary>
        /// Draws the whole bitmap into the given rectangle of the device context.
        /// </summary>
        public void Render(int hdc, int x, int y, int cx, int cy, int xSrc, int ySrc, int cxSrc, int cySrc, IntPtr prcWBounds)
        {
            using (Graphics g = Graphics.FromHdc(new IntPtr(hdc)))
            {
                g.DrawImage(m_Bitmap, new Rectangle(x, y, cx, cy));
            }
        }
    }
}
