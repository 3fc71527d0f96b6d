namespace SWIFT.Word
{
    
    
    public enum WdSaveFormat
    {
        /// <summary>
        /// Implicit values continue from 1, so wdFormatTemplate is 2 and wdFormatPDF is 17; the
        /// order must match Word's save format constants.
        /// </summary>
        wdFormatDocument = 0,
        wdFormatDocument97 = 1,
        wdFormatTemplate,
        wdFormatTemplate97,
        wdFormatText,
        wdFormatTextLineBreaks,
        wdFormatDOSText,
        wdFormatDOSTextLineBreaks,
        wdFormatRTF,
        wdFormatUnicodeText,
        wdFormatEncodedText,
        wdFormatHTML,
        wdFormatWebArchive,
        wdFormatFilteredHTML,
        wdFormatXML,
        wdFormatXMLDocument,
        wdFormatXMLDocumentMacroEnabled,
        wdFormatXMLTemplate,
        wdFormatXMLTemplateMacroEnabled,
        /// <summary>
        /// Its value is 16, as counted from wdFormatDocument97.
        /// </summary>
        wdFormatDocumentDefault,
        wdFormatPDF,
        wdFormatXPS,
        wdFormatFlatXML,
        wdFormatFlatXMLMacroEnabled,
        wdFormatFlatXMLTemplate,
        wdFormatFlatXMLTemplateMacroEnabled,
        wdFormatOpenDocumentText,
        wdFormatStrictOpenXMLDocument,
    }
    
}
