using System.Xml;
using System.Runtime.InteropServices;
using System.Globalization;

namespace TorleRen
{
    #region IPrintBrailleDoc
    /// <summary>
    /// IPrintBrailleDoc is exposed to the caller as an Automation interface.
    /// </summary>
    [ComVisible(true), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IPrintBrailleDoc
    {
        /// <summary>
        /// Gets the braille page layout object.
        /// </summary>
        /// <value>The braille page layout.</value>
        IPrintBrailleDocPageLayout BraillePageLayout { get; }
        
        /// <summary>
        /// Gets the print page layout object.
        /// </summary>
        /// <value>The print page layout.</value>
        IPrintBrailleDocPageLayout PrintPageLayout { get; }
        
        /// <summary>
        /// Gets the rules which apply to this doc only.
        /// </summary>
        /// <value>The rules.</value>
        IPrintBrailleDocTranscriptionRules Rules { get; }
        
        /// <summary>
        /// Gets the template used to apply properties to this document.
        /// </summary>
        /// <value>The template.</value>
        string Template { get; }
        
        /// <summary>
        /// Gets the document's original type.
        /// </summary>
        /// <value>0 for braille; 1 for print</value>
        int OriginalDocType { get; }
        
        /// <summary>
        /// Imports the XML node into this document.
        /// </summary>
        /// <param name="node">The XML node.</param>
        /// <param name="bClearDoc">if <c>true</c>, the existing document contents
        /// are cleared first.</param>
        /// <param name="strXSLTFile">Optional XSLT specification file.</param>
        /// <param name="strXMLMap">Optional XML mapping file.</param>
        /// <param name="bDaisy">if <c>true</c>, the content for this node is a DAISY
        /// XHTML DTBook string.</param>
        bool ImportXML(XmlNode node, bool bClearDoc, string strXSLTFile, string strXMLMap, bool bDaisy);
        
        /// <summary>
        /// Gets the formatted braille.
        /// </summary>
        /// <param name="bUpperCase">if <c>true</c>, braille cells are in the
        /// upper plane.</param>
        string GetFormattedBraille(bool bUpperCase);
        
        /// <summary>
        /// Gets the formatted braille.
        /// </summary>
        string GetFormattedBraille();
        
        /// <summary>
        /// Gets the formatted braille page count.
        /// </summary>
        int GetFormattedBraillePageCount();
        
        /// <summary>
        /// Gets the formatted print.
        /// </summary>
        string GetFormattedPrint();
        
        /// <summary>
        /// Gets the formatted print page count.
        /// </summary>
        int GetFormattedPrintPageCount();
        
        /// <summary>
        /// Gets the cursor page (the page number where the current cursor position
        /// exists).
        /// </summary>
        /// <value>The cursor page.</value>
        uint CursorPage { get; }

        /// <summary>
        /// Translates print to braille.
        /// </summary>
        /// <param name="strPrtInBrlOut">The print text to translate.</param>
        /// <param name="bUpperCase">if <c>true</c>, translate in upper cell plane.</param>
        string TranslateToBraille(string strPrtInBrlOut, bool bUpperCase);
        
        /// <summary>
        /// Translates print to braille.
        /// </summary>
        /// <param name="strPrtInBrlOut">The print text to translate.</param>
        string TranslateToBraille(string strPrtInBrlOut);
        
        /// <summary>
        /// Translates braille to print.
        /// </summary>
        /// <param name="strBrlInPrtOut">The braille text to translate.</param>
        string TranslateToPrint(string strBrlInPrtOut);
        
        /// <summary>
        /// Closes this document.
        /// </summary>
        void Close();
        
        /// <summary>
        /// Sends the formatted braille of this document to the
        /// default braille embosser.
        /// </summary>
        bool Emboss();
        
        /// <summary>
        /// Prints the document to the default print device.
        /// </summary>
        /// <param name="bAsInkBraille">if <c>true</c>, prints in ink braille.</param>
        /// <param name="bIncludeInterline">if <c>true</c>, includes interline braille in
        /// the output.</param>
        bool Print(bool bAsInkBraille, bool bIncludeInterline);
    }
    #endregion

    #region IPrintBrailleDocPageLayout
    /// <summary>
    /// IPrintBrailleDocPageLayout for the .NET server implementation.
    /// </summary>
    public interface IPrintBrailleDocPageLayout
    {
        /// <summary>
        /// Gets or sets the width of the page.
        /// </summary>
        /// <value>The width of the page.</value>
        int CharacterWidth { get; set; }
        
        /// <summary>
        /// Gets or sets the height of the page.
        /// </summary>
        /// <value>The height of the page.</value>
        int LineHeight { get; set; }
    }
    #endregion

    #region IPrintBrailleDocTranscriptionRules
    /// <summary>
    /// IPrintBrailleDocTranscriptionRules interface for the .NET server implementation.
    /// Gets the transcription rules for this document.
    /// </summary>
    public interface IPrintBrailleDocTranscriptionRules
    {
        /// <summary>
        /// Gets or sets the base contraction level.
        /// </summary>
        /// <value>The base contraction level.</value>
        GRADE BaseContractionLevel { get; set; }

        /// <summary>
        /// Gets or sets the culture info.
        /// </summary>
        /// <value>The culture info.</value>
        CultureInfo CultureInfo { get; set; }
    }
    #endregion

}
