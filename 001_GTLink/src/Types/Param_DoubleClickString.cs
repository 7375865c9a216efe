/*
 * Text parameter that carries a default source and recipient type for DoubleClickParamHelper,
 * hidden from the toolbar. Unlike its sibling params it saves the default source type with the
 * document by its assembly-qualified name and restores it on load; the recipient type is not
 * saved.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using GH_IO.Serialization;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Special;

namespace GTLink.Types
{
    public class Param_DoubleClickString : Param_String, IDoubleClickParam
    {
        public Param_DoubleClickString()
        {
        }

        /// <summary>
        /// Assigns both types outright, so a null defaultRecipient replaces the GH_Panel default
        /// and turns off recipient insertion.
        /// </summary>
        public Param_DoubleClickString(IGH_InstanceDescription tag, GH_ParamAccess access, Type defaultSource,
            Type defaultRecipient = null)
        {
            Name = tag.Name;
            NickName = tag.NickName;
            Description = tag.Description;
            base.Access = access;
            DefaultSourceType = defaultSource;
            DefaultRecipientType = defaultRecipient;
        }

        /// <summary>
        /// Shorthand for item access with componentType as the default source and no recipient.
        /// </summary>
        public Param_DoubleClickString(IGH_InstanceDescription tag, Type componentType) : this(tag, GH_ParamAccess.item, componentType) { }

        public Param_DoubleClickString(IGH_InstanceDescription tag, GH_ParamAccess access, string @default,
            Type defaultSource, Type defaultRecipient = null) : this(tag, access, defaultSource, defaultRecipient)
        {
            SetPersistentData(@default);
        }

        public Type DefaultSourceType { get; set; }

        public Type DefaultRecipientType { get; set; } = typeof(GH_Panel);

        /// <summary>
        /// A null source type writes no entry, so on reading the value set by the constructor is
        /// kept.
        /// </summary>
        public override bool Write(GH_IWriter writer)
        {
            if (DefaultSourceType != null)
                writer.SetString("DefaultSourceType", DefaultSourceType.AssemblyQualifiedName);
            return base.Write(writer);
        }

        public override bool Read(GH_IReader reader)
        {
            // A missing entry keeps the current value rather than clearing it.
            if (reader.ItemExists("DefaultSourceType"))
            {
                var typeName = reader.GetString("DefaultSourceType");
                // Type.GetType returns null for a name it cannot resolve, which leaves the param
                // with no default source.
                DefaultSourceType = Type.GetType(typeName);
            }

            return base.Read(reader);
        }

        /// <summary>
        /// Adds the insert-default menu item after the standard param items.
        /// </summary>
        public override void AppendAdditionalMenuItems(ToolStripDropDown menu)
        {
            base.AppendAdditionalMenuItems(menu);
            DoubleClickParamHelper.AppendInsertDefaultSourceMenuItem(menu, this);
        }


        public override Guid ComponentGuid => new Guid("eaa1bc97-8f29-426b-a632-d03b6f6f95a1");

        public override GH_Exposure Exposure => GH_Exposure.hidden;
    }
}
