/*
 * Builds a Position from optional plane, rotation and depth inputs plus three numeric offsets. The
 * plane and depth choices fall back to a selection stored in
 * PositionComponentAttributes.CurrentPosition whenever their inputs are not connected. That stored
 * selection is a flag value saved to and restored from the document as text. During each solve,
 * the component writes InputPosition and ActualPosition back into the attributes: InputPosition
 * records which flags the inputs determined or left open, and ActualPosition records the flags
 * actually in effect. Rotation has no stored selection and defaults to TOP.
 */
using System;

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
	public class PositionComponent : TeklaComponentBase
	{
		public PositionComponent()
			: base(ParamInfos.PositionComponent)
		{
		}

		/// <summary>
		/// Replaces the default attributes with PositionComponentAttributes; every cast of
		/// m_attributes in this class depends on that type.
		/// </summary>
		public override void CreateAttributes()
		{
			m_attributes = new PositionComponentAttributes(this);
		}

		/// <summary>
		/// CurrentPosition is saved as its enum name string under the output's SaveName before the
		/// base data, and Read expects the same key.
		/// </summary>
		public override bool Write(GH_IO.Serialization.GH_IWriter writer)
		{
			writer.SetString(ParamInfos.PositionOutput.SaveName, ((PositionComponentAttributes)m_attributes).CurrentPosition.ToString());
			return base.Write(writer);
		}

		/// <summary>
		/// A missing key leaves positionString empty, so TryParse fails and the Center|Bottom
		/// default is used instead.
		/// </summary>
		public override bool Read(GH_IO.Serialization.GH_IReader reader)
		{
			string positionString = "";
			reader.TryGetString(ParamInfos.PositionOutput.SaveName, ref positionString);

			PositionComponentAttributes.Position position;
			if (!Enum.TryParse(positionString, out position))
			{
				position = PositionComponentAttributes.Position.Center | PositionComponentAttributes.Position.Bottom; // default position
			}

			((PositionComponentAttributes)m_attributes).CurrentPosition = position;

			return base.Read(reader);
		}

		/// <summary>
		/// The three enum inputs are each followed by a numeric offset defaulting to 0.
		/// </summary>
		protected override void RegisterInputParams(GH_InputParamManager pManager)
		{
			pManager.AddParameter(new EnumParam<Position.PlaneEnum>(ParamInfos.PositionPlaneInput));

			pManager.AddNumberParameter(ParamInfos.PositionPlaneOffset.Name,
										ParamInfos.PositionPlaneOffset.NickName,
										ParamInfos.PositionPlaneOffset.Description,
										GH_ParamAccess.item, 0);

			pManager.AddParameter(new EnumParam<Position.RotationEnum>(ParamInfos.PositionRotationInput));

			pManager.AddNumberParameter(ParamInfos.PositionRotationOffset.Name,
										ParamInfos.PositionRotationOffset.NickName,
										ParamInfos.PositionRotationOffset.Description,
										GH_ParamAccess.item, 0);

			pManager.AddParameter(new EnumParam<Position.DepthEnum>(ParamInfos.PositionDepthInput));

			pManager.AddNumberParameter(ParamInfos.PositionDepthOffset.Name,
										ParamInfos.PositionDepthOffset.NickName,
										ParamInfos.PositionDepthOffset.Description,
										GH_ParamAccess.item, 0);

			// After making all six inputs optional, the stored selection starts at Center|Bottom,
			// matching the fallback used in Read.
			for (int i = 0; i < pManager.ParamCount; i++)
			{
				pManager[i].Optional = true;
			}

			((PositionComponentAttributes)m_attributes).CurrentPosition = PositionComponentAttributes.Position.Center | PositionComponentAttributes.Position.Bottom;
		}

		protected override void RegisterOutputParams(GH_OutputParamManager pManager)
		{
			pManager.AddParameter(new PositionParam(ParamInfos.PositionOutput));
		}

		/// <summary>
		/// Plane and depth each map to one of three flags; rotation maps to no flag. InputPosition
		/// and ActualPosition start from Default and accumulate flags with bitwise OR.
		/// </summary>
		protected override void SolveInstance(IGH_DataAccess DA)
		{
			PositionComponentAttributes.Position CurrentPosition = ((PositionComponentAttributes)m_attributes).CurrentPosition;
			PositionComponentAttributes.Position InputPosition = PositionComponentAttributes.Position.Default;
			PositionComponentAttributes.Position ActualPosition = PositionComponentAttributes.Position.Default;

			// section to parse the plane position from the component attributes and the input
			object planePositionInput = null;
			Position.PlaneEnum planeValue;
			// A connected plane input overrides the stored selection and sets the same single flag
			// in both InputPosition and ActualPosition.
			if (DA.GetData(ParamInfos.PositionPlaneInput.Name, ref planePositionInput))
			{
				Position.PlaneEnum? ConvertedPosition = Tools.EnumHelpers.ObjectToEnumValue<Position.PlaneEnum>(planePositionInput);

				// An unconvertible value only raises an error message. The solve continues using
				// GetValueOrDefault, which here yields the enum member with value 0. Any value
				// that reaches no switch case adds no flag.
				if (!ConvertedPosition.HasValue || !Enum.IsDefined(ConvertedPosition.GetType(), ConvertedPosition))
				{
					AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Cannot convert the Plane input to a valid position value.");
				}

				planeValue = ConvertedPosition.GetValueOrDefault();

				PositionComponentAttributes.Position positionComponentValue = PositionComponentAttributes.Position.Default;
				switch (planeValue)
				{
					case Position.PlaneEnum.LEFT:
						positionComponentValue = PositionComponentAttributes.Position.Left;
						break;
					case Position.PlaneEnum.MIDDLE:
						positionComponentValue = PositionComponentAttributes.Position.Center;
						break;
					case Position.PlaneEnum.RIGHT:
						positionComponentValue = PositionComponentAttributes.Position.Right;
						break;
				}

				InputPosition |= positionComponentValue;
				ActualPosition |= positionComponentValue;
			}
			else // the default
			{
				// Without an input, the plane comes from the first matching flag in
				// CurrentPosition, checked in the order Left, Center, Right; MIDDLE is used if
				// none is set.
				planeValue = CurrentPosition.HasFlag(PositionComponentAttributes.Position.Left) ? Position.PlaneEnum.LEFT :
							 CurrentPosition.HasFlag(PositionComponentAttributes.Position.Center) ? Position.PlaneEnum.MIDDLE :
							 CurrentPosition.HasFlag(PositionComponentAttributes.Position.Right) ? Position.PlaneEnum.RIGHT :
							 Position.PlaneEnum.MIDDLE;
				// All three plane flags go into InputPosition, but only the ones CurrentPosition
				// actually holds go into ActualPosition. For example, with Center|Bottom stored,
				// ActualPosition gains only Center.
				PositionComponentAttributes.Position positionComponentValue = PositionComponentAttributes.Position.Left | PositionComponentAttributes.Position.Center | PositionComponentAttributes.Position.Right;
				InputPosition |= positionComponentValue;
				ActualPosition |= CurrentPosition & positionComponentValue;
			}

			// section to rotation position from component attributes and input
			object rotationPositionInput = null;
			Position.RotationEnum rotationValue;
			if (DA.GetData(ParamInfos.PositionRotationInput.Name, ref rotationPositionInput))
			{
				Position.RotationEnum? ConvertedPosition = Tools.EnumHelpers.ObjectToEnumValue<Position.RotationEnum>(rotationPositionInput);

				if (!ConvertedPosition.HasValue || !Enum.IsDefined(ConvertedPosition.GetType(), ConvertedPosition))
				{
					AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Cannot convert the Rotation input to a valid position value.");
				}

				// Rotation has no UI flags, so it touches neither InputPosition nor ActualPosition
				// and defaults to TOP, both on a failed conversion and when unconnected.
				rotationValue = ConvertedPosition.GetValueOrDefault(Position.RotationEnum.TOP);
			}
			else // the default value
			{
				rotationValue = Position.RotationEnum.TOP;
			}

			// section to depth position from component attributes and input
			object depthPositionInput = null;
			Position.DepthEnum depthValue;
			// Depth mirrors the plane logic: FRONT, MIDDLE and BEHIND map to the Top, Mid and
			// Bottom flags.
			if (DA.GetData(ParamInfos.PositionDepthInput.Name, ref depthPositionInput))
			{
				Position.DepthEnum? ConvertedPosition = Tools.EnumHelpers.ObjectToEnumValue<Position.DepthEnum>(depthPositionInput);

				if (!ConvertedPosition.HasValue || !Enum.IsDefined(ConvertedPosition.GetType(), ConvertedPosition))
				{
					AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Cannot convert the Depth input to a valid position value.");
				}

				// Unlike the plane, a failed depth conversion falls back explicitly to BEHIND.
				depthValue = ConvertedPosition.GetValueOrDefault(Position.DepthEnum.BEHIND);

				PositionComponentAttributes.Position positionComponentValue = PositionComponentAttributes.Position.Default;
				switch (depthValue)
				{
					case Position.DepthEnum.FRONT:
						positionComponentValue = PositionComponentAttributes.Position.Top;
						break;
					case Position.DepthEnum.MIDDLE:
						positionComponentValue = PositionComponentAttributes.Position.Mid;
						break;
					case Position.DepthEnum.BEHIND:
						positionComponentValue = PositionComponentAttributes.Position.Bottom;
						break;
				}

				InputPosition |= positionComponentValue;
				ActualPosition |= positionComponentValue;
			}
			else // the default
			{
				// With no input, depth is taken from CurrentPosition in the order Top, Mid,
				// Bottom, defaulting to BEHIND. With Center|Bottom stored and nothing connected,
				// the result is MIDDLE plane and BEHIND depth.
				depthValue = CurrentPosition.HasFlag(PositionComponentAttributes.Position.Top) ? Position.DepthEnum.FRONT : 
							 CurrentPosition.HasFlag(PositionComponentAttributes.Position.Mid) ? Position.DepthEnum.MIDDLE : 
							 CurrentPosition.HasFlag(PositionComponentAttributes.Position.Bottom) ? Position.DepthEnum.BEHIND :
							 Position.DepthEnum.BEHIND;
				PositionComponentAttributes.Position positionComponentValue = PositionComponentAttributes.Position.Top | PositionComponentAttributes.Position.Mid | PositionComponentAttributes.Position.Bottom;
				InputPosition |= positionComponentValue;
				ActualPosition |= CurrentPosition & positionComponentValue;
			}

			// get offset values
			double planeOffset = 0;
			double rotationOffset = 0;
			double depthOffset = 0;

			// The return values are ignored, so a missing offset stays at its initial 0.
			DA.GetData(ParamInfos.PositionPlaneOffset.Name, ref planeOffset);
			DA.GetData(ParamInfos.PositionRotationOffset.Name, ref rotationOffset);
			DA.GetData(ParamInfos.PositionDepthOffset.Name, ref depthOffset);

			// update the input and actual
			((PositionComponentAttributes)m_attributes).InputPosition = InputPosition;
			((PositionComponentAttributes)m_attributes).ActualPosition = ActualPosition;

			// The enum values and offsets resolved above are combined into the Position sent to
			// the single output.
			Position newPosition = new Position() { Plane = planeValue, Rotation = rotationValue, Depth = depthValue, PlaneOffset = planeOffset, RotationOffset = rotationOffset, DepthOffset = depthOffset };

			DA.SetData(ParamInfos.PositionOutput.Name, new PositionGoo(newPosition));
		}

        public override GH_Exposure Exposure => GH_Exposure.secondary;

        protected override Bitmap Icon => Properties.Resources.IconPosition;
    }
}
