// Stands in for Add-in Express (AddinExpress.MSO): the Word application's events as a component
// of the add-in module. ConnectToHost hooks each one to the host application; an exception from a
// handler goes to the module's error handling.
using System;
using System.ComponentModel;
using Microsoft.Office.Interop.Word;

namespace AddinExpress.MSO
{
	public delegate void ADXHostBeforeSave_EventHandler(object sender, ADXHostBeforeSaveEventArgs e);
	public delegate void ADXHostActiveObject_EventHandler(object sender, object hostObj);

	/// <summary>Arguments of a host action an add-in may cancel, on the host object (a document).</summary>
	public class ADXHostBeforeActionEventArgs : EventArgs
	{
		public ADXHostBeforeActionEventArgs(object hostObject, bool cancel) { HostObject = hostObject; Cancel = cancel; }
		public object HostObject { get; private set; }
		public bool Cancel { get; set; }
	}

	public class ADXHostBeforeSaveEventArgs : ADXHostBeforeActionEventArgs
	{
		public ADXHostBeforeSaveEventArgs(object hostObject, bool cancel) : base(hostObject, cancel) { }
	}

	public class ADXWordAppEvents : Component
	{
		private ADXAddinModule m_Module;

		public ADXWordAppEvents(IContainer container) { container.Add(this); }

		public event ADXHostBeforeSave_EventHandler DocumentBeforeSave;
		/// <summary>hostObj is the opened Document.</summary>
		public event ADXHostActiveObject_EventHandler DocumentOpen;
		public event EventHandler DocumentChange;
		public event EventHandler Quit;

		internal void Connect(ADXAddinModule module, Application application)
		{
			if (m_Module != null)
				return;
			m_Module = module;
			application.DocumentBeforeSave += HostDocumentBeforeSave;
			application.DocumentOpen += HostDocumentOpen;
			application.DocumentChange += HostDocumentChange;
			application.Quit += HostQuit;
		}

		private void HostDocumentBeforeSave(Document Doc, ref bool SaveAsUI, ref bool Cancel)
		{
			ADXHostBeforeSaveEventArgs e = new ADXHostBeforeSaveEventArgs(Doc, Cancel);
			if (DocumentBeforeSave != null)
				Raise("DocumentBeforeSave", () => DocumentBeforeSave(this, e));
			Cancel = e.Cancel;
		}

		private void HostDocumentOpen(Document Doc)
		{
			if (DocumentOpen != null)
				Raise("DocumentOpen", () => DocumentOpen(this, Doc));
		}

		private void HostDocumentChange()
		{
			if (DocumentChange != null)
				Raise("DocumentChange", () => DocumentChange(this, EventArgs.Empty));
		}

		private void HostQuit()
		{
			if (Quit != null)
				Raise("Quit", () => Quit(this, EventArgs.Empty));
		}

		/// <summary>Raises the event; an exception from a handler goes to the module's HandleError.</summary>
		private void Raise(string name, Action raise)
		{
			try
			{
				raise();
			}
			catch (Exception ex)
			{
				m_Module.HandleError(name, ex);
			}
		}
	}
}
