/*
 * Defines the inputs for solvers that build rebar modifiers: a father rebar set list and a list of
 * contours, each paired with an int. The abstract base builds one modifier per contour, and its
 * PreModifyObject only hands the modifier on to the shared base step.
 */
using System;
using System.Collections.Generic;
using Tekla.Structures.Model;
using Tekla.Structures.Model.UI;

namespace GTLink.Tools;

public interface IRebarSetBaseModifierSolverInput : ISolverInput
{
    IList<Tekla.Structures.Model.ModelObject> FatherRebarSet { get; set; }
    IList<Tuple<Contour, int>> Curves { get; set; }
}

abstract class RebarSetBaseModifierSolverInput<T> : SolverInput<T>, IRebarSetBaseModifierSolverInput where T : BaseRebarModifier, new()
{
    public override int Count
    {
        get
        {
            // A null curve list gives a Count of zero, so no modifiers are built.
            if (Curves == null) return 0;

            return Curves.Count;
        }
    }

    public IList<Tekla.Structures.Model.ModelObject> FatherRebarSet { get; set; }
    public IList<Tuple<Tekla.Structures.Model.Contour, int>> Curves { get; set; }

    protected override void PreModifyObject(int i, T modifier)
    {
        base.PreModifyObject(i, modifier);
    }
}
