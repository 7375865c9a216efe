/*
 * Builds one polygon weld per contour in WeldPolygon. For each index, the weld is deleted if its
 * current main or secondary object differs from that index's input. The contour points are then
 * copied into the weld polygon. Weld settings and attributes are applied before the base step
 * runs.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Tekla.Structures.Model;

namespace GTLink.Tools
{
	/// <summary>
	/// Class that holds the input for a <see cref="PolygonWeldSolver"/>.
	/// </summary>
	class PolygonWeldSolverInput : BaseWeldSolverInput<PolygonWeld>, IBaseWeldSolverInput, ISolverInput
	{
		/// <summary>
		/// The <see cref="Weld"/> polygon.
		/// </summary>
		public IList<Contour> WeldPolygon { get; set; }

		/// <inheritdoc />
		public override int Count => MainPart == null || !MainPart.Any() || WeldPolygon == null ? 0 : WeldPolygon.Count;

		/// <inheritdoc />
		public override ModelObject NewModelObject() => new PolygonWeld();

		protected override void PreModifyObject(int i, PolygonWeld weld)
		{
			ModelObject weldMainObject = weld.MainObject;
			ModelObject modelObject1 = MainPart.ElementAtOrLast(i);
			if (weldMainObject == null || weldMainObject.Identifier.ID != modelObject1.Identifier.ID)
				weld.Delete();
			ModelObject weldSecondaryObject = weld.SecondaryObject;
			// With no secondary parts given, the main part for this index also serves as the
			// secondary object.
			ModelObject modelObject2 = (SecondaryPart != null && SecondaryPart.Any() ? SecondaryPart.ElementAtOrLast(i) : MainPart.ElementAtOrLast(i));
			if (weldSecondaryObject == null || weldSecondaryObject.Identifier.ID != modelObject2.Identifier.ID)
				weld.Delete();
			ArrayList points = WeldPolygon[i].ContourPoints;
			// A new ArrayList is built from the contour points, so the weld polygon keeps its own
			// list rather than the contour's.
			weld.Polygon.Points = new ArrayList(points);
			ApplyWeldThings(i, weld);
			ApplyWeldAttributes(i, weld);
			base.PreModifyObject(i, weld);
		}
	}
}
