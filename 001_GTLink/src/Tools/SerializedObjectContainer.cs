using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace GTLink.Tools
{
    [Serializable]
    [GeneratedCode("xsd", "4.0.30319.1")]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [XmlType(AnonymousType = true)]
    [XmlRoot(Namespace = "", IsNullable = false)]
    public class SerializedObjectContainer
    {
        private SerializedObjectContainerObject[] objectsField;

        [XmlArray(Form = XmlSchemaForm.Unqualified)]
        [XmlArrayItem("Object", Form = XmlSchemaForm.Unqualified, IsNullable = false)]
        public SerializedObjectContainerObject[] Objects
        {
            get => objectsField;
            set => objectsField = value;
        }
    }

    [Serializable]
    [GeneratedCode("xsd", "4.0.30319.1")]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [XmlType(AnonymousType = true)]
    public class SerializedObjectContainerObject
    {
        private string guidField;

        [XmlAttribute]
        public string Guid
        {
            get => guidField;
            set => guidField = value;
        }
    }
}
