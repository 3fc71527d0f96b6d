/*
 * Wraps Word and Office interop objects in thin classes that forward members to the raw COM object
 * and return other wrappers instead of raw types. Every wrapper holds an EntryGuard pool, and each
 * static Wrap asks the pool for a wrapper already stored under the same raw object before building
 * a new one. Most constructors add themselves to the pool, so repeated property reads yield the
 * same wrapper. The application wrapper also finds and runs command bar buttons by their
 * Parameter, releasing each COM object it fetches. The document wrapper adds a retried Saved read,
 * save-cancel detection and an ID kept in a document variable.
 */
using System;
using System.Linq;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading;



namespace SWIFT.Word
{
  public class InlineShape
  {
    private EntryGuard m_Pool;
    private Microsoft.Office.Interop.Word.InlineShape m_Raw;
    /// <summary>
    /// The constructor is private and registers the wrapper under its raw object, so Wrap is the
    /// only way in and a later Wrap for the same raw object finds this instance.
    /// </summary>
    private InlineShape(EntryGuard pool, Microsoft.Office.Interop.Word.InlineShape raw)
    {
      m_Pool = pool;
      m_Raw = raw;
      m_Pool.Add(this, raw);
    }
    /// <summary>
    /// The cast assumes that whatever the pool stores under this raw object was registered by this
    /// type.
    /// </summary>
    internal static InlineShape Wrap(EntryGuard pool, Microsoft.Office.Interop.Word.InlineShape raw)
    {
      if (pool.Contains(raw))
      {
        return (InlineShape)pool.GetWrapper(raw);
      }
      return new InlineShape(pool, raw);
    }

    /// <summary>
    /// Each read goes through OleFormat.Wrap, so the first read builds a wrapper and later reads of
    /// the same raw object get it back from the pool.
    /// </summary>
    public OleFormat OleFormat { get { return OleFormat.Wrap(m_Pool, m_Raw.OLEFormat); } }
    public int Creator { get { return m_Raw.Creator; } }
  }

  /// <summary>
  /// The enumerator wraps each item only when Current is read; MoveNext and Reset go straight to
  /// the raw enumerator.
  /// </summary>
  public class InlineShapesEnumerator : System.Collections.IEnumerator
  {
    private EntryGuard m_Pool;
    private System.Collections.IEnumerator m_Raw;
    /// <summary>
    /// Unlike the collection wrappers, this constructor does not add itself to the pool, so each
    /// call to Wrap builds a new enumerator unless one was stored elsewhere.
    /// </summary>
    private InlineShapesEnumerator(EntryGuard pool, System.Collections.IEnumerator raw)
    {
      m_Pool = pool;
      m_Raw = raw;
    }
    internal static InlineShapesEnumerator Wrap(EntryGuard pool, System.Collections.IEnumerator raw)
    {
      if (pool.Contains(raw))
      {
        return (InlineShapesEnumerator)pool.GetWrapper(raw);
      }
      return new InlineShapesEnumerator(pool, raw);
    }
    /// <summary>
    /// Current is wrapped on every read; with the pool, repeated reads of the same item return the
    /// same InlineShape.
    /// </summary>
    public object Current { get { return InlineShape.Wrap(m_Pool, (Microsoft.Office.Interop.Word.InlineShape) m_Raw.Current); } }
    public void Reset() { m_Raw.Reset(); }
    public bool MoveNext() { return m_Raw.MoveNext(); }
  }
  public class InlineShapes
  {
    private EntryGuard m_Pool;
    private Microsoft.Office.Interop.Word.InlineShapes m_Raw;
    private InlineShapes(EntryGuard pool, Microsoft.Office.Interop.Word.InlineShapes raw)
    {
      m_Pool = pool;
      m_Raw = raw;
      m_Pool.Add(this, raw);
    }
    internal static InlineShapes Wrap(EntryGuard pool, Microsoft.Office.Interop.Word.InlineShapes raw)
    {
      if (pool.Contains(raw))
      {
        return (InlineShapes)pool.GetWrapper(raw);
      }
      return new InlineShapes(pool, raw);
    }

    /// <summary>
    /// The class does not implement IEnumerable, but a public GetEnumerator is all that C# foreach
    /// needs, so callers can still iterate it.
    /// </summary>
    public System.Collections.IEnumerator GetEnumerator() { return InlineShapesEnumerator.Wrap(m_Pool, m_Raw.GetEnumerator()); }
    public int Count { get { return m_Raw.Count; } }
  }

  public class StoryRangesEnumerator : System.Collections.IEnumerator
  {
    private EntryGuard m_Pool;
    private System.Collections.IEnumerator m_Raw;
    private StoryRangesEnumerator(EntryGuard pool, System.Collections.IEnumerator raw)
    {
      m_Pool = pool;
      m_Raw = raw;
    }
    internal static StoryRangesEnumerator Wrap(EntryGuard pool, System.Collections.IEnumerator raw)
    {
      if (pool.Contains(raw))
      {
        return (StoryRangesEnumerator)pool.GetWrapper(raw);
      }
      return new StoryRangesEnumerator(pool, raw);
    }
    /// <summary>
    /// Story ranges are handed out as Range wrappers from the same pool as every other range.
    /// </summary>
    public object Current { get { return Range.Wrap(m_Pool, (Microsoft.Office.Interop.Word.Range) m_Raw.Current); } }
    public void Reset() { m_Raw.Reset(); }
    public bool MoveNext() { return m_Raw.MoveNext(); }
  }
  public class StoryRanges
  {
    private EntryGuard m_Pool;
    private Microsoft.Office.Interop.Word.StoryRanges m_Raw;
    private StoryRanges(EntryGuard pool, Microsoft.Office.Interop.Word.StoryRanges raw)
    {
      m_Pool = pool;
      m_Raw = raw;
      m_Pool.Add(this, raw);
    }
    internal static StoryRanges Wrap(EntryGuard pool, Microsoft.Office.Interop.Word.StoryRanges raw)
    {
      if (pool.Contains(raw))
      {
        return (StoryRanges)pool.GetWrapper(raw);
      }
      return new StoryRanges(pool, raw);
    }
    /// <summary>
    /// Enables foreach over the story ranges, as with InlineShapes.
    /// </summary>
    public System.Collections.IEnumerator GetEnumerator() { return StoryRangesEnumerator.Wrap(m_Pool, m_Raw.GetEnumerator()); }
  }

  public class DocumentProperty
  {
    private EntryGuard m_Pool;
    private Microsoft.Office.Core.DocumentProperty m_Core;
    /// <summary>
    /// Wraps an Office core property rather than a Word interop type; the pool keys on that core
    /// object.
    /// </summary>
    private DocumentProperty(EntryGuard pool, Microsoft.Office.Core.DocumentProperty core)
    {
      m_Pool = pool;
      m_Core = core;
      m_Pool.Add(this, core);
    }
    internal static DocumentProperty Wrap(EntryGuard pool, Microsoft.Office.Core.DocumentProperty core)
    {
      if (pool.Contains(core))
      {
        return (DocumentProperty)pool.GetWrapper(core);
      }
      return new DocumentProperty(pool, core);
    }
    public void Delete() { m_Core.Delete(); }
    public string Name { get { return m_Core.Name; } }
    /// <summary>
    /// The setter writes straight through to the document's property with no type check; Office
    /// decides what values it accepts.
    /// </summary>
    public object Value { get { return m_Core.Value; } set { m_Core.Value = value; } }
  }

  public class DocumentPropertiesEnumerator : System.Collections.IEnumerator
  {
    private EntryGuard m_Pool;
    private System.Collections.IEnumerator m_Core;
    private DocumentPropertiesEnumerator(EntryGuard pool, System.Collections.IEnumerator core)
    {
      m_Pool = pool;
      m_Core = core;
    }
    internal static DocumentPropertiesEnumerator Wrap(EntryGuard pool, System.Collections.IEnumerator core)
    {
      if (pool.Contains(core))
      {
        return (DocumentPropertiesEnumerator)pool.GetWrapper(core);
      }
      return new DocumentPropertiesEnumerator(pool, core);
    }
    /// <summary>
    /// The cast throws InvalidCastException if the raw enumerator yields something that is not a
    /// core DocumentProperty.
    /// </summary>
    public object Current { get { return DocumentProperty.Wrap(m_Pool, (Microsoft.Office.Core.DocumentProperty)m_Core.Current); } }
    public void Reset() { m_Core.Reset(); }
    public bool MoveNext() { return m_Core.MoveNext(); }
  }

  public class DocumentProperties
  {
    private EntryGuard m_Pool;
    private Microsoft.Office.Core.DocumentProperties m_Core;
    private DocumentProperties(EntryGuard pool, Microsoft.Office.Core.DocumentProperties core)
    {
      m_Pool = pool;
      m_Core = core;
      m_Pool.Add(this, core);
    }
    internal static DocumentProperties Wrap(EntryGuard pool, Microsoft.Office.Core.DocumentProperties core)
    {
      if (pool.Contains(core))
      {
        return (DocumentProperties)pool.GetWrapper(core);
      }
      return new DocumentProperties(pool, core);
    }
    public System.Collections.IEnumerator GetEnumerator() { return DocumentPropertiesEnumerator.Wrap(m_Pool, m_Core.GetEnumerator()); }
    /// <summary>
    /// Passes all five arguments through unchanged; whether a duplicate name is allowed is left to
    /// Office.
    /// </summary>
    public void Add(string Name, bool LinkToContent, object Type, object Value, object LinkSource) { m_Core.Add(Name, LinkToContent, Type, Value, LinkSource); }
    public int Count { get { return m_Core.Count; } }
    /// <summary>
    /// The two Item overloads look a property up by built-in enum or by name, and both return the
    /// pooled wrapper.
    /// </summary>
    public DocumentProperty Item(Microsoft.Office.Interop.Word.WdBuiltInProperty myPropertyIndex) { return DocumentProperty.Wrap(m_Pool, m_Core[myPropertyIndex]); }
    public DocumentProperty Item(string strPropertyName) { return DocumentProperty.Wrap(m_Pool, m_Core[strPropertyName]); }
  }


  public class OleFormat
  {
    private EntryGuard m_Pool;
    private Microsoft.Office.Interop.Word.OLEFormat m_Raw;
    private OleFormat(EntryGuard pool, Microsoft.Office.Interop.Word.OLEFormat raw)
    {
      m_Pool = pool;
      m_Raw = raw;
      m_Pool.Add(this, raw);
    }
    internal static OleFormat Wrap(EntryGuard pool, Microsoft.Office.Interop.Word.OLEFormat raw)
    {
      if (pool.Contains(raw))
      {
        return (OleFormat)pool.GetWrapper(raw);
      }
      return new OleFormat(pool, raw);
    }
    public string ProgID { get { return m_Raw.ProgID; } }
  }


  /// <summary>
  /// Holds one object for the whole process in a static field. Save overwrites any earlier value,
  /// and Object returns null until the first Save.
  /// </summary>
  public class ParamPassed
  {
    private static object m_Object = null;
    public static object Object { get { return m_Object; } }

    internal static void Save(object o)
    {
      m_Object = o;
    }
  }

  public partial class _Application
  {
    private EntryGuard m_Pool;
    private Microsoft.Office.Interop.Word._Application m_Raw;
    /// <summary>
    /// This constructor is internal and does not register with the pool, so each caller that builds
    /// an _Application gets its own instance.
    /// </summary>
    internal _Application(EntryGuard pool, Microsoft.Office.Interop.Word._Application raw)
    {
      m_Pool = pool;
      m_Raw = raw;
    }
    public bool ScreenUpdating 
    {
      get
      {
        return m_Raw.ScreenUpdating;
      }
      set
      {
        m_Raw.ScreenUpdating = value;
      }
    }

    /// <summary>
    /// Visible always reports true, and assignments are discarded without reaching Word.
    /// </summary>
    public bool Visible { get { return true; } set { } }

    public Document ActiveDocument
    {
      get
      {
        // Any exception Word raises when asked for the active document is caught, so callers get
        // null instead, for example when no document is open.
        try
        {
          Microsoft.Office.Interop.Word.Document res = m_Raw.ActiveDocument;
          return Document.Wrap(m_Pool, res);
        }
        catch
        {
          return null;
        }
      }
    }
    public Window ActiveWindow 
    {
      get
      {
        // Same rule as ActiveDocument: any failure to fetch the active window yields null.
        try
        {
          Microsoft.Office.Interop.Word.Window res = m_Raw.ActiveWindow;
          return Window.Wrap(m_Pool, res);
        }
        catch
        {
          return null;
        }
      }
    }
    public Documents Documents { get { return Documents.Wrap(m_Pool, m_Raw.Documents); } }
    public string Version { get { return m_Raw.Version; } }
    public AddIns AddIns { get { return AddIns.Wrap(m_Pool, m_Raw.AddIns); } }
    public Options Options { get { return Options.Wrap(m_Pool, m_Raw.Options); } }
    public Templates Templates { get { return Templates.Wrap(m_Pool, m_Raw.Templates); } }

    /// <summary>
    /// Finds and executes a command bar button.
    /// </summary>
    /// <param name="controls">A collection of controls to be scanned for a button.</param>
    /// <param name="buttonParameter">The button to look for.</param>
    /// <returns>True if button found and executed.</returns>
    private bool FindAndExecuteControl(Microsoft.Office.Core.CommandBarControls controls, string buttonParameter)
    {
      // Searches depth-first through a 1-based COM collection: each control is compared by
      // Parameter, and non-matching controls are also tried as popups whose own controls are
      // searched recursively. The first match is executed, and the search stops.
      bool foundAndExecuted = false;

      if (controls != null)
      {
        // loop through controls to find button
        for (int j = 1; j <= controls.Count; j++)
        {
          Microsoft.Office.Core.CommandBarControl control = controls[j];
          if (control.Parameter == buttonParameter)
          {
            // got it - push the button!
            controls[j].Execute();
            foundAndExecuted = true;
            Marshal.ReleaseComObject(control);
            break;
          }
          Marshal.ReleaseComObject(control);

          //try recursively
          Microsoft.Office.Core.CommandBarPopup popup = null;
          Microsoft.Office.Core.CommandBarControls popupControls = null;
          try
          {
            // For a control that is not a popup this cast throws, and the catch moves on to the
            // next control. The finally block still runs first and releases whatever was fetched.
            popup = (Microsoft.Office.Core.CommandBarPopup)controls[j];
            popupControls = popup.Controls;
            if (FindAndExecuteControl(popupControls, buttonParameter))
            {
              foundAndExecuted = true;
              break;
            }
          }
          catch (Exception)
          {
            continue;
          }
          finally
          {
            if (popupControls != null)
            {
              Marshal.ReleaseComObject(popupControls);
            }
            if (popup != null)
            {
              Marshal.ReleaseComObject(popup);
            }
          }
        }
      }

      return foundAndExecuted;
    }

    /// <summary>
    /// Returns false for a null bar. The bar's Controls collection is released after the search,
    /// whether the search returns or throws.
    /// </summary>
    private bool ExecuteCommandBarControl(Microsoft.Office.Core.CommandBar bar, string buttonParameter)
    {
      bool result = false;
      if (bar != null)
      {
        Microsoft.Office.Core.CommandBarControls controls = null;
        try
        {
          controls = bar.Controls;
          result = FindAndExecuteControl(controls, buttonParameter);
        }
        finally
        {
          if (controls != null)
          {
            Marshal.ReleaseComObject(controls);
          }
        }
      }
      return result;
    }

    /// <summary>
    /// Searches three named command bars in the order 2, 1, 3. The || short-circuits, so a button
    /// found on bar 2 is never looked for on the others. An ArgumentException from any lookup or
    /// search gives false, and any other exception propagates. In both cases the finally block
    /// first releases each bar that was fetched.
    /// </summary>
    public bool ExecuteBANAControl(string buttonParameter)
    {
      bool result = false;
      Microsoft.Office.Core.CommandBar bar1 = null;
      Microsoft.Office.Core.CommandBar bar2 = null;
      Microsoft.Office.Core.CommandBar bar3 = null;
      try
      {
        // If this lookup throws, bar2 and bar3 are never fetched and stay null, which the finally
        // block's null checks allow for.
        bar1 = m_Raw.CommandBars["Braille - 1 Styles"];
        bar2 = m_Raw.CommandBars["Braille - 2 Character"];
        bar3 = m_Raw.CommandBars["Braille - 3 Nemeth"];
        result = ExecuteCommandBarControl(bar2, buttonParameter) ||
                 ExecuteCommandBarControl(bar1, buttonParameter) ||
                 ExecuteCommandBarControl(bar3, buttonParameter);
      }
      catch (System.ArgumentException) { result = false; }
      finally
      {
        if (bar1 != null)
        {
          Marshal.ReleaseComObject(bar1);
        }
        if (bar2 != null)
        {
          Marshal.ReleaseComObject(bar2);
        }
        if (bar3 != null)
        {
          Marshal.ReleaseComObject(bar3);
        }
      }

      return result;
    }

    /// <summary>
    /// Only the CommandBars object is released here; the returned picture goes to the caller, who
    /// keeps it.
    /// </summary>
    public stdole.IPictureDisp GetImageMso(String idMso, int Width, int Height)
    {
      stdole.IPictureDisp result = null;
      Microsoft.Office.Core._CommandBars bars = null;
      try
      {
        bars = m_Raw.CommandBars;
        result = bars.GetImageMso(idMso, Width, Height);
      }
      finally
      {
        if (bars != null)
        {
          if (Marshal.IsComObject(bars)) Marshal.ReleaseComObject(bars);
        }
      }
      return result;
    }

  }

  public class Options
  {
    private EntryGuard m_Pool;
    private Microsoft.Office.Interop.Word.Options m_Raw;
    private Options(EntryGuard pool, Microsoft.Office.Interop.Word.Options raw)
    {
      m_Pool = pool;
      m_Raw = raw;
      m_Pool.Add(this, raw);
    }
    internal static Options Wrap(EntryGuard pool, Microsoft.Office.Interop.Word.Options raw)
    {
      if (pool.Contains(raw))
      {
        return (Options)pool.GetWrapper(raw);
      }
      return new Options(pool, raw);
    }
    public object get_DefaultFilePath(Microsoft.Office.Interop.Word.WdDefaultFilePath myPath) { return m_Raw.get_DefaultFilePath(myPath); }
    /// <summary>
    /// This overload casts a project enum by value to the interop enum, so the two enums must keep
    /// the same numeric values; MeasurementUnit below relies on the same rule.
    /// </summary>
    public object get_DefaultFilePath(WdDefaultFilePath myPath) { return m_Raw.get_DefaultFilePath((Microsoft.Office.Interop.Word.WdDefaultFilePath)myPath); }
    public WdMeasurementUnits MeasurementUnit { get { return (WdMeasurementUnits)m_Raw.MeasurementUnit; } set { m_Raw.MeasurementUnit = (Microsoft.Office.Interop.Word.WdMeasurementUnits)value; } }
    public bool AutoWordSelection { get { return m_Raw.AutoWordSelection; } set { m_Raw.AutoWordSelection = value; } }
    public bool SavePropertiesPrompt { get { return m_Raw.SavePropertiesPrompt; } set { m_Raw.SavePropertiesPrompt = value; } }
    public bool SaveNormalPrompt { get { return m_Raw.SaveNormalPrompt; } set { m_Raw.SaveNormalPrompt = value; } }
  }
  public class Document
  {
		/// <summary>
		/// The variable containing the GUID in a table master.
		/// </summary>
		private const string VariableNameGUID = "SWIFT.StyleMap.GUID";

		/// <summary>
		/// The document ID. This persists with table masters, even when the document is closed.
		/// This field is null if the document does not have an ID.
		/// </summary>
		private string m_DocID;

    private EntryGuard m_Pool;
    private Microsoft.Office.Interop.Word.Document m_Raw;

    /// <summary>
    /// This constructor is public, unlike the other wrappers, but it still registers the new
    /// wrapper in the pool under its raw document.
    /// </summary>
    public Document(EntryGuard pool, Microsoft.Office.Interop.Word.Document raw)
    {
      m_Pool = pool;
      m_Raw = raw;
      m_Pool.Add(this, raw);
    }

    internal static Document Wrap(EntryGuard pool, Microsoft.Office.Interop.Word.Document raw)
    {
      if (pool.Contains(raw))
      {
        return (Document)pool.GetWrapper(raw);
      }
      return new Document(pool, raw);
    }


    public Microsoft.Office.Interop.Word.WdSaveFormat SaveFormat { get { return (Microsoft.Office.Interop.Word.WdSaveFormat)m_Raw.SaveFormat; } }
    /// <summary>
    /// The "as" cast yields null instead of throwing when Word's property object is not the core
    /// DocumentProperties interface. That null is then passed to Wrap.
    /// </summary>
    public DocumentProperties BuiltInDocumentProperties { get { return DocumentProperties.Wrap(m_Pool, m_Raw.BuiltInDocumentProperties as Microsoft.Office.Core.DocumentProperties); } }
    public DocumentProperties CustomDocumentProperties { get { return DocumentProperties.Wrap(m_Pool, m_Raw.CustomDocumentProperties as Microsoft.Office.Core.DocumentProperties); } }
    public StoryRanges StoryRanges { get { return StoryRanges.Wrap(m_Pool, m_Raw.StoryRanges); } }
    public InlineShapes InlineShapes { get { return InlineShapes.Wrap(m_Pool, m_Raw.InlineShapes); } }
    public Shapes Shapes { get { return Shapes.Wrap(m_Pool, m_Raw.Shapes); } }
    public Sections Sections { get { return Sections.Wrap(m_Pool, m_Raw.Sections); } }
    public Characters Characters { get { return Characters.Wrap(m_Pool, m_Raw.Characters); } }
    public Range Content { get { return Range.Wrap(m_Pool, m_Raw.Content); } }
    public Styles Styles { get { return Styles.Wrap(m_Pool, m_Raw.Styles); } }

    public void Close(ref object SaveChanges, ref object OriginalFormat, ref object RouteDocument) { m_Raw.Close(ref SaveChanges, ref OriginalFormat, ref RouteDocument); }

    /// <summary>
    /// Tries the read up to 10 times, sleeping 100 ms after each failure, so a document that keeps
    /// failing blocks for about one second. A result of false can mean either unsaved or
    /// unreadable.
    /// </summary>
    public bool Saved
    {
      get
      {
        int retryCount;
        bool result;

        // Get.
        for (retryCount = 0; retryCount < 10; retryCount++)
        {
          try
          {
            result = m_Raw.Saved;
            return result;
          }
          catch
          {
            Thread.Sleep(100);
            continue;
          }
        }
        return false;
      }
      // The setter has no retry, so a failing write throws to the caller.
      set { m_Raw.Saved = value; }
    }
    /// <summary>
    /// Returns true after a successful save. The single HRESULT that the code marks as a cancelled
    /// save dialog returns false, and every other COMException is rethrown.
    /// </summary>
    public bool Save()
    {
      // Save and set Saved (which hopefully won't hurt).
      try
      {
        m_Raw.Save();
        // This goes through the property's setter, so a failure here is handled as a thrown
        // COMException like one from Save.
        Saved = true;

        return true;
      }
      catch (COMException ex)
      {
        if (ex.HResult == -2146824090)    //  User cancelled save dialog
        {
          return false;
        }
        else
        {
          throw ex;
        }
      }
    }
    public void SaveAs(ref object FileName, ref object FileFormat, ref object LockComments, ref object Password, ref object AddToRecentFiles, ref object WritePassword, ref object ReadOnlyRecommended, ref object EmbedTrueTypeFonts, ref object SaveNativePictureFormat, ref object SaveFormsData, ref object SaveAsAOCELetter, ref object Encoding, ref object InsertLineBreaks, ref object AllowSubstitutions, ref object LineEnding, ref object AddBiDiMarks)
    {
      // Save.
      m_Raw.SaveAs(ref FileName, ref FileFormat, ref LockComments, ref Password, ref AddToRecentFiles, ref WritePassword, ref ReadOnlyRecommended, ref EmbedTrueTypeFonts, ref SaveNativePictureFormat, ref SaveFormsData, ref SaveAsAOCELetter, ref Encoding, ref InsertLineBreaks, ref AllowSubstitutions, ref LineEnding, ref AddBiDiMarks);
      // Saved is set only after SaveAs returns, so a failed SaveAs leaves the flag as it was.
      Saved = true;
    }
    public string FullName { get { return m_Raw.FullName; } }
    public string Name { get { return m_Raw.Name; } }
    /// <summary>
    /// The cast throws if the attached template object is not a Word Template.
    /// </summary>
    public Template get_AttachedTemplate() { return Template.Wrap(m_Pool, (Microsoft.Office.Interop.Word.Template)m_Raw.get_AttachedTemplate()); }
    public Window ActiveWindow { get { return Window.Wrap(m_Pool, m_Raw.ActiveWindow); } }
    /// <summary>
    /// The document's own window, also when another window is the active one.
    /// </summary>
    public Window MainWindow { get { return ActiveWindow; } }
    /// <summary>
    /// Attaches the template at this path; null detaches the attached one.
    /// </summary>
    public void set_AttachedTemplate(ref object Template) { m_Raw.set_AttachedTemplate(ref Template); }
    public void UpdateStyles() { m_Raw.UpdateStyles(); }


    #region Doc GUID

    /// <summary>
    /// Gets the variable value from the variables, or returns null if not found.
    /// </summary>
    /// <param name="name">The name of the variable.</param>
    /// <returns>The value of the variable, or null if not found.</returns>
    private string GetVariableValue( string name )
    {
      // Scans the variables in order with an exact, case-sensitive name match and stops at the
      // first hit. Each variable visited is released, and then the collection is released.
      string result = null;
      Microsoft.Office.Interop.Word.Variables vars = m_Raw.Variables;

      foreach ( Microsoft.Office.Interop.Word.Variable v in vars )
      {
        if ( v.Name == name )
        {
          result = v.Value;
          if (Marshal.IsComObject( v )) Marshal.ReleaseComObject( v );

          break;
        }

        if (Marshal.IsComObject( v )) Marshal.ReleaseComObject( v );
      }

      if (Marshal.IsComObject( vars )) Marshal.ReleaseComObject( vars );

      return result;
    }

    /// <summary>
    /// Gets or sets the document ID.
    /// This method involves COM object creation, so use sparingly.
    /// </summary>
    public string DocID
    {
      get
      {
        if ( m_DocID == null )
        {
          // Only a non-null value stays cached, so a document without the variable is scanned
          // again on every read.
          m_DocID = GetVariableValue( VariableNameGUID );
        }

        return m_DocID;
      }

      set
      {
        // The cache is updated after the write, so if Add fails (as it does for a name the
        // document already has) the getter still returns what the document holds.
        object obj = value;
        // The lock is per wrapper. Since Wrap hands out one wrapper per raw document, DocID writes
        // to the same document through the pool are serialised.
        lock ( oLock )                 //  so never saves without old value of saved flag.
        {
          // The Saved flag is read before the variable is added and restored afterwards, so
          // writing the ID does not by itself mark the document as changed.
          bool s = m_Raw.Saved;
          Microsoft.Office.Interop.Word.Variables vars = m_Raw.Variables;
          vars.Add( VariableNameGUID, ref obj );
          if (Marshal.IsComObject( vars )) Marshal.ReleaseComObject( vars );
          m_Raw.Saved = s;
        }
        // This line is reached only if Add did not throw, so the cache never holds a value the
        // document failed to store.
        m_DocID = value;
      }
    }
		#endregion
		/// <summary>
		/// The lock object is created with each wrapper and is used only by the DocID setter.
		/// </summary>
		private object oLock = new object();

  }
}
