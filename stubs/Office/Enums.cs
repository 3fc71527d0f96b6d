// Stand-in for Word's object model (Microsoft.Office.Interop.Word): the enumerations the add-in and the
// model use, with Word's own numeric values.
namespace Microsoft.Office.Interop.Word
{
    /// <summary>
    /// Holds only some of Word's save formats, with Word's own values; Word's enumeration also has
    /// others, such as wdFormatRTF (6) and wdFormatPDF (17).
    /// </summary>
    public enum WdSaveFormat
    {
        wdFormatDocument = 0,
        wdFormatDocument97 = 0,
        wdFormatTemplate = 1,
        wdFormatTemplate97 = 1,
        wdFormatText = 2,
        wdFormatXMLDocument = 12,
        wdFormatXMLTemplate = 14,
        wdFormatDocumentDefault = 16,
    }

    public enum WdStyleType
    {
        wdStyleTypeParagraph = 1,
        wdStyleTypeCharacter = 2,
        wdStyleTypeTable = 3,
        wdStyleTypeList = 4,
    }

    public enum WdUnits
    {
        wdCharacter = 1,
        wdWord = 2,
        wdStory = 6,
    }

    public enum WdMovementType
    {
        wdMove = 0,
        wdExtend = 1,
    }

    public enum WdViewType
    {
        wdNormalView = 1,
        wdPrintView = 3,
    }

    public enum WdDefaultFilePath
    {
        wdDocumentsPath = 0,
        wdUserTemplatesPath = 2,
        wdStartupPath = 8,
    }

    public enum WdMeasurementUnits
    {
        wdInches = 0,
    }

    public enum WdParagraphAlignment
    {
        wdAlignParagraphLeft = 0,
    }

    public enum WdOutlineLevel
    {
        wdOutlineLevelBodyText = 10,
    }

    public enum WdUnderline
    {
        wdUnderlineNone = 0,
    }

    public enum WdColor
    {
        wdColorAutomatic = -16777216,
    }

    public enum WdHeaderFooterIndex
    {
        wdHeaderFooterPrimary = 1,
    }

    public enum WdStoryType
    {
        wdMainTextStory = 1,
        wdPrimaryHeaderStory = 7,
        wdPrimaryFooterStory = 9,
    }

    public enum WdSaveOptions
    {
        wdDoNotSaveChanges = 0,
    }

    /// <summary>The type SWIFT's DocumentProperties.Item names; no code names a value.</summary>
    public enum WdBuiltInProperty
    {
    }
}
