namespace SWIFT.Word
{
    
    
    public enum WdSaveFormat
    {
        /// <summary>
        /// Implicit values continue from the one before, so wdFormatText is 2 and wdFormatPDF is
        /// 17; the values must match Word's save format constants.
        /// </summary>
        wdFormatDocument = 0,
        wdFormatDocument97 = 0,
        wdFormatTemplate = 1,
        wdFormatTemplate97 = 1,
        wdFormatText,
        wdFormatTextLineBreaks,
        wdFormatDOSText,
        wdFormatDOSTextLineBreaks,
        wdFormatRTF,
        wdFormatUnicodeText,
        wdFormatEncodedText = 7,
        wdFormatHTML,
        wdFormatWebArchive,
        wdFormatFilteredHTML,
        wdFormatXML,
        wdFormatXMLDocument,
        wdFormatXMLDocumentMacroEnabled,
        wdFormatXMLTemplate,
        wdFormatXMLTemplateMacroEnabled,
        /// <summary>
        /// Its value is 16, as counted from wdFormatEncodedText.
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
