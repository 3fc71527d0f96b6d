/*
 * Builds one Add-in Express Word task pane manager holding two panes, acronym tables and the style
 * mapper, and ties it to the add-in module. Each pane docks left or right, starts on the right,
 * shows a header with a close button, and can be dragged. BeforeInstanceCreate can cancel the
 * creation of any pane instance.
 */
using AddinExpress.WD;
using AddinExpress.MSO;

namespace SWIFT.Word2003
{
	/// <summary>
	/// Summary description for TaskPane.
	/// </summary>
	public class TaskPanes
	{
		#region "Attributes"

		private ADXWordTaskPanesManager m_Manager;
		private ADXWordTaskPanesCollectionItem m_AcronymTables;
		private ADXWordTaskPanesCollectionItem m_StyleMapper;

		#endregion
		#region "Properties"
		public ADXWordTaskPanesManager Manager
		{
			get { return m_Manager; }
		}

		public ADXWordTaskPanesCollectionItem AcronymTables
		{
			get { return m_AcronymTables; }
		}

		public ADXWordTaskPanesCollectionItem StyleMapper
		{
			get { return m_StyleMapper; }
		}
		#endregion
		#region "Constructor"
		public TaskPanes(ADXAddinModule owner)
		{
			m_Manager = new ADXWordTaskPanesManager();
			m_AcronymTables = new ADXWordTaskPanesCollectionItem();
			m_StyleMapper = new ADXWordTaskPanesCollectionItem();
			m_Manager.Items.Add(m_AcronymTables);
			m_Manager.Items.Add(m_StyleMapper);
			m_Manager.ADXBeforeTaskPaneInstanceCreate += new AddinExpress.WD.ADXBeforeTaskPaneInstanceCreateEventHandler(this.BeforeInstanceCreate);
			m_Manager.SetOwner(owner);
			// 
			// AcronymTables
			// 
			this.m_AcronymTables.AllowedDropPositions = ((AddinExpress.WD.ADXWordAllowedDropPositions)((AddinExpress.WD.ADXWordAllowedDropPositions.adxWdLeftDock 
				| AddinExpress.WD.ADXWordAllowedDropPositions.adxWdRightDock)));
			// Right is only the starting side; since both docks are allowed, the pane can be
			// dragged to the left.
			this.m_AcronymTables.Position = AddinExpress.WD.ADXWordTaskPanePosition.adxRightPosition;
            this.m_AcronymTables.AlwaysShowHeader = true;
            this.m_AcronymTables.CloseButton = true;
			this.m_AcronymTables.IsDragDropAllowed = true;
			// Type.ToString yields the namespace-qualified name, here SWIFT.Acronyms.TaskPane.
			this.m_AcronymTables.TaskPaneClassName = typeof(SWIFT.Acronyms.TaskPane).ToString();
			this.m_AcronymTables.UseOfficeThemeForBackground = true;
			// 
			// StyleMapper
			// 
			this.m_StyleMapper.AllowedDropPositions = ((AddinExpress.WD.ADXWordAllowedDropPositions)((AddinExpress.WD.ADXWordAllowedDropPositions.adxWdLeftDock 
				| AddinExpress.WD.ADXWordAllowedDropPositions.adxWdRightDock)));
			this.m_StyleMapper.Position = AddinExpress.WD.ADXWordTaskPanePosition.adxRightPosition;
            this.m_StyleMapper.AlwaysShowHeader = true;
            this.m_StyleMapper.CloseButton = true;
			this.m_StyleMapper.IsDragDropAllowed = true;
			this.m_StyleMapper.TaskPaneClassName = typeof(SWIFT.Styles.TaskPane).ToString();
			this.m_StyleMapper.UseOfficeThemeForBackground = true;
		}
		private void BeforeInstanceCreate(object sender, AddinExpress.WD.ADXBeforeTaskPaneInstanceCreateEventArgs e)
		{
			DBTDebug.Logger.MyLogger.WriteDebugTraceEntry();
			// Creation is cancelled when the host lacks custom task pane support or the entry
			// guard currently disallows it. Both conditions are checked again for every instance
			// request.
			e.Cancel = !SWIFT.AddinModule.OfficeSupportsCustomTaskPanes 
					|| !EntryGuard.OnAction.AllowTaskPaneCreation;
			DBTDebug.Logger.MyLogger.WriteDebugTraceExit();
		}
		#endregion
	}
}
