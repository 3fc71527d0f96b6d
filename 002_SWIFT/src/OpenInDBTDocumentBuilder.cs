/*
 * Leaves the built document open; only the base hook, which logs, runs.
 */
namespace SWIFT
{
    public class OpenInDBTDocumentBuilder : DocumentBuilder
    {
        protected override void OnDocBuilt(VeldeZo.SYRERIO.ObmetroDocument doc)
        {
            base.OnDocBuilt(doc);
        }
    }
}
