/*
 * Builds ordinary welds that pair MainPart and SecondaryPart entries by index. Count is the length
 * of the longer list, or 0 when either list is null or empty. PreModifyObject deletes the weld
 * when its linked main or secondary object differs from this index's input, then applies settings,
 * with weld position handled here.
 */
using System.Linq;
using GTLink.Types;
using Tekla.Structures.Model;

namespace GTLink.Tools
{
	/// <summary>
	/// Class that holds the input for a <see cref="WeldSolver"/>.
	/// </summary>
	class WeldSolverInput : BaseWeldSolverInput<Weld>, IBaseWeldSolverInput, ISolverInput
	{
		/// <inheritdoc />
		public override int Count => MainPart == null || !MainPart.Any() || SecondaryPart == null || !SecondaryPart.Any() ? 0 : System.Math.Max(MainPart.Count, SecondaryPart.Count);

		/// <inheritdoc />
		public override ModelObject NewModelObject() => new Weld();

		protected override void PreModifyObject(int i, Weld weld)
		{
			ModelObject weldMainObject = weld.MainObject;
			ModelObject modelObject1 = MainPart.ElementAtOrLast(i);
			if (weldMainObject == null || weldMainObject.Identifier.ID != modelObject1.Identifier.ID)
				weld.Delete();
			ModelObject weldSecondaryObject = weld.SecondaryObject;
			ModelObject modelObject2 = SecondaryPart.ElementAtOrLast(i);
			if (weldSecondaryObject == null || weldSecondaryObject.Identifier.ID != modelObject2.Identifier.ID)
				weld.Delete();
			ApplyWeldThings(i, weld);
			ApplyWeldAttributes(i, weld);
			base.PreModifyObject(i, weld);
		}

		private void ApplyWeldAttributes(int i, Weld weld)
		{
			// When CommonAttributes is null or empty, attributes stays null and the position falls
			// back below.
			WeldCommonAttributes attributes = CommonAttributes != null && CommonAttributes.Any()
				? CommonAttributes.ElementAtOrLast(i)
				: null;
			// An existing weld keeps its current position unless an attribute supplies one.
			if (weld.Identifier.IsValid())
			{
				weld.Position = attributes?.WeldPosition ?? weld.Position;
			}
			else
			{
				// A weld without a valid identifier gets WELD_POSITION_PLUS_Y unless an attribute
				// supplies a position.
				weld.Position = attributes?.WeldPosition ?? Weld.WeldPositionEnum.WELD_POSITION_PLUS_Y;
			}
			base.ApplyWeldAttributes(i, weld);
		}
	}
}
