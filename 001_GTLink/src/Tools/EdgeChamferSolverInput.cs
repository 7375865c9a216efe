/*
 * Fills one EdgeChamfer per index from parallel input lists. The base step first sets the father
 * object, and deletes the chamfer if its father changed. Then the chamfer gets its profile, name,
 * both end points from one line, end types and bevel dimensions. Count is Lines.Count, or 0 when
 * no father objects or no lines are given, so Lines sets how many chamfers are made.
 */
using System.Collections.Generic;
using System.Linq;
using Tekla.Structures.Geometry3d;
using Tekla.Structures.Model;
using Tekla.Structures;

namespace GTLink.Tools
{
	/// <summary>
	/// Class that holds the input for a <see cref="EdgeChamferSolver"/>.
	/// </summary>
	internal class EdgeChamferSolverInput : BooleanSolverInput<EdgeChamfer>
	{
		/// <summary>
		/// The lines to use for the <see cref="EdgeChamfer"/>.
		/// </summary>
		public IList<System.Tuple<Point, Point>> Lines { get; set; }
		/// <summary>
		/// The chamfer profile for each edge, read through ElementAtOrLast like the other per-edge
		/// lists below.
		/// </summary>
		public IList<Chamfer> Chamfers { get; set; }

		public IList<EdgeChamfer.ChamferEndTypeEnum> FirstChamferEndTypes { get; set; }
		public IList<double> FirstBevelDimensions { get; set; }
		public IList<EdgeChamfer.ChamferEndTypeEnum> SecondChamferEndTypes { get; set; }
		public IList<double> SecondBevelDimensions { get; set; }
		public IList<string> Names { get; set; }


		/// <inheritdoc />
		public override int Count => FatherObjects == null || !FatherObjects.Any() || Lines == null ? 0 : Lines.Count;

		/// <inheritdoc />
		public override ModelObject NewModelObject() => new EdgeChamfer();

		/// <inheritdoc />
		protected override void PreModifyObject(int i, EdgeChamfer chamfer)
		{
			// Runs first, so the father is assigned before any geometry is written.
			base.PreModifyObject(i, chamfer);

			chamfer.Chamfer = Chamfers.ElementAtOrLast(i);
			chamfer.Name = Names.ElementAtOrLast(i);
			// Lines is indexed directly, unlike the other lists, because Count equals Lines.Count.
			chamfer.FirstEnd = Lines[i].Item1;
			chamfer.FirstChamferEndType = FirstChamferEndTypes.ElementAtOrLast(i);
			chamfer.FirstBevelDimension = FirstBevelDimensions.ElementAtOrLast(i);
			chamfer.SecondEnd = Lines[i].Item2;
			chamfer.SecondChamferEndType = SecondChamferEndTypes.ElementAtOrLast(i);
			chamfer.SecondBevelDimension = SecondBevelDimensions.ElementAtOrLast(i);
		}
	}
}
