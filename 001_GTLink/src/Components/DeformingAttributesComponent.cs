/*
 * Turns ten optional numeric inputs into a single deforming-attributes value. The inputs are two
 * angles, cambering, shortening, and X/Y/Z offsets for the start and end points. SolveInstance
 * reads each input by name into a DeformingAttributesPrimitive and substitutes 0 wherever an input
 * yields no value. It then emits the primitive's GetAttributes() result wrapped in a
 * DeformingAttributesGoo on the single output.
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
	public class DeformingAttributesComponent : TeklaComponentBase
	{
		public DeformingAttributesComponent()
			: base(ParamInfos.DeformingAttributesComponent)
		{
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
			// Every input carries a persistent default of 0, so an unconnected input still
			// supplies 0 instead of leaving the component without data.
			pManager.AddNumberParameter(ParamInfos.DeformingDataAngle.Name,
										ParamInfos.DeformingDataAngle.NickName,
										ParamInfos.DeformingDataAngle.Description,
										GH_ParamAccess.item,
										0);

			pManager.AddNumberParameter(ParamInfos.DeformingDataAngle2.Name,
										ParamInfos.DeformingDataAngle2.NickName,
										ParamInfos.DeformingDataAngle2.Description,
										GH_ParamAccess.item,
										0);

			pManager.AddNumberParameter(ParamInfos.DeformingDataCambering.Name,
										ParamInfos.DeformingDataCambering.NickName,
										ParamInfos.DeformingDataCambering.Description,
										GH_ParamAccess.item,
										0);

			pManager.AddNumberParameter(ParamInfos.DeformingDataShortening.Name,
										ParamInfos.DeformingDataShortening.NickName,
										ParamInfos.DeformingDataShortening.Description,
										GH_ParamAccess.item,
										0);

			pManager.AddNumberParameter(ParamInfos.StartPointOffsetX.Name,
										ParamInfos.StartPointOffsetX.NickName,
										ParamInfos.StartPointOffsetX.Description,
										GH_ParamAccess.item,
										0);

			pManager.AddNumberParameter(ParamInfos.StartPointOffsetY.Name,
										ParamInfos.StartPointOffsetY.NickName,
										ParamInfos.StartPointOffsetY.Description,
										GH_ParamAccess.item,
										0);

			pManager.AddNumberParameter(ParamInfos.StartPointOffsetZ.Name,
										ParamInfos.StartPointOffsetZ.NickName,
										ParamInfos.StartPointOffsetZ.Description,
										GH_ParamAccess.item,
										0);

			pManager.AddNumberParameter(ParamInfos.EndPointOffsetX.Name,
										ParamInfos.EndPointOffsetX.NickName,
										ParamInfos.EndPointOffsetX.Description,
										GH_ParamAccess.item,
										0);

			pManager.AddNumberParameter(ParamInfos.EndPointOffsetY.Name,
										ParamInfos.EndPointOffsetY.NickName,
										ParamInfos.EndPointOffsetY.Description,
										GH_ParamAccess.item,
										0);

			pManager.AddNumberParameter(ParamInfos.EndPointOffsetZ.Name,
										ParamInfos.EndPointOffsetZ.NickName,
										ParamInfos.EndPointOffsetZ.Description,
										GH_ParamAccess.item,
										0);

			// Marking every registered parameter optional lets the component solve with any subset
			// of inputs connected; the loop covers all ten because it runs after the last
			// registration.
			for (int i = 0; i < pManager.ParamCount; i++)
			{
				pManager[i].Optional = true;
			}
		}

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
			pManager.AddParameter(new DeformingAttributesParam(ParamInfos.DeformingAttributes));
        }

        /// <summary>
        /// Inputs are fetched by parameter name, not index, so reordering the registrations above
        /// does not break the mapping as long as the ParamInfos names stay the same.
        /// </summary>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
			DeformingAttributesPrimitive attributes = new DeformingAttributesPrimitive();

			// When GetData returns false the field is set to 0 explicitly, so each field ends at
			// the input's value or at 0 and never at a leftover value. The same pattern repeats
			// for all ten fields.
			if (!DA.GetData(ParamInfos.DeformingDataAngle.Name, ref attributes.Angle))
			{
				attributes.Angle = 0;
			}

			if (!DA.GetData(ParamInfos.DeformingDataAngle2.Name, ref attributes.Angle2))
			{
				attributes.Angle2 = 0;
			}

			if (!DA.GetData(ParamInfos.DeformingDataCambering.Name, ref attributes.Cambering))
			{
				attributes.Cambering = 0;
			}

			if (!DA.GetData(ParamInfos.DeformingDataShortening.Name, ref attributes.Shortening))
			{
				attributes.Shortening = 0;
			}

			if (!DA.GetData(ParamInfos.StartPointOffsetX.Name, ref attributes.Dx))
			{
				attributes.Dx = 0;
			}

			if (!DA.GetData(ParamInfos.StartPointOffsetY.Name, ref attributes.Dy))
			{
				attributes.Dy = 0;
			}

			if (!DA.GetData(ParamInfos.StartPointOffsetZ.Name, ref attributes.Dz))
			{
				attributes.Dz = 0;
			}

			if (!DA.GetData(ParamInfos.EndPointOffsetX.Name, ref attributes.Dx2))
			{
				attributes.Dx2 = 0;
			}

			if (!DA.GetData(ParamInfos.EndPointOffsetY.Name, ref attributes.Dy2))
			{
				attributes.Dy2 = 0;
			}

			if (!DA.GetData(ParamInfos.EndPointOffsetZ.Name, ref attributes.Dz2))
			{
				attributes.Dz2 = 0;
			}

			// Only the converted attributes object leaves the component; the primitive itself is
			// not output.
			DA.SetData(ParamInfos.DeformingAttributes.Name, new DeformingAttributesGoo(attributes.GetAttributes()));
		}

		public override GH_Exposure Exposure => GH_Exposure.secondary;

		protected override Bitmap Icon => Properties.Resources.IconDeforming;
	}
}
