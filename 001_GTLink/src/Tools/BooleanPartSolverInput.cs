using System.Collections.Generic;
using System.Linq;
using Tekla.Structures;
using Tekla.Structures.Model;

namespace GTLink.Tools
{
	/// <summary>
	/// Class that holds the input for a <see cref="BooleanPartSolver"/>.
	/// </summary>
	class BooleanPartSolverInput : BooleanSolverInput<BooleanPart>
	{
		/// <summary>
		/// The operative parts of the boolean.
		/// </summary>
		public IList<Part> OperativeParts { get; set; }

		/// <summary>
		/// If <c>true</c> the logic will try to delete the <see cref="OperativeParts"/>.
		/// </summary>
		public bool DeleteOperativeParts { get; set; }

		/// <inheritdoc />
		public override int Count => FatherObjects == null || !FatherObjects.Any() || OperativeParts == null || !OperativeParts.Any() ? 0 : FatherObjects.Count == 1 ? OperativeParts.Count : FatherObjects.Count;

		/// <inheritdoc />
		public override ModelObject NewModelObject() => new BooleanPart();

		/// <inheritdoc />
		protected override void PreModifyObject(int i, BooleanPart booleanPart)
		{
			// The father is assigned by the base before the operative part is handled.
			base.PreModifyObject(i, booleanPart);
			// Count follows OperativeParts for a single father and FatherObjects otherwise.
			Part operativePart = OperativeParts.ElementAtOrLast(i);

			// Unlike the add variant, the part is not read back with Select first.
			if (operativePart.Identifier.IsValid())
			{
				// The old boolean is deleted and its identifier cleared, so it no longer refers to
				// the old model object.
				booleanPart.Delete();
				booleanPart.Identifier = new Identifier();

				operativePart.Class = "BlOpCl";
				booleanPart.OperativePart = operativePart;
			}
		}

		/// <inheritdoc />
		protected override bool PostModifyObject(int i, BooleanPart booleanPart)
		{
			base.PostModifyObject(i, booleanPart);
			if (DeleteOperativeParts)
			{
				// A shared last operative part is deleted only at the last father; with one part
				// and three fathers, only i = 2 deletes it.
				if (i < OperativeParts.Count - 1 || i >= FatherObjects.Count - 1)
				{
					Part operativePart = OperativeParts.ElementAtOrLast(i);
					if (operativePart.Identifier.IsValid())
					{
						operativePart.Delete();
						// The identifier is left as it is, so IsValid can still pass for this
						// deleted part.
						return true;
					}
				}
			}

			return false;
		}
	}
}
