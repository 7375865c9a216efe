using Tekla.Structures.Model;

namespace GTLink.Tools
{
	/// <summary>
	/// Base class that holds the input for a <see cref="BooleanSolver{T}"/>.
	/// </summary>
	abstract class BooleanSolverInput<T> : SolverInput<T>, IBooleanSolverInput, ISolverInput where T : Tekla.Structures.Model.Boolean, new()
	{
		/// <summary>
		/// The father objects of the <see cref="Tekla.Structures.Model.Boolean"/>.
		/// </summary>
		public System.Collections.Generic.IList<ModelObject> FatherObjects { get; set; }

		/// <inheritdoc />
		public override int Count => FatherObjects?.Count ?? 0;

		protected override void PreModifyObject(int i, T boolean)
		{
			// If the father list is shorter than Count, the father is taken with ElementAtOrLast.
			ModelObject fatherObjectToUse = FatherObjects.ElementAtOrLast(i);
			ModelObject modelObject = boolean.Father;
			// An existing boolean whose father is missing or has a different ID is deleted before
			// the new father is set.
			if (modelObject == null || modelObject.Identifier.ID != fatherObjectToUse.Identifier.ID)
				boolean.Delete();
			boolean.Father = fatherObjectToUse;
			// The father is set before the base runs.
			base.PreModifyObject(i, boolean);
		}
	}
}
