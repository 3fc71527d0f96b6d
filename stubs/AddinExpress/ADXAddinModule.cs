// Stands in for Add-in Express (AddinExpress.MSO): the add-in module that an Office host loads.
// Written from its callers in SWIFT; only the members they use, plus what a host calls.
//
// What a host calls (the stand-in Word window, or a test):
//   ADXAddinModule.HostUI = window;              // optional: the host's UI (IADXHostUI below)
//   module.ConnectToHost(application);           // Microsoft.Office.Interop.Word.Application:
//                                                // task panes connect, ADXWordAppEvents hook the
//                                                // application's events, AddinInitialize is raised
//   string xml = module.GetRibbonXml(ribbonId);  // raises OnRibbonBeforeLoad; the handler's Xml
//                                                // ("" when none)
//   object r = module.InvokeRibbonCallback(name, args);
//                                                // calls the module's public method `name` with
//                                                // args (an IRibbonControl, the IRibbonUI for
//                                                // onLoad, an image name for loadImage ...) and
//                                                // returns its value; null when it failed
//   module.GetContainer().Components             // the command bars for an older host: every
//                                                // ADXMainMenu / ADXCommandBar whose SupportedApps
//                                                // includes ohaWord; ADXCommandBarButton.PerformClick()
//   new ADXRibbonControl(id, tag, window)        // an IRibbonControl to pass to callbacks
//   new ADXRibbonUI()                            // the IRibbonUI to pass to the onLoad callback
//
// Errors: an exception thrown by add-in code the host reached through the module (a ribbon
// callback, AddinInitialize, OnRibbonBeforeLoad, an application event, a command bar Click)
// raises OnError with an ADXErrorEventArgs whose ADXError wraps the exception as its
// InnerException; unless a handler sets Handled, the error dialog shows it. A callback name
// that names no public method of the module, or arguments that fit none, make
// ForwardCallToInvokeMember itself throw a COMException (DISP_E_MEMBERNOTFOUND).
//
// The host's UI: the host window implements IADXHostUI and sets ADXAddinModule.HostUI.
//   ShowTaskPane(hostWindow, control, title, width): place control beside the document of that
//     host window (a Word Window) under a header with the title and a close button, width pixels
//     wide, and show it; asked again for a shown control, bring it forward. The control is a
//     UserControl (custom task panes) or a Form with TopLevel false (Word 2003 task panes); the
//     close button hides a UserControl's pane and calls Close() on a Form.
//   HideTaskPane(control): hide that control's pane (as its close button does for a UserControl);
//     a pane hidden or never shown is left as it is.
//   InvalidateRibbon(): re-read every getVisible, getLabel and getImage of the ribbon.
//   DialogOwner: the window that owns the dialogs the stand-in shows (the error dialog); when it
//     is a Control, dialogs asked for from other threads are shown on its thread.
// Without a HostUI (none set yet, or the host quit), task panes still create their controls and
// remember visibility, Invalidate does nothing, and the error dialog is written to standard error.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace AddinExpress.MSO
{
	/// <summary>The host's UI, implemented by the host window (see the top of this file).</summary>
	public interface IADXHostUI
	{
		void ShowTaskPane(object hostWindow, Control control, string title, int width);
		void HideTaskPane(Control control);
		void InvalidateRibbon();
		IWin32Window DialogOwner { get; }
	}

	[Flags]
	public enum ADXOfficeHostApp
	{
		ohaNone = 0,
		ohaWord = 1
	}

	public delegate void ADXEvents_EventHandler(object sender, EventArgs e);
	public delegate void ADXRibbonBeforeLoad_EventHandler(object sender, ADXRibbonBeforeLoadEventArgs e);
	public delegate void ADXTaskPaneBeforeShow_EventHandler(object sender, ADXTaskPaneShowEventArgs e);
	public delegate void ADXError_EventHandler(ADXErrorEventArgs e);

	public class ADXRibbonBeforeLoadEventArgs : EventArgs
	{
		public ADXRibbonBeforeLoadEventArgs(string ribbonId, string xml) { RibbonId = ribbonId; Xml = xml; }
		public string RibbonId { get; private set; }
		public string Xml { get; set; }
	}

	public class ADXTaskPaneShowEventArgs : EventArgs
	{
		public bool Cancel { get; set; }
	}

	public class ADXErrorEventArgs : EventArgs
	{
		public ADXErrorEventArgs(Exception error) { ADXError = error; }
		/// <summary>Wraps the exception that add-in code threw, as its InnerException.</summary>
		public Exception ADXError { get; private set; }
		public bool Handled { get; set; }
	}

	public interface IRibbonControl
	{
		string Id { get; }
		string Tag { get; }
		/// <summary>The host window the control belongs to (a Word Window).</summary>
		object Context { get; }
	}

	public interface IRibbonUI
	{
		/// <summary>Asks the host to re-read every getVisible, getLabel and getImage.</summary>
		void Invalidate();
	}

	/// <summary>A ribbon control as the host passes it to a callback.</summary>
	public sealed class ADXRibbonControl : IRibbonControl
	{
		public ADXRibbonControl(string id, string tag, object context) { Id = id; Tag = tag; Context = context; }
		public string Id { get; private set; }
		public string Tag { get; private set; }
		public object Context { get; private set; }
	}

	/// <summary>The ribbon as the host passes it to the onLoad callback; Invalidate goes to the HostUI.</summary>
	public sealed class ADXRibbonUI : IRibbonUI
	{
		public void Invalidate()
		{
			IADXHostUI ui = ADXAddinModule.HostUI;
			if (ui != null)
				ui.InvalidateRibbon();
		}
	}

	public class ADXTaskPanes : Collection<ADXTaskPane>
	{
		private readonly ADXAddinModule m_Module;
		internal ADXTaskPanes(ADXAddinModule module) { m_Module = module; }
		protected override void InsertItem(int index, ADXTaskPane item)
		{
			item.Module = m_Module;
			base.InsertItem(index, item);
		}
	}

	public class ADXAddinModule : Component
	{
		private static ADXAddinModule s_CurrentInstance;
		private IContainer m_Container;
		private readonly ADXTaskPanes m_TaskPanes;

		public ADXAddinModule()
		{
			m_TaskPanes = new ADXTaskPanes(this);
			s_CurrentInstance = this;
		}

		/// <summary>The module created last.</summary>
		public static ADXAddinModule CurrentInstance { get { return s_CurrentInstance; } }

		/// <summary>The host's UI; null when there is none (tests).</summary>
		public static IADXHostUI HostUI { get; set; }

		public string AddinName { get; set; }
		public ADXOfficeHostApp SupportedApps { get; set; }
		public ADXTaskPanes TaskPanes { get { return m_TaskPanes; } }

		/// <summary>The host application object; null until ConnectToHost.</summary>
		public object HostApplication { get; private set; }
		internal bool IsConnected { get { return HostApplication != null; } }

		public string HostName
		{
			get { return HostApplication is Microsoft.Office.Interop.Word._Application ? "Microsoft Word" : ""; }
		}

		/// <summary>The host application's Version, e.g. "16.0"; "" before ConnectToHost.</summary>
		public string HostVersion
		{
			get
			{
				Microsoft.Office.Interop.Word._Application app = HostApplication as Microsoft.Office.Interop.Word._Application;
				return app == null ? "" : app.Version;
			}
		}

		/// <summary>The number before the first dot of HostVersion; 0 when there is none.</summary>
		public int HostMajorVersion
		{
			get
			{
				string version = HostVersion;
				int dot = version.IndexOf('.');
				int major;
				return int.TryParse(dot < 0 ? version : version.Substring(0, dot), NumberStyles.Integer, CultureInfo.InvariantCulture, out major) ? major : 0;
			}
		}

		public event ADXEvents_EventHandler AddinInitialize;
		public event ADXRibbonBeforeLoad_EventHandler OnRibbonBeforeLoad;
		public event ADXTaskPaneBeforeShow_EventHandler OnTaskPaneBeforeShow;
		public event ADXError_EventHandler OnError;

		/// <summary>The container holding the module's components (command bars, events, panes).</summary>
		public virtual IContainer GetContainer()
		{
			if (m_Container == null)
				m_Container = new Container();
			return m_Container;
		}

		/// <summary>
		/// Removes the module's menus and toolbars from the host when the add-in is uninstalled;
		/// no host here uninstalls it, so there is nothing to remove.
		/// </summary>
		public virtual void UninstallControls()
		{
		}

		/// <summary>
		/// Registration (regasm calls the add-in's register functions, which call these) does
		/// nothing here: the host loads the add-in by its type name.
		/// </summary>
		public static void ADXRegister(Type t)
		{
		}

		public static void ADXUnregister(Type t)
		{
		}

		// ---- host side ----

		/// <summary>
		/// Connects the module to the host application: its task panes connect, its ADXWordAppEvents
		/// components forward the application's events, then AddinInitialize is raised.
		/// </summary>
		public void ConnectToHost(Microsoft.Office.Interop.Word.Application application)
		{
			if (application == null)
				throw new ArgumentNullException("application");
			HostApplication = application;
			foreach (IComponent component in GetContainer().Components)
			{
				ADXWordAppEvents events = component as ADXWordAppEvents;
				if (events != null)
					events.Connect(this, application);
			}
			try
			{
				if (AddinInitialize != null)
					AddinInitialize(this, EventArgs.Empty);
			}
			catch (Exception ex)
			{
				HandleError("AddinInitialize", ex);
			}
		}

		/// <summary>The ribbon XML for the ribbon id, as the OnRibbonBeforeLoad handlers leave it.</summary>
		public string GetRibbonXml(string ribbonId)
		{
			ADXRibbonBeforeLoadEventArgs e = new ADXRibbonBeforeLoadEventArgs(ribbonId, "");
			try
			{
				if (OnRibbonBeforeLoad != null)
					OnRibbonBeforeLoad(this, e);
			}
			catch (Exception ex)
			{
				HandleError("OnRibbonBeforeLoad", ex);
				return "";
			}
			return e.Xml ?? "";
		}

		/// <summary>Calls the ribbon callback and returns its value; null when it failed.</summary>
		public object InvokeRibbonCallback(string callbackName, params object[] args)
		{
			try
			{
				return ForwardCallToInvokeMember(callbackName, args);
			}
			catch (TargetInvocationException ex)
			{
				HandleError(callbackName, ex.InnerException);
			}
			catch (Exception ex)
			{
				HandleError(callbackName, ex);
			}
			return null;
		}

		private const int DISP_E_MEMBERNOTFOUND = unchecked((int)0x80020003);

		[MethodImpl(MethodImplOptions.NoInlining)]
		private object ForwardCallToInvokeMember(string callbackName, object[] args)
		{
			try
			{
				return GetType().InvokeMember(callbackName, BindingFlags.InvokeMethod | BindingFlags.Public | BindingFlags.Instance, null, this, args);
			}
			catch (MissingMethodException)
			{
				throw new COMException("The add-in has no callback '" + callbackName + "' taking these arguments.", DISP_E_MEMBERNOTFOUND);
			}
		}

		/// <summary>Raises OnError for an exception from add-in code and, unless handled, shows it.</summary>
		internal void HandleError(string where, Exception exception)
		{
			ADXErrorEventArgs e = new ADXErrorEventArgs(new Exception("An error occurred in '" + where + "'.", exception));
			if (OnError != null)
				OnError(e);
			if (!e.Handled)
				ShowErrorDialog(this, exception);
		}

		internal void RaiseTaskPaneBeforeShow(ADXTaskPane pane, ADXTaskPaneShowEventArgs e)
		{
			if (OnTaskPaneBeforeShow != null)
				OnTaskPaneBeforeShow(pane, e);
		}

		/// <summary>The host's active window (a Word Window); null when there is none.</summary>
		internal object ActiveHostWindow
		{
			get
			{
				Microsoft.Office.Interop.Word._Application app = HostApplication as Microsoft.Office.Interop.Word._Application;
				if (app == null)
					return null;
				try
				{
					return app.ActiveWindow;
				}
				catch (Exception)
				{
					return null;
				}
			}
		}

		/// <summary>Shows the exception in the error dialog (on standard error without a HostUI).</summary>
		public void ShowErrorDialog(object sender, Exception exception)
		{
			string title = string.IsNullOrEmpty(AddinName) ? "Add-in error" : AddinName + " error";
			string text = exception == null ? "Unknown error." : exception.Message + Environment.NewLine + Environment.NewLine + exception;
			IADXHostUI ui = HostUI;
			if (ui == null)
			{
				Console.Error.WriteLine(title + ": " + text);
				return;
			}
			IWin32Window owner = ui.DialogOwner;
			Control ownerControl = owner as Control;
			if (ownerControl != null && ownerControl.InvokeRequired)
				ownerControl.Invoke(new Action(() => ShowErrorForm(owner, title, text)));
			else
				ShowErrorForm(owner, title, text);
		}

		private static void ShowErrorForm(IWin32Window owner, string title, string text)
		{
			using (Form form = new Form())
			{
				TextBox details = new TextBox();
				Button ok = new Button();
				form.Text = title;
				form.ClientSize = new Size(520, 300);
				form.StartPosition = FormStartPosition.CenterParent;
				form.MinimizeBox = false;
				form.MaximizeBox = false;
				form.ShowInTaskbar = false;
				details.Multiline = true;
				details.ReadOnly = true;
				details.ScrollBars = ScrollBars.Both;
				details.WordWrap = false;
				details.Text = text.Replace("\r\n", "\n").Replace("\n", "\r\n");
				details.Dock = DockStyle.Fill;
				ok.Text = "OK";
				ok.DialogResult = DialogResult.OK;
				ok.Dock = DockStyle.Bottom;
				form.Controls.Add(details);
				form.Controls.Add(ok);
				form.AcceptButton = ok;
				form.CancelButton = ok;
				form.ShowDialog(owner);
			}
		}

		/// <summary>Finds a loaded type by its [ProgId] or, failing that, its full name.</summary>
		internal static Type FindLoadedType(string name)
		{
			Type byFullName = null;
			foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type[] types;
				try
				{
					types = assembly.GetTypes();
				}
				catch (ReflectionTypeLoadException ex)
				{
					types = ex.Types;
				}
				foreach (Type type in types)
				{
					if (type == null)
						continue;
					ProgIdAttribute progId = (ProgIdAttribute)Attribute.GetCustomAttribute(type, typeof(ProgIdAttribute), false);
					if (progId != null && progId.Value == name)
						return type;
					if (byFullName == null && type.FullName == name)
						byFullName = type;
				}
			}
			if (byFullName == null)
				throw new TypeLoadException("No loaded type is named '" + name + "'.");
			return byFullName;
		}
	}
}
