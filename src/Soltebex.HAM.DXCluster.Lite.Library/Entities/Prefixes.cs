using System.Xml.Serialization;

namespace Soltebex.HAM.DXCluster.Lite.Library.Entities
{
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "", IsNullable = false)]
    public class prefixes
    {

        private prefixesPrefix[] itemsField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("prefix", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public prefixesPrefix[] Items
        {
            get
            {
                return this.itemsField;
            }
            set
            {
                this.itemsField = value;
            }
        }
    }
}
