/*
 * After building, prints the document, and DocumentCloser disposes it once printing ends.
 */
namespace SWIFT
{
    public class PrintBrailleDocumentBuilder : DocumentBuilder
    {
        protected override void OnDocBuilt(VeldeZo.SYRERIO.ObmetroDocument doc)
        {
            base.OnDocBuilt(doc);
            doc.Print(false, true, true, new DocumentCloser(doc));
        }
    }
}
