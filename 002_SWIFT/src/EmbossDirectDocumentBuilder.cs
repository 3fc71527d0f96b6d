/*
 * After building, sends the document to embossing, and DocumentCloser disposes it afterwards.
 */
namespace SWIFT
{
    public class EmbossDirectDocumentBuilder : DocumentBuilder
    {
        protected override void OnDocBuilt(VeldeZo.SYRERIO.ObmetroDocument doc)
        {
            base.OnDocBuilt(doc);
            doc.Emboss(new DocumentCloser(doc));
        }
    }
}
