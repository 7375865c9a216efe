/*
 * Builds SingleRebar objects, one per entry in Polygons; Count is zero when there are no father
 * objects or no polygons. PreModifyObject assigns the polygon for each index, then the rebar
 * attributes, then the hooks, and finally calls the base class. The attribute rules match those of
 * the rebar groups, but a single bar has no start or end points, group spacing or stirrup type
 * here.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using GTLink.Types;
using Tekla.Structures.Catalogs;
using Tekla.Structures.Model;

namespace GTLink.Tools
{
    internal class SingleRebarSolverInput : ReinforcementSolverInput<SingleRebar>
    {
        public IList<Polygon> Polygons { get; set; }

        public override int Count
        {
            get
            {
                // For example, two polygons and at least one father object give a Count of 2.
                return FatherObjects == null || FatherObjects.Any() == false || Polygons == null ? 0 : Polygons.Count;
            }
        }

        public override ModelObject NewModelObject()
        {
            return new SingleRebar();
        }

        protected override void PreModifyObject(int i, SingleRebar rebar)
        {
            if (Polygons != null && Polygons.Any())
                rebar.Polygon = Polygons.ElementAtOrLast(i);

            ApplyRebarAttributes(i, rebar);
            ApplyHookAttributes(i, rebar);
            base.PreModifyObject(i, rebar);
        }

        /// <summary>
        /// An existing bar, one with a valid identifier, keeps its own value for each field the
        /// index entry leaves null. A new bar takes that value from DefaultRebarAttributes, which
        /// must then be set.
        /// </summary>
        private void ApplyRebarAttributes(int i, SingleRebar reinforcement)
        {
            var rebarAttributes = RebarAttributes != null && RebarAttributes.Any() ? RebarAttributes.ElementAtOrLast(i) : null;

            if (reinforcement.Identifier.IsValid())
            {
                reinforcement.NumberingSeries = rebarAttributes?.NumberingSeries ?? reinforcement.NumberingSeries;
                reinforcement.Name = rebarAttributes?.Name ?? reinforcement.Name;
                reinforcement.Size = rebarAttributes?.Size ?? reinforcement.Size;
                reinforcement.Grade = rebarAttributes?.Grade ?? reinforcement.Grade;
                // Radius values are copied into a new ArrayList, and a Class of 0 or less keeps
                // the current class.
                reinforcement.RadiusValues = rebarAttributes?.RadiusValues != null ? new ArrayList(rebarAttributes.RadiusValues) : reinforcement.RadiusValues;
                reinforcement.Class = rebarAttributes?.Class > 0 ? rebarAttributes.Class : reinforcement.Class;
            }
            else
            {
                // A fresh NumberingSeries is built from the default prefix and start number
                // instead of sharing the default object. For new bars, a Class of 0 or less falls
                // back to the default class.
                reinforcement.NumberingSeries = rebarAttributes?.NumberingSeries ?? new NumberingSeries(DefaultRebarAttributes.NumberingSeries.Prefix, DefaultRebarAttributes.NumberingSeries.StartNumber);
                reinforcement.Name = rebarAttributes?.Name ?? DefaultRebarAttributes.Name;
                reinforcement.Size = rebarAttributes?.Size ?? DefaultRebarAttributes.Size;
                reinforcement.Grade = rebarAttributes?.Grade ?? DefaultRebarAttributes.Grade;
                reinforcement.RadiusValues = new ArrayList(rebarAttributes?.RadiusValues ?? DefaultRebarAttributes.RadiusValues);
                reinforcement.Class = rebarAttributes?.Class > 0 ? rebarAttributes.Class : DefaultRebarAttributes.Class;
            }
        }

        /// <summary>
        /// Skipped when there is no hook list or no entry for this index; otherwise the start and
        /// end hooks are each overwritten field by field.
        /// </summary>
        private void ApplyHookAttributes(int i, SingleRebar reinforcement)
        {
            if (HookAttributes == null || !HookAttributes.Any()) return;

            var hookAttributes = HookAttributes.ElementAtOrLast(i);

            if (hookAttributes == null) return;

            //Set start hook attributes
            reinforcement.StartHook.Shape = hookAttributes.StartHook.Shape;
            reinforcement.StartHook.Angle = hookAttributes.StartHook.Angle;
            reinforcement.StartHook.Radius = hookAttributes.StartHook.Radius;
            reinforcement.StartHook.Length = hookAttributes.StartHook.Length;

            //Set end hook attributes
            reinforcement.EndHook.Shape = hookAttributes.EndHook.Shape;
            reinforcement.EndHook.Angle = hookAttributes.EndHook.Angle;
            reinforcement.EndHook.Radius = hookAttributes.EndHook.Radius;
            reinforcement.EndHook.Length = hookAttributes.EndHook.Length;
        }
    }
}
