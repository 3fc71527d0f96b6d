// Stand-in for Word's object model (Microsoft.Office.Interop.Word): templates with their AutoText
// entries and building blocks, the Templates collection and the global templates (AddIns) loaded
// from the startup folder. A template is read like a document (DocumentFile); its body, styles,
// properties and variables go into documents made from it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

namespace Microsoft.Office.Interop.Word
{
    public class Template
    {
        private readonly List<AutoTextEntry> m_AutoText = new List<AutoTextEntry>();
        private readonly List<BuildingBlock> m_Blocks = new List<BuildingBlock>();

        internal Template(_Application app, string fullName)
        {
            FullName = fullName;
            Name = System.IO.Path.GetFileName(fullName);
            Content = new Document(app, Name);
        }

        public string Name { get; private set; }
        public string FullName { get; private set; }

        /// <summary>The template as a document (its body, styles, properties and variables).</summary>
        internal Document Content { get; private set; }

        public AutoTextEntries AutoTextEntries { get { return new AutoTextEntries(m_AutoText); } }
        public BuildingBlockEntries BuildingBlockEntries { get { return new BuildingBlockEntries(m_Blocks); } }

        internal void AddEntry(bool buildingBlock, string name, List<Cell> cells)
        {
            if (buildingBlock)
                m_Blocks.Add(new BuildingBlock(this, name, cells));
            else
                m_AutoText.Add(new AutoTextEntry(this, name, cells));
        }
    }

    /// <summary>What an AutoText entry and a building block share: a named piece of a template's content.</summary>
    public abstract class TemplateEntry
    {
        private readonly Template m_Template;
        private readonly List<Cell> m_Cells;

        internal TemplateEntry(Template template, string name, List<Cell> cells)
        {
            m_Template = template;
            Name = name;
            m_Cells = cells;
        }

        public string Name { get; private set; }

        public string Value
        {
            get
            {
                StringBuilder sb = new StringBuilder();
                foreach (Cell c in m_Cells)
                    sb.Append(c.Ch);
                return sb.ToString();
            }
        }

        /// <summary>
        /// Puts the entry, with its formatting, in place of Where and gives the range of what was put.
        /// RichText is not used: SWIFT always asks for the formatting.
        /// </summary>
        public Range Insert(Range Where, ref object RichText)
        {
            List<Cell> cells = new List<Cell>();
            foreach (Cell c in m_Cells)
                cells.Add(c.Clone());
            Range result = new Range(Where.Story, Where.Start, Where.End);
            result.PutFragment(new Fragment { Cells = cells, Source = m_Template.Content });
            return result;
        }
    }

    public class AutoTextEntry : TemplateEntry
    {
        internal AutoTextEntry(Template template, string name, List<Cell> cells) : base(template, name, cells) { }
    }

    public class AutoTextEntries : IEnumerable
    {
        private readonly List<AutoTextEntry> m_List;

        internal AutoTextEntries(List<AutoTextEntry> list) { m_List = list; }

        public IEnumerator GetEnumerator() { return new List<AutoTextEntry>(m_List).GetEnumerator(); }
    }

    public class BuildingBlock : TemplateEntry
    {
        internal BuildingBlock(Template template, string name, List<Cell> cells) : base(template, name, cells) { }
    }

    public class BuildingBlockEntries
    {
        private readonly List<BuildingBlock> m_List;

        internal BuildingBlockEntries(List<BuildingBlock> list) { m_List = list; }

        public int Count { get { return m_List.Count; } }

        /// <summary>A building block by 1-based position (SWIFT steps through them by position).</summary>
        public BuildingBlock Item(ref object Index)
        {
            int i = Convert.ToInt32(Index);
            if (i < 1 || i > m_List.Count)
                throw TextSpan.Error(5941, "The requested member of the collection does not exist.");
            return m_List[i - 1];
        }
    }

    /// <summary>Templates available now: Normal, the installed global templates and those attached to open documents.</summary>
    public class Templates : IEnumerable
    {
        private readonly List<Template> m_List;

        internal Templates(List<Template> list) { m_List = list; }

        public IEnumerator GetEnumerator() { return m_List.GetEnumerator(); }
    }

    /// <summary>A global template from the startup folder; installed ones are loaded (in Templates).</summary>
    public class AddIn
    {
        internal AddIn(Template template)
        {
            Template = template;
            Installed = true;
        }

        internal Template Template { get; private set; }

        public string Name { get { return Template.Name; } }
        public string Path { get { return System.IO.Path.GetDirectoryName(Template.FullName); } }

        public bool Installed { get; set; }
    }

    public class AddIns : IEnumerable
    {
        private readonly List<AddIn> m_List;

        internal AddIns(List<AddIn> list) { m_List = list; }

        public IEnumerator GetEnumerator() { return new List<AddIn>(m_List).GetEnumerator(); }
    }
}
