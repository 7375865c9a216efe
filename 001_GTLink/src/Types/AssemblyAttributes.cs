/*
 * Holds an assembly's name, numbering series and user-defined attributes, plus a flat string-based
 * form that XML can store and that can be turned back into the full object.
 */
using Tekla.Structures.Model;
using GTLink.Tools;
using System.Xml.Serialization;

namespace GTLink.Types
{
    public class AssemblyAttributes
    {
        public string Name;
        public NumberingSeries AssemblyNumber;

        /// <summary>
        /// Left out of XML serialization; AssemblyAttributesPrimitive carries these attributes as a
        /// string instead.
        /// </summary>
        [XmlIgnoreAttribute]
        public Attributes UDAs;

        /// <summary>
        /// Builds new NumberingSeries and Attributes objects, so AssemblyNumber must not be null.
        /// </summary>
        public AssemblyAttributes Clone()
        {
            return new AssemblyAttributes()
            {
                Name = this.Name,
                AssemblyNumber = new NumberingSeries(this.AssemblyNumber.Prefix, this.AssemblyNumber.StartNumber),
                UDAs = new Attributes(this.UDAs),
            };
        }
    }

    public class AssemblyAttributesPrimitive 
    {
        #region Properties
        public string Name;
        public string AssemblyNumberPrefix;
        public int AssemblyNumberStartNumber;
        public string UDAs;
        #endregion

        #region Methods
        /// <summary>
        /// Parses the UDAs string into Attributes and rebuilds the numbering series from the prefix
        /// and start number.
        /// </summary>
        public AssemblyAttributes GetAttributes()
        {
            return new AssemblyAttributes()
            {
                Name = this.Name,
                AssemblyNumber = new NumberingSeries(this.AssemblyNumberPrefix, this.AssemblyNumberStartNumber),
                UDAs = Attributes.Parse(UDAs, false),
            };
        }
        #endregion
    }
}
