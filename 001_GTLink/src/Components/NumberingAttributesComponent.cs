/*
 * Collects optional numbering inputs into a numbering-attributes value. The inputs are part and
 * assembly prefixes and start numbers, a cast unit type, and a pour phase. SolveInstance copies
 * each input by name into a NumberingAttributesPrimitive, sets the field to null when no value
 * arrives, and outputs the GetAttributes() result wrapped in a NumberingAttributesGoo.
 */
using Grasshopper.Kernel;

using GH_IO.Serialization;

using GTLink.Tools;
using GTLink.Types;
using TUtility = GTLink.Tools.Utility;

using Tekla.Structures.Model;
using Tekla.Structures.Model.UI;
using Tekla.Structures.Geometry3d;
using Point3d = Tekla.Structures.Geometry3d.Point;
using System.Windows.Forms;
using System.Drawing;

namespace GTLink.Components
{
	public class NumberingAttributesComponent : TeklaComponentBase
	{
		public NumberingAttributesComponent()
			: base(ParamInfos.NumberingAttributesComponent)
        {

        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
			// The two prefix inputs have no default value, unlike the integer and enum inputs
			// below, so an unconnected prefix produces no data.
			pManager.AddTextParameter(ParamInfos.PartNumberPrefix.Name,
									  ParamInfos.PartNumberPrefix.NickName,
									  ParamInfos.PartNumberPrefix.Description,
									  GH_ParamAccess.item);

			// Both start numbers default to 1 and the pour phase defaults to 0; the cast unit type
			// enum parameter is created with a default of 0.
			pManager.AddIntegerParameter(ParamInfos.PartNumberStartNumber.Name,
										 ParamInfos.PartNumberStartNumber.NickName,
										 ParamInfos.PartNumberStartNumber.Description,
										 GH_ParamAccess.item, 1);

			pManager.AddTextParameter(ParamInfos.AssemblyNumberPrefix.Name,
									  ParamInfos.AssemblyNumberPrefix.NickName,
									  ParamInfos.AssemblyNumberPrefix.Description,
									  GH_ParamAccess.item);

			pManager.AddIntegerParameter(ParamInfos.AssemblyNumberStartNumber.Name,
										 ParamInfos.AssemblyNumberStartNumber.NickName,
										 ParamInfos.AssemblyNumberStartNumber.Description,
										 GH_ParamAccess.item, 1);

			pManager.AddParameter(new EnumParam<Part.CastUnitTypeEnum>(ParamInfos.CastUnitType, GH_ParamAccess.item, 0));

			pManager.AddIntegerParameter(ParamInfos.PourPhase.Name,
										 ParamInfos.PourPhase.NickName,
										 ParamInfos.PourPhase.Description,
										 GH_ParamAccess.item, 0);

			// Every parameter is made optional so the component solves even with no inputs
			// connected.
			for (int i = 0; i < pManager.ParamCount; i++)
			{
				pManager[i].Optional = true;
			}
		}

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
			pManager.AddParameter(new NumberingAttributesParam(ParamInfos.NumberingAttributes));
        }

        /// <summary>
        /// Fields are read by parameter name, so they depend on ParamInfos names rather than
        /// registration order.
        /// </summary>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
			NumberingAttributesPrimitive attributes = new NumberingAttributesPrimitive();

			// On a failed read the field is set to null rather than to a number or empty text.
			// Null keeps "no value" distinguishable from a real 0 or "" for the attributes
			// conversion; every field follows this rule.
			if (!DA.GetData(ParamInfos.PartNumberPrefix.Name, ref attributes.PartNumberPrefix))
			{
				attributes.PartNumberPrefix = null;
			}

			if (!DA.GetData(ParamInfos.PartNumberStartNumber.Name, ref attributes.PartNumberStartNumber))
			{
				attributes.PartNumberStartNumber = null;
			}

			if (!DA.GetData(ParamInfos.AssemblyNumberPrefix.Name, ref attributes.AssemblyNumberPrefix))
			{
				attributes.AssemblyNumberPrefix = null;
			}

			if (!DA.GetData(ParamInfos.AssemblyNumberStartNumber.Name, ref attributes.AssemblyNumberStartNumber))
			{
				attributes.AssemblyNumberStartNumber = null;
			}

			if (!DA.GetData(ParamInfos.CastUnitType.Name, ref attributes.CastUnitType))
			{
				attributes.CastUnitType = null;
			}

			if (!DA.GetData(ParamInfos.PourPhase.Name, ref attributes.PourPhase))
			{
				attributes.PourPhase = null;
			}

			// The output holds the attributes converted by GetAttributes, not the primitive.
			DA.SetData(ParamInfos.NumberingAttributes.Name, new NumberingAttributesGoo(attributes.GetAttributes()));
        }

        public override GH_Exposure Exposure => GH_Exposure.secondary;

        protected override Bitmap Icon => Properties.Resources.IconNumbering;
    }
}
