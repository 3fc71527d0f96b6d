// Stands in for Add-in Express (AddinExpress.MSO): custom task panes. A pane has one instance per
// host window, each with its own control, created from the loaded type whose [ProgId] (or full
// name) is ControlProgID. Custom task panes exist from host version 12 on.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace AddinExpress.MSO
{
	public class ADXTaskPane : Component
	{
		private readonly Dictionary<object, ADXTaskPaneInstance> m_Instances = new Dictionary<object, ADXTaskPaneInstance>();
		private bool m_Visible;

		public ADXTaskPane(IContainer container) { container.Add(this); }

		internal ADXAddinModule Module { get; set; }

		public string ControlProgID { get; set; }
		public string Title { get; set; }
		public int Width { get; set; }
		public ADXOfficeHostApp SupportedApps { get; set; }

		/// <summary>True once its module is connected to a host that has custom task panes and is supported.</summary>
		public bool IsConnected
		{
			get
			{
				return Module != null && Module.IsConnected && Module.HostMajorVersion >= 12
					&& (SupportedApps & ADXOfficeHostApp.ohaWord) != 0;
			}
		}

		/// <summary>
		/// Setting true on a connected pane raises OnTaskPaneBeforeShow and, unless cancelled, shows
		/// the instance of the host's active window; setting false on a connected pane hides that
		/// instance. Before it is connected a pane only records the value.
		/// </summary>
		public bool Visible
		{
			get { return m_Visible; }
			set
			{
				if (IsConnected && value)
				{
					ADXTaskPaneShowEventArgs e = new ADXTaskPaneShowEventArgs();
					Module.RaiseTaskPaneBeforeShow(this, e);
					object window = e.Cancel ? null : Module.ActiveHostWindow;
					if (window == null)
						return;
					this[window].Show();
				}
				else if (IsConnected && Module.ActiveHostWindow != null)
					this[Module.ActiveHostWindow].Hide();
				m_Visible = value;
			}
		}

		/// <summary>The instance for the host window (created with its control when first asked for).</summary>
		public ADXTaskPaneInstance this[object hostWindow]
		{
			get
			{
				ADXTaskPaneInstance instance;
				if (!m_Instances.TryGetValue(hostWindow, out instance))
				{
					instance = new ADXTaskPaneInstance(this, hostWindow);
					m_Instances.Add(hostWindow, instance);
				}
				return instance;
			}
		}

		internal Control CreateControl()
		{
			Type type = ADXAddinModule.FindLoadedType(ControlProgID);
			Control control = Activator.CreateInstance(type) as Control;
			if (control == null)
				throw new InvalidOperationException("'" + ControlProgID + "' is not a control.");
			return control;
		}
	}

	/// <summary>A task pane in one host window.</summary>
	public class ADXTaskPaneInstance
	{
		private readonly ADXTaskPane m_Pane;
		private readonly object m_Window;
		private Control m_Control;

		internal ADXTaskPaneInstance(ADXTaskPane pane, object window)
		{
			m_Pane = pane;
			m_Window = window;
		}

		public Control Control
		{
			get
			{
				if (m_Control == null || m_Control.IsDisposed)
					m_Control = m_Pane.CreateControl();
				return m_Control;
			}
		}

		internal void Hide()
		{
			IADXHostUI ui = ADXAddinModule.HostUI;
			if (ui != null && m_Control != null)
				ui.HideTaskPane(m_Control);
		}

		internal void Show()
		{
			Control control = Control;
			IADXHostUI ui = ADXAddinModule.HostUI;
			if (ui != null)
				ui.ShowTaskPane(m_Window, control, m_Pane.Title, m_Pane.Width);
		}
	}
}
