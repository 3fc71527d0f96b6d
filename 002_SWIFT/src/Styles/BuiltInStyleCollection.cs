/*
 * Builds a fixed table of built-in styles keyed by style name, then serves lookups by exact name.
 * The constructor registers each style through Add(BuiltInStyle), which files it under its own
 * Name, so every key equals the Name of the style stored under it. The first block takes its
 * indices from BuiltInStyleIndex members, and the rest get consecutive integers from a local
 * counter. Inserts, replacements and removals of present keys pass through the DictionaryBase
 * hooks at the bottom of the class. These throw DBTException unless the key is a string, the value
 * is exactly a BuiltInStyle and the two names agree. The backing store is a Hashtable, so a
 * repeated name throws and enumeration does not follow registration order.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace SWIFT.Styles
{
    /// <summary>
    /// Subclasses the non-generic DictionaryBase, so storage is an inner Hashtable reached through
    /// the protected Dictionary property. Count, Clear and GetEnumerator come from the base class,
    /// and enumeration yields DictionaryEntry pairs rather than BuiltInStyle objects. The typed
    /// members below only cast and forward to that inner dictionary, so all rule enforcement sits
    /// in the override hooks.
    /// </summary>
    public class BuiltInStyleCollection : System.Collections.DictionaryBase
    {
        /// <summary>
        /// Runs the whole registration list on every construction, so each instance holds its own
        /// BuiltInStyle objects. If two calls used the same Name, the second Add would throw from
        /// the Hashtable and the constructor would fail. Order matters only for the counter-based
        /// block further down, where each entry's index depends on how many lines precede it.
        /// </summary>
        public BuiltInStyleCollection()
        {
            // Entries from here through Plain Text take their index from named BuiltInStyleIndex
            // members. Their numeric values therefore come from that enum and not from their
            // position in this list, and reordering these lines changes nothing.
            Add(new BuiltInStyle("Normal", BuiltInStyleIndex.stiNormal, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("Heading 1", BuiltInStyleIndex.stiLev1, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("Heading 2", BuiltInStyleIndex.stiLev2, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("Heading 3", BuiltInStyleIndex.stiLev3, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("Heading 4", BuiltInStyleIndex.stiLev4, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("Heading 5", BuiltInStyleIndex.stiLev5, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("Heading 6", BuiltInStyleIndex.stiLev6, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("Heading 7", BuiltInStyleIndex.stiLev7, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("Heading 8", BuiltInStyleIndex.stiLev8, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("Heading 9", BuiltInStyleIndex.stiLev9, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("Index 1", BuiltInStyleIndex.stiIndex1, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("Index 2", BuiltInStyleIndex.stiIndex2, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("Index 3", BuiltInStyleIndex.stiIndex3, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("Index 4", BuiltInStyleIndex.stiIndex4, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("Index 5", BuiltInStyleIndex.stiIndex5, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("Index 6", BuiltInStyleIndex.stiIndex6, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("Index 7", BuiltInStyleIndex.stiIndex7, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("Index 8", BuiltInStyleIndex.stiIndex8, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("Index 9", BuiltInStyleIndex.stiIndex9, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("TOC 1", BuiltInStyleIndex.stiToc1, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("TOC 2", BuiltInStyleIndex.stiToc2, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("TOC 3", BuiltInStyleIndex.stiToc3, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("TOC 4", BuiltInStyleIndex.stiToc4, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("TOC 5", BuiltInStyleIndex.stiToc5, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("TOC 6", BuiltInStyleIndex.stiToc6, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("TOC 7", BuiltInStyleIndex.stiToc7, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("TOC 8", BuiltInStyleIndex.stiToc8, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("TOC 9", BuiltInStyleIndex.stiToc9, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("Normal Indent", BuiltInStyleIndex.stiNormIndent, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("Footnote Text", BuiltInStyleIndex.stiFtnText, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("Annotation Text", BuiltInStyleIndex.stiAtnText, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("Header", BuiltInStyleIndex.stiHeader, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("Footer", BuiltInStyleIndex.stiFooter, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("Index Heading", BuiltInStyleIndex.stiIndexHeading, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("Caption", BuiltInStyleIndex.stiCaption, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("Table of Figures", BuiltInStyleIndex.stiToCaption, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("Envelope Address", BuiltInStyleIndex.stiEnvAddr, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("Envelope Return", BuiltInStyleIndex.stiEnvRet, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("Footnote Reference", BuiltInStyleIndex.stiFtnRef, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("Annotation Reference", BuiltInStyleIndex.stiAtnRef, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("Line Number", BuiltInStyleIndex.stiLnn, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("Page Number", BuiltInStyleIndex.stiPgn, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("Endnote Reference", BuiltInStyleIndex.stiEdnRef, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("Endnote Text", BuiltInStyleIndex.stiEdnText, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("Table of Authorities", BuiltInStyleIndex.stiToa, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("Macro Text", BuiltInStyleIndex.stiMacro, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("TOA Heading", BuiltInStyleIndex.stiToaHeading, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("List", BuiltInStyleIndex.stiList, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("List Bullet", BuiltInStyleIndex.stiListBullet, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("List Number", BuiltInStyleIndex.stiListNumber, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("List 2", BuiltInStyleIndex.stiList2, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("List 3", BuiltInStyleIndex.stiList3, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("List 4", BuiltInStyleIndex.stiList4, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("List 5", BuiltInStyleIndex.stiList5, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("List Bullet 2", BuiltInStyleIndex.stiListBullet2, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("List Bullet 3", BuiltInStyleIndex.stiListBullet3, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("List Bullet 4", BuiltInStyleIndex.stiListBullet4, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("List Bullet 5", BuiltInStyleIndex.stiListBullet5, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("List Number 2", BuiltInStyleIndex.stiListNumber2, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("List Number 3", BuiltInStyleIndex.stiListNumber3, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("List Number 4", BuiltInStyleIndex.stiListNumber4, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("List Number 5", BuiltInStyleIndex.stiListNumber5, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("Title", BuiltInStyleIndex.stiTitle, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("Closing", BuiltInStyleIndex.stiClosing, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("Signature", BuiltInStyleIndex.stiSignature, StyleMapStyleType.STYLE_TYPE_PARA));
            // Default Paragraph Font is the only entry in the whole list tagged STYLE_TYPE_UNKNOWN
            // rather than a paragraph or character type.
            Add(new BuiltInStyle("Default Paragraph Font", BuiltInStyleIndex.stiNormalChar, StyleMapStyleType.STYLE_TYPE_UNKNOWN));
            Add(new BuiltInStyle("Body Text", BuiltInStyleIndex.stiBodyText, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("Body Text Indent", BuiltInStyleIndex.stiBodyTextIndent, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("List Continue", BuiltInStyleIndex.stiListCont, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("List Continue 2", BuiltInStyleIndex.stiListCont2, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("List Continue 3", BuiltInStyleIndex.stiListCont3, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("List Continue 4", BuiltInStyleIndex.stiListCont4, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("List Continue 5", BuiltInStyleIndex.stiListCont5, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("Message Header", BuiltInStyleIndex.stiMsgHeader, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("Subtitle", BuiltInStyleIndex.stiSubtitle, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("Salutation", BuiltInStyleIndex.stiSalutation, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("Date", BuiltInStyleIndex.stiDate, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("Body Text First Indent", BuiltInStyleIndex.stiBodyText1I, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("Body Text First Indent 2", BuiltInStyleIndex.stiBodyText1I2, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("Note Heading", BuiltInStyleIndex.stiNoteHeading, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("Body Text 2", BuiltInStyleIndex.stiBodyText2, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("Body Text 3", BuiltInStyleIndex.stiBodyText3, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("Body Text Indent 2", BuiltInStyleIndex.stiBodyTextInd2, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("Body Text Indent 3", BuiltInStyleIndex.stiBodyTextInd3, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("Block Text", BuiltInStyleIndex.stiBlockQuote, StyleMapStyleType.STYLE_TYPE_PARA));
            // Hyperlink, Followed Hyperlink, Strong and Emphasis are the only entries registered
            // as STYLE_TYPE_CHAR. Every other entry except Default Paragraph Font, including the
            // whole counter-based block below, is registered as STYLE_TYPE_PARA.
            Add(new BuiltInStyle("Hyperlink", BuiltInStyleIndex.stiHyperlink, StyleMapStyleType.STYLE_TYPE_CHAR));
            Add(new BuiltInStyle("Followed Hyperlink", BuiltInStyleIndex.stiHyperlinkFollowed, StyleMapStyleType.STYLE_TYPE_CHAR));
            Add(new BuiltInStyle("Strong", BuiltInStyleIndex.stiStrong, StyleMapStyleType.STYLE_TYPE_CHAR));
            Add(new BuiltInStyle("Emphasis", BuiltInStyleIndex.stiEmphasis, StyleMapStyleType.STYLE_TYPE_CHAR));
            Add(new BuiltInStyle("Document Map", BuiltInStyleIndex.stiNavPane, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("Plain Text", BuiltInStyleIndex.stiPlainText, StyleMapStyleType.STYLE_TYPE_PARA));
            // From here on, the index is a local counter rather than an enum member, and it is
            // passed as the index argument to the BuiltInStyle constructor. Because each call
            // pre-increments, the first style below receives 91 and each following line adds one.
            // The last entry ends at 299.
            int i = 90;
            // E-mail Signature receives 91 because ++i increments before the value is read.
            // Writing i++ instead would give this entry 90 and move every entry below down by one.
            Add(new BuiltInStyle("E-mail Signature", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            // Placeholder names of the form ??msoStyleN?? carry the same N that the counter
            // assigns at that line, here 92. The name and the index agree only while every line
            // keeps its position. Inserting or deleting a line anywhere in this block shifts the
            // index of every later entry and breaks that match.
            Add(new BuiltInStyle("??msoStyle92??", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("??msoStyle93??", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            // Named entries are interleaved with placeholders. Normal (Web) gets 94, following the
            // placeholders at 92 and 93, and the HTML entries after it run from 95 to 104.
            Add(new BuiltInStyle("Normal (Web)", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("HTML Acronym", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("HTML Address", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("HTML Site", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("HTML Code", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("HTML Definition", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("HTML Keyboard", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("HTML Preformatted", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("HTML Sample", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("HTML Typewriter", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("HTML Variable", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            // Table Normal takes 105, which is why the placeholder on the next line is numbered
            // 106.
            Add(new BuiltInStyle("Table Normal", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("??msoStyle106??", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            // No List takes 107, and the three list-numbering names that follow take 108, 109 and
            // 110.
            Add(new BuiltInStyle("No List", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("1 / a / i", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("1 / 1.1 / 1.1.1", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("Article / Section", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            // The table entries form one continuous run. Table Simple 1 to 3 take 111 to 113,
            // Classic 114 to 117, Colorful 118 to 120 and Columns 121 to 125.
            Add(new BuiltInStyle("Table Simple 1", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("Table Simple 2", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("Table Simple 3", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("Table Classic 1", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("Table Classic 2", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("Table Classic 3", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("Table Classic 4", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("Table Colorful 1", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("Table Colorful 2", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("Table Colorful 3", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("Table Columns 1", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("Table Columns 2", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("Table Columns 3", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("Table Columns 4", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("Table Columns 5", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            // Table Grid 1 to 8 take 126 to 133 and are separate keys from the plain "Table Grid"
            // entry further down. Keys are compared as whole strings, so these names do not
            // collide.
            Add(new BuiltInStyle("Table Grid 1", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("Table Grid 2", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("Table Grid 3", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("Table Grid 4", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("Table Grid 5", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("Table Grid 6", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("Table Grid 7", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("Table Grid 8", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("Table List 1", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("Table List 2", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("Table List 3", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("Table List 4", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("Table List 5", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("Table List 6", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("Table List 7", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("Table List 8", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            // Table 3D effects 1 to 3 take 142 to 144, and the named table entries continue up to
            // Table Web 3 at 152.
            Add(new BuiltInStyle("Table 3D effects 1", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("Table 3D effects 2", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("Table 3D effects 3", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("Table Contemporary", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("Table Elegant", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("Table Professional", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("Table Subtle 1", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("Table Subtle 2", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("Table Web 1", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("Table Web 2", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("Table Web 3", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("Acetate", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            // The plain Table Grid entry takes 154 and Table Theme takes 155. That makes the
            // placeholder on the line after Table Theme 156, consistent with its name.
            Add(new BuiltInStyle("Table Grid", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("Table Theme", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("??msoStyle156??", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            // No Spacing takes 157, the only named entry between the placeholders at 156 and 158.
            Add(new BuiltInStyle("No Spacing", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("??msoStyle158??", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("??msoStyle159??", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("??msoStyle160??", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("??msoStyle161??", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("??msoStyle162??", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("??msoStyle163??", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("??msoStyle164??", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("??msoStyle165??", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("??msoStyle166??", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("??msoStyle167??", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("??msoStyle168??", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("??msoStyle169??", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("??msoStyle170??", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("??msoStyle171??", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("??msoStyle172??", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("??msoStyle173??", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("??msoStyle174??", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("??msoStyle175??", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("??msoStyle176??", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("??msoStyle177??", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("??msoStyle178??", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            // List Paragraph, Quote and Intense Quote take 179, 180 and 181, the last named
            // entries in the list.
            Add(new BuiltInStyle("List Paragraph", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("Quote", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("Intense Quote", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            // From ??msoStyle182?? to ??msoStyle299?? the list is an unbroken run of placeholders,
            // 118 entries in all. Each one is a paragraph style whose index equals the number in
            // its name.
            Add(new BuiltInStyle("??msoStyle182??", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("??msoStyle183??", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("??msoStyle184??", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("??msoStyle185??", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("??msoStyle186??", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("??msoStyle187??", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("??msoStyle188??", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("??msoStyle189??", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("??msoStyle190??", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("??msoStyle191??", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("??msoStyle192??", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("??msoStyle193??", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("??msoStyle194??", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("??msoStyle195??", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("??msoStyle196??", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("??msoStyle197??", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("??msoStyle198??", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("??msoStyle199??", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("??msoStyle200??", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("??msoStyle201??", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("??msoStyle202??", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("??msoStyle203??", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("??msoStyle204??", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("??msoStyle205??", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("??msoStyle206??", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("??msoStyle207??", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("??msoStyle208??", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("??msoStyle209??", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("??msoStyle210??", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("??msoStyle211??", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("??msoStyle212??", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("??msoStyle213??", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("??msoStyle214??", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("??msoStyle215??", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("??msoStyle216??", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("??msoStyle217??", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("??msoStyle218??", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("??msoStyle219??", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("??msoStyle220??", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("??msoStyle221??", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("??msoStyle222??", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("??msoStyle223??", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("??msoStyle224??", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("??msoStyle225??", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("??msoStyle226??", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("??msoStyle227??", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("??msoStyle228??", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("??msoStyle229??", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("??msoStyle230??", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("??msoStyle231??", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("??msoStyle232??", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("??msoStyle233??", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("??msoStyle234??", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("??msoStyle235??", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("??msoStyle236??", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("??msoStyle237??", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("??msoStyle238??", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("??msoStyle239??", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("??msoStyle240??", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("??msoStyle241??", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("??msoStyle242??", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("??msoStyle243??", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("??msoStyle244??", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("??msoStyle245??", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("??msoStyle246??", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("??msoStyle247??", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("??msoStyle248??", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("??msoStyle249??", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("??msoStyle250??", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("??msoStyle251??", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("??msoStyle252??", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("??msoStyle253??", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("??msoStyle254??", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("??msoStyle255??", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("??msoStyle256??", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("??msoStyle257??", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("??msoStyle258??", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("??msoStyle259??", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("??msoStyle260??", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("??msoStyle261??", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("??msoStyle262??", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("??msoStyle263??", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("??msoStyle264??", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("??msoStyle265??", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("??msoStyle266??", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("??msoStyle267??", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("??msoStyle268??", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("??msoStyle269??", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("??msoStyle270??", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("??msoStyle271??", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("??msoStyle272??", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("??msoStyle273??", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("??msoStyle274??", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("??msoStyle275??", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("??msoStyle276??", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("??msoStyle277??", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("??msoStyle278??", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("??msoStyle279??", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("??msoStyle280??", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("??msoStyle281??", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("??msoStyle282??", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("??msoStyle283??", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("??msoStyle284??", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("??msoStyle285??", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("??msoStyle286??", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("??msoStyle287??", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("??msoStyle288??", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("??msoStyle289??", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("??msoStyle290??", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("??msoStyle291??", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("??msoStyle292??", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("??msoStyle293??", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("??msoStyle294??", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("??msoStyle295??", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("??msoStyle296??", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("??msoStyle297??", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            Add(new BuiltInStyle("??msoStyle298??", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
            // This is the final registration, and the counter stands at 299 after it. An entry
            // appended after this line would receive 300 without moving any earlier index.
            Add(new BuiltInStyle("??msoStyle299??", ++i, StyleMapStyleType.STYLE_TYPE_PARA));
        }
        /// <summary>
        /// Typed access by exact, case-sensitive name. The Hashtable uses the default string
        /// comparison, so "Heading 1" and "heading 1" are different keys.
        /// </summary>
        public BuiltInStyle this[string key] 
        {
            // A missing name yields null rather than throwing, because the base class returns the
            // Hashtable's null and casting null to BuiltInStyle succeeds. For example,
            // this["Heading 1"] returns the registered style, while this["heading 1"] returns
            // null, so callers need a null check.
            get { return ((BuiltInStyle)(Dictionary[key])); }
            // Assignment runs OnValidate and then OnSet, not OnInsert, and adds the key if it is
            // absent. Example: this["Quote"] with a style named "Quote" is accepted. A style named
            // "Quote 2" throws DBTException before anything is stored.
            set { Dictionary[key] = value; }
        }
        /// <summary>
        /// Returns the inner Hashtable's key collection, which is a live view and reflects later
        /// adds and removals. Its order is hash order, not the order in which the constructor
        /// registered the styles.
        /// </summary>
        public System.Collections.ICollection Keys
        {
            get { return (Dictionary.Keys); }
        }

        /// <summary>
        /// A live, unordered view over the stored styles, matching Keys in behaviour. Items come
        /// back typed as object and must be cast to BuiltInStyle.
        /// </summary>
        public System.Collections.ICollection Values
        {
            get { return (Dictionary.Values); }
        }

        /// <summary>
        /// Accepts the key separately from the style, but validation rejects the call unless the
        /// key equals value.Name exactly. This overload can therefore never store a style under a
        /// different name than Add(BuiltInStyle) would use.
        /// </summary>
        public void Add(string key, BuiltInStyle value)
        {
            // DictionaryBase calls OnValidate, then OnInsert, then the Hashtable insert. If the
            // key is already present, the Hashtable throws after both hooks have passed, and the
            // table is left unchanged.
            Dictionary.Add(key, value);
        }

        /// <summary>
        /// This is the overload the constructor uses. Deriving the key from the style itself means
        /// the name-match checks in the hooks always pass for these calls.
        /// </summary>
        public void Add(BuiltInStyle style)
        {
            // style must not be null, because style.Name is read here before the base class or any
            // hook is involved.
            Dictionary.Add(style.Name, style);
        }

        /// <summary>
        /// Plain membership test on the exact name. It runs no validation hooks and does not look
        /// at the stored value.
        /// </summary>
        public bool Contains(string key)
        { 
            return(Dictionary.Contains(key));
        }

        /// <summary>
        /// Removing a name that is not present does nothing and raises no exception. For a present
        /// name, the base class first calls OnValidate on the stored pair and then OnRemove, and
        /// only then deletes the entry.
        /// </summary>
        public void Remove(string key)
        {
            // Only the entry under that name is removed. Every other style keeps its index,
            // because each index is stored inside its BuiltInStyle rather than derived from table
            // position.
            Dictionary.Remove(key);
        }

        /// <summary>
        /// Runs on each Add after OnValidate and repeats the same three checks. The insert is
        /// refused if either hook throws, and in both cases this happens before the Hashtable is
        /// modified.
        /// </summary>
        protected override void OnInsert(object key, object value)
        {
            // Comparing GetType with typeof demands a key of exactly System.String. Any other key
            // type is refused, and the exception names "key" as the offending argument.
            if (key.GetType() != typeof(System.String))
                throw new DBTDebug.DBTException
                    ("key must be of type String.", "key");
            // This is an exact type match, not an is-check. An instance of a class derived from
            // BuiltInStyle is rejected, even though the cast on the next check would succeed.
            if (value.GetType() != typeof(SWIFT.Styles.BuiltInStyle))
                throw new DBTDebug.DBTException
                    ("value must be of type BuiltInStyle.", "value");
            // String inequality here is ordinal, so case and spacing must match. A key "Title"
            // with a style named "Title" passes, but a key "title" with the same style throws.
            if ((string) key != ((SWIFT.Styles.BuiltInStyle) value).Name)
                throw new DBTDebug.DBTException
                    ("key must match Name property for value.", "key");
        }

        /// <summary>
        /// Called only for keys that exist, after OnValidate has already checked the stored value.
        /// For that reason only the key type is tested here.
        /// </summary>
        protected override void OnRemove(object key, object value)
        {
            // Throwing here vetoes the removal before the Hashtable entry is deleted, so the table
            // stays exactly as it was.
            if (key.GetType() != typeof(System.String))
                throw new DBTDebug.DBTException
                    ("key must be of type String.", "key");
        }

        /// <summary>
        /// Called by the indexer setter with the previous value, which is null when the key was
        /// absent. oldValue is never inspected, so adding and replacing through the indexer follow
        /// the same rules.
        /// </summary>
        protected override void OnSet(object key, object oldValue, object newValue)
        {
            // Applies the same exact-String requirement as the other hooks, so even a replacement
            // cannot introduce a non-string key.
            if (key.GetType() != typeof(System.String))
                throw new DBTDebug.DBTException
                    ("key must be of type String.", "key");
            // Only newValue is type-checked. The old value was already validated when it was first
            // stored.
            if (newValue.GetType() != typeof(SWIFT.Styles.BuiltInStyle))
                throw new DBTDebug.DBTException
                    ("newValue must be of type BuiltInStyle.", "newValue");
            // This check is what stops the indexer from filing a style under a name other than its
            // own. Without it, a lookup by the style's Name would miss an entry stored under a
            // different key.
            if ((string)key != ((SWIFT.Styles.BuiltInStyle) newValue).Name)
                throw new DBTDebug.DBTException
                    ("key must match Name property for newValue", "key");
        }

        /// <summary>
        /// Base-class gate that runs first for Add, for indexer assignment and for Remove of a
        /// present key, where it receives the stored value. Throwing here aborts the operation
        /// before any later hook runs or the Hashtable is touched.
        /// </summary>
        protected override void OnValidate(object key, object value)
        {
            // Key type check shared by every path through this gate. It is evaluated before the
            // value, so a bad key is reported even when the value is also wrong.
            if (key.GetType() != typeof(System.String))
                throw new DBTDebug.DBTException
                    ("key must be of type String.", "key");
            // Applies the exact BuiltInStyle type requirement to every operation that reaches this
            // gate, removals of present keys included.
            if (value.GetType() != typeof(SWIFT.Styles.BuiltInStyle))
                throw new DBTDebug.DBTException
                    ("value must be of type BuiltInStyle.", "value");
            // Enforces the key-equals-Name rule on every path. After the constructor finishes,
            // every stored key can be recovered from its value's Name.
            if ((string)key != ((SWIFT.Styles.BuiltInStyle)value).Name)
                throw new DBTDebug.DBTException
                    ("key must match Name property for value", "key");
        }
    }
}
