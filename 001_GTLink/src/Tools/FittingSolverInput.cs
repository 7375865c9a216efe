using System.Collections.Generic;
using System.Linq;
using Tekla.Structures.Model;

namespace GTLink.Tools
{
	/// <summary>
	/// Class that holds the input for a <see cref="FittingSolver"/>.
	/// </summary>
	class FittingSolverInput : BooleanSolverInput<Fitting>
	{
		/// <summary>
		/// The planes to use for the <see cref="Fitting"/>.
		/// </summary>
		public IList<Plane> Planes { get; set; }

		/// <inheritdoc />
		public override int Count => FatherObjects == null || !FatherObjects.Any() || Planes == null || !Planes.Any() ? 0 : FatherObjects.Count == 1 ? Planes.Count : FatherObjects.Count;

		/// <inheritdoc />
		public override bool AlwaysRegenerate => true;

		/// <inheritdoc />
		public override ModelObject NewModelObject() => new Fitting();

		/// <inheritdoc />
		protected override void PreModifyObject(int i, Fitting fitting)
		{
			// The base call assigns the father first.
			base.PreModifyObject(i, fitting);
			// With one father, Count equals the number of planes. With several fathers, Count
			// equals the number of fathers, and the plane is taken with ElementAtOrLast.
			fitting.Plane = Planes.ElementAtOrLast(i);
		}
	}
}
