// Stands in for Add-in Express (AddinExpress.WD): Word 2003 task panes, forms shown beside the
// document of a Word window, one instance per window and item. An item's form is created from the
// loaded type whose full name is TaskPaneClassName, unless a manager's
// ADXBeforeTaskPaneInstanceCreate handler cancels it. With a HostUI (see ADXAddinModule.cs) the
// form becomes a non-top-level control the host places beside the document; without one it is
// only created.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Forms;
using AddinExpress.MSO;

namespace AddinExpress.WD
{
	[Flags]
	public enum ADXWordAllowedDropPositions
	{
		adxWdLeftDock = 1,
		adxWdRightDock = 2
	}

	public enum ADXWordTaskPanePosition
	{
		adxRightPosition = 1
	}

	public delegate void ADXBeforeTaskPaneInstanceCreateEventHandler(object sender, ADXBeforeTaskPaneInstanceCreateEventArgs e);

	public class ADXBeforeTaskPaneInstanceCreateEventArgs : EventArgs
	{
		public bool Cancel { get; set; }
	}

	/// <summary>The base of a Word 2003 task pane form.</summary>
	public class ADXWordTaskPane : Form
	{
		public ADXWordTaskPane()
		{
			ShowInTaskbar = false;
		}

		/// <summary>Activates the pane: the form when it is top-level, else the pane's first control.</summary>
		public new void Activate()
		{
			if (TopLevel)
				base.Activate();
			else
				SelectNextControl(null, true, true, true, true);
		}
	}

	public class ADXWordTaskPanesCollection : Collection<ADXWordTaskPanesCollectionItem>
	{
		private readonly ADXWordTaskPanesManager m_Manager;
		internal ADXWordTaskPanesCollection(ADXWordTaskPanesManager manager) { m_Manager = manager; }
		protected override void InsertItem(int index, ADXWordTaskPanesCollectionItem item)
		{
			item.Manager = m_Manager;
			base.InsertItem(index, item);
		}
	}

	public class ADXWordTaskPanesManager
	{
		private readonly ADXWordTaskPanesCollection m_Items;

		public ADXWordTaskPanesManager() { m_Items = new ADXWordTaskPanesCollection(this); }

		public ADXWordTaskPanesCollection Items { get { return m_Items; } }

		internal ADXAddinModule Owner { get; private set; }

		public void SetOwner(ADXAddinModule owner) { Owner = owner; }

		public event ADXBeforeTaskPaneInstanceCreateEventHandler ADXBeforeTaskPaneInstanceCreate;

		internal bool MayCreate(ADXWordTaskPanesCollectionItem item)
		{
			ADXBeforeTaskPaneInstanceCreateEventArgs e = new ADXBeforeTaskPaneInstanceCreateEventArgs();
			if (ADXBeforeTaskPaneInstanceCreate != null)
				ADXBeforeTaskPaneInstanceCreate(item, e);
			return !e.Cancel;
		}
	}

	public class ADXWordTaskPanesCollectionItem
	{
		private readonly Dictionary<object, ADXWordTaskPane> m_Instances = new Dictionary<object, ADXWordTaskPane>();

		internal ADXWordTaskPanesManager Manager { get; set; }

		public ADXWordAllowedDropPositions AllowedDropPositions { get; set; }
		public ADXWordTaskPanePosition Position { get; set; }
		public bool AlwaysShowHeader { get; set; }
		public bool CloseButton { get; set; }
		public bool IsDragDropAllowed { get; set; }
		public string TaskPaneClassName { get; set; }
		public bool UseOfficeThemeForBackground { get; set; }

		/// <summary>The instance of the host's active window; null when it has none.</summary>
		public ADXWordTaskPane CurrentTaskPaneInstance
		{
			get
			{
				ADXWordTaskPane pane;
				object window = Manager.Owner.ActiveHostWindow;
				if (window == null || !m_Instances.TryGetValue(window, out pane) || pane.IsDisposed)
					return null;
				return pane;
			}
		}

		/// <summary>
		/// Shows the pane in the host's active window, creating its instance first unless a
		/// ADXBeforeTaskPaneInstanceCreate handler cancels that.
		/// </summary>
		public void ShowTaskPane()
		{
			object window = Manager.Owner.ActiveHostWindow;
			ADXWordTaskPane pane;
			if (window == null)
				throw new InvalidOperationException("There is no active window.");
			if (!m_Instances.TryGetValue(window, out pane) || pane.IsDisposed)
			{
				m_Instances.Remove(window);
				if (!Manager.MayCreate(this))
					return;
				pane = Activator.CreateInstance(ADXAddinModule.FindLoadedType(TaskPaneClassName)) as ADXWordTaskPane;
				if (pane == null)
					throw new InvalidOperationException("'" + TaskPaneClassName + "' is not a Word task pane.");
				m_Instances.Add(window, pane);
			}
			IADXHostUI ui = ADXAddinModule.HostUI;
			if (ui == null)
				return;
			if (pane.TopLevel)
			{
				pane.TopLevel = false;
				pane.FormBorderStyle = FormBorderStyle.None;
			}
			ui.ShowTaskPane(window, pane, pane.Text, pane.Width);
			pane.Show();
		}
	}
}
