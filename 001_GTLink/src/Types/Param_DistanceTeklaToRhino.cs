/*
 * Number parameter that, after its input is collected, multiplies every non-null value by
 * GeometryHelper.InvertedScale when the UseRhinoUnitsForAttributes setting is on and the scale is
 * not 1; otherwise values pass through untouched.
 */
using System;
using System.Runtime.InteropServices;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using GTLink.Tools;
using GTLink.Properties;

namespace GTLink.Types
{
    internal class Param_DistanceTeklaToRhino : Param_Number
    {
        /// <summary>
        /// Copies name, nickname and description from the supplied description.
        /// </summary>
        public Param_DistanceTeklaToRhino(IGH_InstanceDescription tag)
        {
            Name = tag.Name;
            NickName = tag.NickName;
            Description = tag.Description;
        }

        public Param_DistanceTeklaToRhino(IGH_InstanceDescription tag, GH_ParamAccess access) : this(tag)
        {
            base.Access = access;
        }

        public Param_DistanceTeklaToRhino(IGH_InstanceDescription tag, GH_ParamAccess access, object @default) :
            this(
                tag, access)
        {
            SetPersistentData(@default);
        }

        /// <summary>
        /// Rewrites items in place after collection; with an InvertedScale of 0.1, 25 becomes 2.5.
        /// </summary>
        protected override void OnVolatileDataCollected()
        {
            base.OnVolatileDataCollected();
            // The skip test checks Scale, not InvertedScale, so both directions are disabled
            // together.
            if (!Settings.Default.UseRhinoUnitsForAttributes || GeometryHelper.Scale == 1.0) return;
            try
            {
                foreach (var branch in m_data.Branches)
                    for (var i = 0; i < branch.Count; i++)
                        if (branch[i] != null)
                            branch[i] = new Grasshopper.Kernel.Types.GH_Number(
                                branch[i].Value * GeometryHelper.InvertedScale);
            }
            catch (Exception e)
            {
                // A failure leaves already converted items as they are and reports the message on
                // the param.
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Error parsing distance: " + e.Message);
            }
        }

        public override Guid ComponentGuid => new Guid("{0318db7f-41be-4564-bb2e-c18b9de35677}");
    }
}
