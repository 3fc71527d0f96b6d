// Stand-in for Word's object model (Microsoft.Office.Interop.Word): the enumerations the add-in and the
// model use, with Word's own numeric values.
namespace Microsoft.Office.Interop.Word
{
    public enum WdSaveFormat
    {
        wdFormatDocument = 0,
        wdFormatDocument97 = 0,
        wdFormatTemplate = 1,
        wdFormatTemplate97 = 1,
        wdFormatText = 2,
        wdFormatXMLDocument = 12,
        wdFormatXMLDocumentMacroEnabled = 13,
        wdFormatXMLTemplate = 14,
        wdFormatXMLTemplateMacroEnabled = 15,
        wdFormatDocumentDefault = 16,
    }

    public enum WdStyleType
    {
        wdStyleTypeParagraph = 1,
        wdStyleTypeCharacter = 2,
        wdStyleTypeTable = 3,
        wdStyleTypeList = 4,
        wdStyleTypeParagraphOnly = 5,
        wdStyleTypeLinked = 6,
    }

    public enum WdUnits
    {
        wdCharacter = 1,
        wdWord = 2,
        wdSentence = 3,
        wdParagraph = 4,
        wdLine = 5,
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
        wdProgramPath = 9,
        wdTempFilePath = 13,
        wdCurrentFolderPath = 14,
    }

    public enum WdMeasurementUnits
    {
        wdInches = 0,
    }

    public enum WdParagraphAlignment
    {
        wdAlignParagraphLeft = 0,
        wdAlignParagraphCenter = 1,
        wdAlignParagraphRight = 2,
        wdAlignParagraphJustify = 3,
        wdAlignParagraphDistribute = 4,
        wdAlignParagraphJustifyMed = 5,
        wdAlignParagraphJustifyHi = 7,
        wdAlignParagraphJustifyLow = 8,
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
        wdColorBlack = 0,
        wdColorBlue = 16711680,
        wdColorTurquoise = 16776960,
        wdColorBrightGreen = 65280,
        wdColorPink = 16711935,
        wdColorRed = 255,
        wdColorYellow = 65535,
        wdColorWhite = 16777215,
        wdColorDarkBlue = 8388608,
        wdColorTeal = 8421376,
        wdColorGreen = 32768,
        wdColorViolet = 8388736,
        wdColorDarkRed = 128,
        wdColorDarkYellow = 32896,
        wdColorBrown = 13209,
        wdColorOliveGreen = 13107,
        wdColorDarkGreen = 13056,
        wdColorDarkTeal = 6697728,
        wdColorIndigo = 10040115,
        wdColorOrange = 26367,
        wdColorBlueGray = 10053222,
        wdColorLightOrange = 39423,
        wdColorLime = 52377,
        wdColorSeaGreen = 6723891,
        wdColorAqua = 13421619,
        wdColorLightBlue = 16737843,
        wdColorGold = 52479,
        wdColorSkyBlue = 16763904,
        wdColorPlum = 6697881,
        wdColorRose = 13408767,
        wdColorTan = 10079487,
        wdColorLightYellow = 10092543,
        wdColorLightGreen = 13434828,
        wdColorLightTurquoise = 16777164,
        wdColorPaleBlue = 16764057,
        wdColorLavender = 16751052,
        wdColorGray05 = 15987699,
        wdColorGray10 = 15132390,
        wdColorGray125 = 14737632,
        wdColorGray15 = 14277081,
        wdColorGray20 = 13421772,
        wdColorGray25 = 12632256,
        wdColorGray30 = 11776947,
        wdColorGray35 = 10921638,
        wdColorGray375 = 10526880,
        wdColorGray40 = 10066329,
        wdColorGray45 = 9211020,
        wdColorGray50 = 8421504,
        wdColorGray55 = 7566195,
        wdColorGray60 = 6710886,
        wdColorGray625 = 6316128,
        wdColorGray65 = 5855577,
        wdColorGray70 = 5000268,
        wdColorGray75 = 4210752,
        wdColorGray80 = 3355443,
        wdColorGray85 = 2500134,
        wdColorGray875 = 2105376,
        wdColorGray90 = 1644825,
        wdColorGray95 = 789516,
    }

    public enum WdHeaderFooterIndex
    {
        wdHeaderFooterPrimary = 1,
        wdHeaderFooterFirstPage = 2,
        wdHeaderFooterEvenPages = 3,
    }

    public enum WdStoryType
    {
        wdMainTextStory = 1,
        wdEvenPagesHeaderStory = 6,
        wdPrimaryHeaderStory = 7,
        wdEvenPagesFooterStory = 8,
        wdPrimaryFooterStory = 9,
        wdFirstPageHeaderStory = 10,
        wdFirstPageFooterStory = 11,
    }

    public enum WdNumberType
    {
        wdNumberParagraph = 1,
    }

    public enum WdSaveOptions
    {
        wdDoNotSaveChanges = 0,
        wdSaveChanges = -1,
        wdPromptToSaveChanges = -2,
    }

    /// <summary>The type SWIFT's DocumentProperties.Item names; no code names a value.</summary>
    public enum WdBuiltInProperty
    {
    }
}
