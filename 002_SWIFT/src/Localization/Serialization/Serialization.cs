namespace SWIFT.Localization.Serialization {
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.1432")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="urn:xmlns:veldezo-com:string-dictionary")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="urn:xmlns:veldezo-com:string-dictionary", IsNullable=false)]
    public class dictionary {
        
        private entryType[] entryField;
        
        [System.Xml.Serialization.XmlElementAttribute("entry")]
        public entryType[] entry {
            get {
                return this.entryField;
            }
            set {
                this.entryField = value;
            }
        }
        
        public dictionary() { }
        public dictionary (Dictionary d, string localDefault)
        {
			System.Collections.SortedList sorted = new System.Collections.SortedList (System.Collections.Comparer.DefaultInvariant, d.Keys.Count);
			foreach (string key in d.Keys) { sorted.Add (key, null); }
			this.entry = new SWIFT.Localization.Serialization.entryType [sorted.Count];
			uint entryIndex = 0;
			foreach (string key in sorted.Keys)
			{
				DictionaryEntry o = (DictionaryEntry) d [key];
				this.entry [entryIndex] = new SWIFT.Localization.Serialization.entryType();
				this.entry [entryIndex].id = o.Id;
				this.entry [entryIndex].english = o.English;
				this.entry [entryIndex].local = o.Local;
				if (this.entry [entryIndex].local == null) { this.entry [entryIndex].local = localDefault; }
				entryIndex++;
			}
		}
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.1432")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:xmlns:veldezo-com:string-dictionary")]
    public class entryType {
        
        private string englishField;
        
        private string localField;
        
        private string idField;
        
        public entryType() {
            this.localField = "TODO";
        }
        
        public string english {
            get {
                return this.englishField;
            }
            set {
                this.englishField = value;
            }
        }
        
        public string local {
            get {
                return this.localField;
            }
            set {
                this.localField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
    }

}
