/*
 * Prepares Office ribbon XML text before the host loads it. ReplaceRuntimePlaceholders fills in
 * runtime values such as version, bitness and OS, and turns embedded glossary and package blocks
 * into XML comments. It can dump the text before and after these changes. The AutoCapitalize
 * overloads uppercase a label attribute on the elements an XPath selects. The string overload
 * parses the text, applies the tab rule and reserializes it, and returns the input unchanged if
 * anything fails.
 */
using System;
using System.IO;
using System.Xml;

namespace SWIFT
{
	/// <summary>
	/// Summary description for RibbonML.
	/// </summary>
	public class RibbonML
	{
		public RibbonML()
		{
		}

		/// <summary>
		/// Parses the text, uppercases every tab label through the default overload and returns the
		/// reserialized XML. Any failure, such as malformed input, is logged and the original
		/// string is returned, so the caller always gets text back.
		/// </summary>
		public static string AutoCapitalize(string input)
		{
			try
			{
				XmlDocument doc = new XmlDocument();
				doc.LoadXml(input);
                AutoCapitalize(ref doc);

				return doc.OuterXml;
			}
			catch (System.Exception exception)
			{

				DBTDebug.Logger.MyLogger.WriteDebugException(exception);
				return input;
			}
		}

        /// <summary>
        /// Every element carrying labelAutoCap gets that value uppercased into label, overwriting
        /// any existing label, and labelAutoCap is removed. For example, labelAutoCap="Home"
        /// becomes label="HOME". No namespace manager is needed because the XPath matches any
        /// element by an unprefixed attribute.
        /// </summary>
        public static void AutoCapitalizeOld(ref XmlDocument doc)
		{
			foreach (XmlElement element in doc.SelectNodes("//*[@labelAutoCap]"))
			{
                string tempLabel = element.GetAttribute("labelAutoCap");
                tempLabel = tempLabel.ToUpper();
                element.SetAttribute("label", tempLabel);
                element.RemoveAttribute("labelAutoCap");
			}
		}

        public static void AutoCapitalize(ref XmlDocument doc)
		{
			// Only tab elements in the custom UI namespace are changed; other controls keep their
			// label casing.
			AutoCapitalize(ref doc, "//customui:tab", "label");
		}

        public static void AutoCapitalize(ref XmlDocument doc, string xpathNodeSelector, string attribute)
		{
			// Selectors must use the customui prefix bound here; an unprefixed element name would
			// not match elements in that namespace.
			XmlNamespaceManager nsmgr = new XmlNamespaceManager(doc.NameTable);
			nsmgr.AddNamespace("customui", "http://schemas.microsoft.com/office/2006/01/customui");

            foreach (XmlElement element in doc.SelectNodes(xpathNodeSelector, nsmgr))
			{
                // GetAttribute returns an empty string when the attribute is absent, so such an
                // element ends up with the attribute added with an empty value. ToUpper follows
                // the current culture.
                string tempLabel = element.GetAttribute(attribute);
                tempLabel = tempLabel.ToUpper();
                element.SetAttribute(attribute, tempLabel);
			}
		}

        /// <summary>
        /// Writes only when the file already exists, so a dump is switched on by creating the file
        /// beforehand and is never created otherwise.
        /// </summary>
        private static void WriteOptionalDebugFile(string path, string content)
        {
            if (File.Exists(path))
            {
                File.WriteAllText(path, content);
            }
        }       

        public static string ReplaceRuntimePlaceholders(string input)
        {
            string output = input;

            // This dump holds the text before any substitution; the dump at the end holds it after
            // all of them, so the two can be compared.
            WriteOptionalDebugFile(@"C:\Temp\SWIFT_UI_raw.xml", output);                    

            output = output.Replace("{BrailleTabKeyTip}", Options.BrailleRibbonKeystroke.ToString());

            output = output.Replace("{SWIFTVersion}", SWIFT.Util.ProductInfo.DisplayVersion);

            // Calculate the current office version
            output = output.Replace("{OfficeVersion}", SWIFT.AddinModule.CurrentInstance.HostVersion);

            // Commented Out WordML in built-in UI
            output = output.Replace("<w:glossaryDocument ", "<!-- <w:glossaryDocument ");
            output = output.Replace("</w:glossaryDocument>", "<w:glossaryDocument> -->");
            // As with the glossary pair, the package start tag becomes the opening of an XML
            // comment and its end tag the closing, so everything between is ignored when the text
            // is parsed. String.Replace changes every occurrence.
            output = output.Replace("<pkg:package ", "<!-- <pkg:package ");
            output = output.Replace("</pkg:package>", "<pkg:package> -->");

            // Calculate the current office bits
            if (IntPtr.Size == 8)
                output = output.Replace("{OfficeBits}", "64");
            else if (IntPtr.Size == 4)
                output = output.Replace("{OfficeBits}", "32");

            // Calculate the current windows version
            output = output.Replace("{WindowsVersion}", System.Environment.OSVersion.Version.ToString());

            // Calculate the current dotnet version
            output = output.Replace("{DotNetVersion}", System.Environment.Version.ToString());

            WriteOptionalDebugFile(@"C:\Temp\SWIFT_UI_patched.xml", output);                                                

            // return the output string with replacements
            return output;
        }

    }
}
