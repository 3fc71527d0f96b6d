// Stand-in for the Office core object model (Microsoft.Office.Core): the command bar types and the
// DocProperties enumeration that the first commit's declarations and SWIFT name but do not declare,
// and a blank picture for GetImageMso. The first commit's _CommandBars, DocumentProperties and
// DocumentProperty interfaces compile into this assembly beside this file. The host has no Office
// command bars (an add-in's menus and toolbars are the Add-in Express stand-in's), so CommandBars
// finds none.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;

namespace Microsoft.Office.Core
{
    /// <summary>The base of Office's dispatch objects (_CommandBars derives from it).</summary>
    public interface _IMsoDispObj
    {
    }

    public enum DocProperties
    {
        offPropertyTypeString = 4,
    }

    /// <summary>
    /// The application's command bars. The stand-in host has none (its add-in menus and toolbars
    /// are the Add-in Express stand-in's), so a bar looked up by name or position throws
    /// ArgumentException, as Office does for a bar it does not have.
    /// </summary>
    public class CommandBars : _CommandBars
    {
        internal CommandBars() { }

        public CommandBar this[object Index]
        {
            get { throw new ArgumentException("Value does not fall within the expected range."); }
        }

        /// <summary>A blank (fully transparent) picture of the size asked, in pixels.</summary>
        public stdole.IPictureDisp GetImageMso(string idMso, int Width, int Height)
        {
            return new PictureDisp(new Bitmap(Width, Height));
        }

        public IEnumerator GetEnumerator() { return new List<CommandBar>().GetEnumerator(); }
    }

    /// <summary>The command-bar types SWIFT names; there are no instances (see CommandBars).</summary>
    public class CommandBar
    {
        private CommandBar() { }

        public CommandBarControls Controls { get; private set; }
    }

    public class CommandBarControls
    {
        private CommandBarControls() { }

        public int Count { get; private set; }
        public CommandBarControl this[object Index] { get { throw new ArgumentException("Value does not fall within the expected range."); } }
    }

    public class CommandBarControl
    {
        internal CommandBarControl() { }

        public string Parameter { get; private set; }
        public void Execute() { }
    }

    public class CommandBarPopup : CommandBarControl
    {
        private CommandBarPopup() { }

        public CommandBarControls Controls { get; private set; }
    }

    /// <summary>
    /// A picture handed out as stdole.IPictureDisp. There is no GDI handle here (Handle is 0); a
    /// host draws <see cref="Image"/> instead. Width and Height are in HIMETRIC units, as OLE
    /// pictures report them.
    /// </summary>
    public class PictureDisp : stdole.IPictureDisp
    {
        public PictureDisp(Image image) { Image = image; }

        public Image Image { get; private set; }
        public int Handle { get { return 0; } }
        public int hPal { get { return 0; } set { } }
        public short Type { get { return 1; } }
        public int Width { get { return (int)Math.Round(Image.Width * 2540.0 / 96.0); } }
        public int Height { get { return (int)Math.Round(Image.Height * 2540.0 / 96.0); } }

        public void Render(int hdc, int x, int y, int cx, int cy, int xSrc, int ySrc, int cxSrc, int cySrc, IntPtr prcWBounds)
        {
            throw new NotSupportedException("There are no device contexts here; draw Image instead.");
        }
    }
}
