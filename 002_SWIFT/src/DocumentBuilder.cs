using System;

using SWIFT.Word;
using SWIFT.Styles;
using System.IO;
using System.Net;
using System.Windows.Forms;
using DBTDebug.Logger;
using DBTDebug;

namespace SWIFT
{
    /// <summary>
    /// Hands a document to the translator asynchronously and owns the temp copy and style map files
    /// made for it; subclasses act on the result in OnDocBuilt.
    /// </summary>
    public class DocumentBuilder : TorleRen.IAsyncRequestCompletion, IDisposable
    {
        /// <summary>
        /// The finalizer calls Dispose and re-registers itself only while a temp file could not be
        /// deleted, so a later collection tries again.
        /// </summary>
        ~DocumentBuilder()
        {
            MyLogger.WriteDebugTraceEntry();
            Dispose();
            if (m_TmpCopyPath != "" || m_StyleMapTmpPath != "")
                GC.ReRegisterForFinalize(this);
            MyLogger.WriteDebugTraceExit();
        }

        public void Dispose()
        {
            MyLogger.WriteDebugTraceEntry();
            DisposeTmpFile(ref m_TmpCopyPath);
            DisposeTmpFile(ref m_StyleMapTmpPath);
            MyLogger.WriteDebugTraceExit();
        }

        private bool m_UseSelection = false;
        public bool UseSelection
        {
            get { return m_UseSelection; }
            set { m_UseSelection = value; }
        }

        /// <summary>
        /// Deletes the file and blanks the path so a later call does nothing; on failure the path
        /// stays set and the error is only logged.
        /// </summary>
        private void DisposeTmpFile(ref string strTmpPath)
        {
            MyLogger.WriteDebugTraceEntry();
            if ((strTmpPath != null) && (strTmpPath != ""))
            {
                try
                {
                    File.Delete(strTmpPath);
                    strTmpPath = "";
                    // The path was blanked on the line above, so this logs an empty name.
                    MyLogger.WriteDebugVerbose("Success: " + strTmpPath);
                }
                catch (Exception e)
                {
                    MyLogger.WriteDebugError("Exception: " + strTmpPath + " - " + e.Message);
                }

            }

            MyLogger.WriteDebugTraceExit();
        }

        protected virtual void OnDocBuilt(VeldeZo.SYRERIO.ObmetroDocument doc)
        {
            MyLogger.WriteDebugVerbose("Does nothing");
        }

        /// <summary>
        /// Temp files are removed only after OnDocBuilt returns, because subclasses still use the
        /// result there.
        /// </summary>
        public void OnRequestSuccess(object oRequestProduct)
        {
            MyLogger.WriteDebugTraceEntry();
            OnDocBuilt((VeldeZo.SYRERIO.ObmetroDocument)(oRequestProduct));
            Dispose();
            MyLogger.WriteDebugTraceExit();
        }

        public void OnRequestFailure(uint uiResult, object oRequestProduct)
        {
            MyLogger.WriteDebugTraceEntry();
            MyLogger.WriteDebugError(String.Format("DocumentBuilder failure: {0}", uiResult));
            Dispose();
            MyLogger.WriteDebugTraceExit();
        }

        /// <summary>
        /// Unlike the other callbacks this one leaves the temp files in place.
        /// </summary>
        public void OnRequestCompletionException(Exception e)
        {
            MyLogger.WriteDebugTraceEntry();
            AddinExpress.MSO.ADXAddinModule.CurrentInstance.ShowErrorDialog(this, e);
            MyLogger.WriteDebugTraceEntry();
        }

        private string m_LocalPath = "";
        private string m_TmpCopyPath = "";
        private string m_StyleMapTmpPath = "";

        /// <summary>
        /// Created on first read: a temp file is copied over from DocPath, or downloaded when
        /// DocPath is not a file path. If both fail the error is logged, the empty file from
        /// GetTempFileName is deleted and the path is blanked again.
        /// </summary>
        public string TmpCopyPath
        {
            get
            {
                MyLogger.WriteDebugTraceEntry();
                if (m_TmpCopyPath == "")
                {
                    m_TmpCopyPath = Path.GetTempFileName();
                    try
                    {
                        File.Copy(DocPath, m_TmpCopyPath, overwrite: true);
                    }
                    catch (NotSupportedException)
                    {
                        // DocPath is probably a URI, try download first
                        try
                        {
                            using (WebClient wc = new WebClient())
                            {
                                wc.DownloadFile(DocPath, m_TmpCopyPath);
                            }
                        }
                        catch (Exception e)
                        {
                            MyLogger.WriteDebugException(e);
                            DisposeTmpFile(ref m_TmpCopyPath);
                        }
                    }
                }

                MyLogger.WriteDebugTraceExit();
                return m_TmpCopyPath;
            }

        }
        /// <summary>
        /// Written from styleMap on first read, so StyleMap must already be set by
        /// PrepareForDBTInvocation. If the write throws, the user sees a message box, the temp file
        /// is deleted and the path is blank.
        /// </summary>
        public string StyleMapTmpPath
        {
            get
            {
                MyLogger.WriteDebugTraceEntry();

                if (m_StyleMapTmpPath == "")
                {
                    m_StyleMapTmpPath = Path.GetTempFileName();
                    try
                    {
                        styleMap.WriteClassic(m_StyleMapTmpPath);
                        styleMap.SaveDiagnosticStyleFile(m_StyleMapTmpPath);
                    }
                    catch (DBTDebug.DBTException e)
                    {
                        MyLogger.WriteDebugException(e);
                        MessageBox.Show(e.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        DisposeTmpFile(ref m_StyleMapTmpPath);
                    }
                }

                MyLogger.WriteDebugTraceExit();
                return m_StyleMapTmpPath;
            }
        }

        /// <summary>
        /// Example: "Report.v2.docx" gives "(temp path)\Report.v2 (Copy).docx"; only the last extension
        /// is dropped and .docx is always used.
        /// </summary>
        private string TempDocName(string sourceDocName)
        {
            string shortName = sourceDocName;
            int dotPos = shortName.LastIndexOf(".");
            if (dotPos >= 0)
            {
                shortName = shortName.Substring(0, dotPos);
            }
            shortName = Path.GetTempPath().TrimEnd(Path.DirectorySeparatorChar)
                + "\\" + shortName + " (Copy)" + ".docx";
            return shortName;
        }

        /// <summary>
        /// Word is hidden with screen updating off while the copy is made. The finally block closes
        /// the temp document unsaved and restores both settings even when the copy fails; a failed
        /// Add restores them too.
        /// </summary>
        private bool CreateTempDocument(Word._Application myApp, ref string myStyleFile, bool usingClipboard, bool usingSelection)
        {
            Word.Document sourceDoc = null;
            Word.Document newDocument = null;

            sourceDoc = myApp.ActiveWindow.Document;
            myApp.Visible = false;


            myApp.ScreenUpdating = false;
            try
            {
                object oTemplate = myApp.ActiveDocument.get_AttachedTemplate().FullName;
                object oNewTemplate = false;
                object oDocType = 0; // default document type
                object oVisible = true; //was false but it caused an exception in Word 2010 - what?: System.Runtime.InteropServices.COMException (0x800A1453)

                // remember active window because creating a new document activates a new window too
                SWIFT.Word.Window activeWindow = myApp.ActiveWindow;

                // The new document is based on the source's attached template so style names match
                // the source.
                newDocument = myApp.Documents.Add(ref oTemplate, ref oNewTemplate, ref oDocType, ref oVisible);

                // Adding a document activates its window, so focus goes back to the window that
                // was active before.
                activeWindow.Activate();
            }
            catch
            {
                myApp.ScreenUpdating = true;
                myApp.Visible = true;
                return false;
            }


            try
            {
                if (DoCreateTempDocument(sourceDoc, newDocument, ref myStyleFile, usingClipboard, usingSelection) == null)
                {
                    return false;
                }


                return true;
            }
            catch
            {
                return false;
            }
            finally
            {
                // close the temp doc, don't save changes
                object missing = System.Reflection.Missing.Value;
                newDocument.Close(ref missing, ref missing, ref missing);

                myApp.ScreenUpdating = true;
                myApp.Visible = true;

            }
        }
        /// <summary>
        /// Saves tempDoc to m_TmpCopyPath, so that path has to be set before this call. It returns
        /// null after it has already shown a message, and the caller then reports failure.
        /// </summary>
        private Word.Document DoCreateTempDocument(Word.Document sourceDoc, Word.Document tempDoc, ref string myStyleFile, bool usingClipboard, bool usingSelection)
        {
            // create a temporary copy of the source document
            object saveFileName = m_TmpCopyPath;

            // This overwrites the ref argument, so the caller's style map path ends up as this
            // fixed file, shared between runs.
            myStyleFile = Path.GetTempPath().TrimEnd(Path.DirectorySeparatorChar) + "\\" + "temp.mws";

            // modify this to fit the source document's style map
            StyleMap stylemap = StyleMap.GetForDocument(sourceDoc);
            // The template name is read before the copy so the saved style map can be pointed back
            // to it afterwards.
            String orginalTemplateName = stylemap.CurrentTemplate.FullPath;

            try
            {
                stylemap.WriteClassic(myStyleFile);
            }
            catch (DBTDebug.DBTException e)
            {
                MyLogger.WriteDebugException(e);
                MessageBox.Show(
                    SWIFT.Localization.StringLocalizer.Format("Unable to create the required temporary style map.\n{0}",
                    e.Message),
                    "",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
                return null;
            }

            stylemap.SaveDiagnosticStyleFile((string)myStyleFile);

            if (usingSelection)
            {
                if (usingClipboard)
                {
                    try
                    {
                        sourceDoc.ActiveWindow.Selection.Copy();
                        tempDoc.MainWindow.Selection.Paste()
                            ;
                    }
                    catch (Exception e)
                    {
                        MyLogger.WriteDebugException(e);
                        MessageBox.Show("Unable to copy the selected text to DBT.", "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return null;
                    }

                }
                else
                {
                    // The selection is transferred through FormattedText without the clipboard,
                    // which keeps the user's clipboard contents intact.
                    tempDoc.MainWindow.Selection.FormattedText = sourceDoc.ActiveWindow.Selection.FormattedText;
                }
            }
            else
            {
                // use entire document
                tempDoc.MainWindow.Selection.FormattedText = sourceDoc.Content;
            }

            object notUsed = System.Reflection.Missing.Value;
            tempDoc.UpdateStyles();

            tempDoc.SaveAs(ref saveFileName, ref notUsed, ref notUsed, ref notUsed, ref notUsed, ref notUsed, ref notUsed, ref notUsed, ref notUsed, ref notUsed, ref notUsed, ref notUsed, ref notUsed, ref notUsed, ref notUsed, ref notUsed);

            // Modify the saved temp doc's stylemap to restore the orginal 
            // DBT document  template.
            StyleMap newStyleMap = StyleMap.GetForDocument(tempDoc);
            newStyleMap.ReadClassic(myStyleFile, false);

            VeldeZo.SYRERIO.ObmetroTemplateFile oDBTTemplateFile = new VeldeZo.SYRERIO.ObmetroTemplateFile(AddinModule.DBT_Installation, orginalTemplateName, 1);
            newStyleMap.CurrentTemplate = oDBTTemplateFile;

            return tempDoc;

        }

        public string DocPath
        {
            get
            {
                MyLogger.WriteDebugTraceEntry();
                MyLogger.WriteDebugTraceExit();
                return m_LocalPath;
            }
        }

        Document doc;

        StyleMap styleMap;
        public StyleMap StyleMap { get { MyLogger.WriteDebugTraceExit(); return styleMap; } }

        bool DocNameHasDriveLetter(SWIFT.Word.Document doc)
        {
            return doc.FullName.Contains(":");
        }
        bool DocNameIsUNCPath(SWIFT.Word.Document doc)
        {
            return doc.FullName.StartsWith("\\\\");
        }
        bool DocHasFullPath(SWIFT.Word.Document doc)
        {
            return DocNameHasDriveLetter(doc) || DocNameIsUNCPath(doc);
        }
        /// <summary>
        /// A document counts as on disk only when it has no unsaved changes and its full name is a
        /// drive or UNC path.
        /// </summary>
        public bool DocIsSavedOnDisk(SWIFT.Word.Document doc)
        {
            MyLogger.WriteDebugTraceExit();
            return doc.Saved && DocHasFullPath(doc);
        }

        bool IsURL(string path)
        {
            return path.StartsWith("https://");
        }

        public bool PrepareForDBTInvocation(Word._Application myApp, Word.Document doc)
        {
            MyLogger.WriteDebugTraceEntry();

            bool resultNoError = true;

            this.doc = doc;
            m_LocalPath = doc.FullName;
            // URLs, unsaved documents and selections are all translated from a temp copy, so the
            // user's document is never re-saved under a new name.
            if ((IsURL(doc.FullName)) || ((!DocIsSavedOnDisk(doc)) || UseSelection))
            {
                // Need to save the document - but unfortunately once
                // you do a SaveAs, well, you've done a SaveAs, so we want to back up,
                // even if the document hadn't been saved yet
                m_TmpCopyPath = TempDocName(doc.Name.ToString());
                // After this, DocPath points at the temp copy instead of the user's document.
                m_LocalPath = m_TmpCopyPath;
                resultNoError = CreateTempDocument(myApp, ref m_StyleMapTmpPath, Options.UseClipboardForSelections, UseSelection);
            }

            try
            {
                // Reads the map from the user's document even when a temp copy was made.
                styleMap = StyleMap.GetForDocument(doc);
            }
            catch (DBTDebug.DBTException e)
            {
                throw new DBTDebug.DBTException(e.Message, e);
            }

            MyLogger.WriteDebugTraceExit();

            return resultNoError;
        }
    }
}
