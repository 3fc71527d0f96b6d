// Stands in for Add-in Express (AddinExpress.MSO): menus and toolbars for an older host (no
// ribbon). They are components in the module's container; the host shows every ADXMainMenu (its
// controls join the host's menu bar) and ADXCommandBar (a toolbar) there whose SupportedApps
// includes ohaWord, with their controls as they stand (Visible, Enabled, Caption, Image from
// ImageList, Style, BeginGroup, TooltipText), and calls PerformClick on a clicked button.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace AddinExpress.MSO
{
	public delegate void ADXClick_EventHandler(object sender);

	public enum ADXMsoButtonStyle
	{
		msoButtonIcon = 1,
		msoButtonIconAndCaption = 3
	}

	public class ADXCommandBarControls : Collection<ADXCommandBarControl>
	{
	}

	/// <summary>A toolbar.</summary>
	public class ADXCommandBar : Component
	{
		private readonly ADXCommandBarControls m_Controls = new ADXCommandBarControls();

		public ADXCommandBar(IContainer container) { container.Add(this); }

		public string CommandBarName { get; set; }
		public string CommandBarTag { get; set; }
		public ADXCommandBarControls Controls { get { return m_Controls; } }
		public ADXOfficeHostApp SupportedApps { get; set; }
		public bool Temporary { get; set; }
		public int UpdateCounter { get; set; }
	}

	/// <summary>Controls added to the host's main menu bar (CommandBarName).</summary>
	public class ADXMainMenu : ADXCommandBar
	{
		public ADXMainMenu(IContainer container) : base(container) { }

		/// <summary>The host whose menu bar this menu extends.</summary>
		public ADXOfficeHostApp SupportedApp { get; set; }
	}

	public abstract class ADXCommandBarControl : Component
	{
		protected ADXCommandBarControl(IContainer container) { Visible = true; Enabled = true; container.Add(this); }

		public string Caption { get; set; }
		public string ControlTag { get; set; }
		public bool Temporary { get; set; }
		public int UpdateCounter { get; set; }
		public bool Visible { get; set; }
		public bool Enabled { get; set; }
		/// <summary>A separator goes before this control.</summary>
		public bool BeginGroup { get; set; }
	}

	/// <summary>A submenu.</summary>
	public class ADXCommandBarPopup : ADXCommandBarControl
	{
		private readonly ADXCommandBarControls m_Controls = new ADXCommandBarControls();

		public ADXCommandBarPopup(IContainer container) : base(container) { }

		public ADXCommandBarControls Controls { get { return m_Controls; } }
	}

	public class ADXCommandBarButton : ADXCommandBarControl
	{
		public ADXCommandBarButton(IContainer container) : base(container) { Image = -1; }

		public string DescriptionText { get; set; }
		public string TooltipText { get; set; }
		public int HelpContextID { get; set; }
		public string HelpFile { get; set; }
		/// <summary>Index of the button's picture in ImageList; -1 for none.</summary>
		public int Image { get; set; }
		public ImageList ImageList { get; set; }
		public Color ImageTransparentColor { get; set; }
		public ADXMsoButtonStyle Style { get; set; }

		public event ADXClick_EventHandler Click;

		/// <summary>
		/// Raises Click (the host calls this when the user clicks the button); an exception from a
		/// handler goes to the module's error handling.
		/// </summary>
		public void PerformClick()
		{
			if (!Enabled || Click == null)
				return;
			try
			{
				Click(this);
			}
			catch (Exception ex)
			{
				ADXAddinModule.CurrentInstance.HandleError("Click", ex);
			}
		}
	}
}
