/*
 * Fills a Tekla rebar group object one index at a time from parallel per-index lists of start and
 * end points, rebar attributes, hook attributes, group attributes and stirrup-type overrides.
 * Count decides how many objects are produced. PreModifyObject applies the points, then the rebar,
 * hook and group attributes, and then hands off to the base class. Each list entry is fetched by
 * index with ElementAtOrLast. Objects that already exist in the model keep their current values
 * for anything not supplied, while new objects fall back to DefaultRebarAttributes and
 * DefaultGroupAttributes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using GTLink.Types;
using Tekla.Structures.Catalogs;
using Tekla.Structures.Geometry3d;
using Tekla.Structures.Model;
using static Tekla.Structures.Model.RebarGroup;

namespace GTLink.Tools
{
    /// <summary>
    /// T must be a BaseRebarGroup with a parameterless constructor; the derived classes fix T to
    /// CircleRebarGroup, CurvedRebarGroup or RebarGroup and add the shape geometry.
    /// </summary>
    internal abstract class BaseRebarGroupSolverInput<T> : ReinforcementSolverInput<T>, IBaseRebarGroupSolverInput where T : BaseRebarGroup, new()
    {
        public IList<Point> StartPoints { get; set; }

        public IList<Point> EndPoints { get; set; }

        public IList<RebarGroupAttributes> GroupAttributes { get; set; }

        public RebarGroupAttributes DefaultGroupAttributes { get; set; }

        public IList<RebarGroupStirrupTypeEnum> GroupStirrupTypeOverrides { get; set; }

        public override int Count
        {
            get
            {
                // Zero when there is no father object or StartPoints is null; otherwise one object
                // per start point, so three start points give a Count of 3. The derived classes
                // replace this with their own geometry list.
                return FatherObjects == null || FatherObjects.Any() == false || StartPoints == null ? 0 : StartPoints.Count;
            }
        }

        protected override void PreModifyObject(int i, T rebars)
        {
            if (StartPoints != null && StartPoints.Any())
            {
                rebars.StartPoint = StartPoints.ElementAtOrLast(i);
                // A null end point is replaced by a default Point rather than left unset.
                rebars.EndPoint = EndPoints.ElementAtOrLast(i) ?? new Point();
            }

            ApplyRebarAttributes(i, rebars);
            ApplyHookAttributes(i, rebars);
            ApplyGroupAttributes(i, rebars);
            base.PreModifyObject(i, rebars);
        }

        /// <summary>
        /// Per-index rebar attributes are used only if a non-empty list was given; a null entry or
        /// a null field falls back property by property.
        /// </summary>
        private void ApplyRebarAttributes(int i, BaseRebarGroup reinforcement)
        {
            var rebarAttributes = RebarAttributes != null && RebarAttributes.Any() ? RebarAttributes.ElementAtOrLast(i) : null;

            // A valid identifier means the object already exists, so missing values keep what it
            // has; a new object takes them from DefaultRebarAttributes, which must then be set.
            if (reinforcement.Identifier.IsValid())
            {
                reinforcement.NumberingSeries = rebarAttributes?.NumberingSeries ?? reinforcement.NumberingSeries;
                reinforcement.Name = rebarAttributes?.Name ?? reinforcement.Name;
                reinforcement.Size = rebarAttributes?.Size ?? reinforcement.Size;
                reinforcement.Grade = rebarAttributes?.Grade ?? reinforcement.Grade;
                // RadiusValues are copied into a new ArrayList rather than assigned directly.
                reinforcement.RadiusValues = rebarAttributes?.RadiusValues != null ? new ArrayList(rebarAttributes.RadiusValues) : reinforcement.RadiusValues;
                // Class overrides only when positive, so a Class of 0 keeps the current class.
                reinforcement.Class = rebarAttributes?.Class > 0 ? rebarAttributes.Class : reinforcement.Class;
            }
            else
            {
                // The default numbering series is rebuilt from its prefix and start number instead
                // of being assigned directly.
                reinforcement.NumberingSeries = rebarAttributes?.NumberingSeries ?? new NumberingSeries(DefaultRebarAttributes.NumberingSeries.Prefix, DefaultRebarAttributes.NumberingSeries.StartNumber);
                reinforcement.Name = rebarAttributes?.Name ?? DefaultRebarAttributes.Name;
                reinforcement.Size = rebarAttributes?.Size ?? DefaultRebarAttributes.Size;
                reinforcement.Grade = rebarAttributes?.Grade ?? DefaultRebarAttributes.Grade;
                reinforcement.RadiusValues = new ArrayList(rebarAttributes?.RadiusValues ?? DefaultRebarAttributes.RadiusValues);
                reinforcement.Class = rebarAttributes?.Class > 0 ? rebarAttributes.Class : DefaultRebarAttributes.Class;
            }
        }

        /// <summary>
        /// Does nothing without a hook entry for this index; otherwise the shape, angle, radius and
        /// length of both hooks are overwritten, with no fallback per field.
        /// </summary>
        private void ApplyHookAttributes(int i, BaseRebarGroup reinforcement)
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

        private void ApplyGroupAttributes(int i, BaseRebarGroup reinforcement)
        {
            var groupAttributes = GroupAttributes != null && GroupAttributes.Any() ? GroupAttributes.ElementAtOrLast(i) : null;

            // Same existing-versus-new rule as the rebar attributes: SpacingType and ExcludeType
            // replace the current or default value only when greater than zero, and Spacings are
            // copied into a new ArrayList.
            if (reinforcement.Identifier.IsValid())
            {
                reinforcement.Spacings = groupAttributes?.Spacings != null ? new ArrayList(groupAttributes.Spacings) : reinforcement.Spacings;
                reinforcement.SpacingType = groupAttributes?.SpacingType > 0 ? groupAttributes.SpacingType : reinforcement.SpacingType;
                reinforcement.ExcludeType = groupAttributes?.ExcludeType > 0 ? groupAttributes.ExcludeType : reinforcement.ExcludeType;
            }
            else
            {
                reinforcement.Spacings = new ArrayList(groupAttributes?.Spacings ?? DefaultGroupAttributes.Spacings);
                reinforcement.SpacingType = groupAttributes?.SpacingType > 0 ? groupAttributes.SpacingType : DefaultGroupAttributes.SpacingType;
                reinforcement.ExcludeType = groupAttributes?.ExcludeType > 0 ? groupAttributes.ExcludeType : DefaultGroupAttributes.ExcludeType;
            }
        }

        /// <summary>
        /// Resolves the stirrup type in this order: a defined override for this index, then a
        /// non-negative StirrupType from the group attributes, then the existing object's own type,
        /// and last the default.
        /// </summary>
        protected RebarGroupStirrupTypeEnum GetRebarStirrupType(int i, BaseRebarGroup reinforcement)
        {
            if (GroupStirrupTypeOverrides?.Any() == true)
            {
                var stirrupType = GroupStirrupTypeOverrides.ElementAtOrLast(i);

                // An override cast from an undefined number, such as
                // (RebarGroupStirrupTypeEnum)99, fails this check and falls through to the group
                // attributes.
                if (Enum.IsDefined(stirrupType.GetType(), stirrupType))
                    return stirrupType;
            }

            var groupAttributes = GroupAttributes != null && GroupAttributes.Any() ? GroupAttributes.ElementAtOrLast(i) : null;

            RebarGroupStirrupTypeEnum stirrupTypeResult;

            if (groupAttributes != null && groupAttributes.StirrupType >= 0)
                stirrupTypeResult = groupAttributes.StirrupType;
            else if (reinforcement.Identifier.IsValid())
            {
                // A RebarGroup returns its own type. A CircleRebarGroup maps SINGLE_POLYGON across
                // and anything else to MULTIPLE_POLYGONS. Any other group type also gets
                // MULTIPLE_POLYGONS.
                stirrupTypeResult = reinforcement is RebarGroup group ? group.StirrupType
                                    : reinforcement is CircleRebarGroup circle ? (circle.StirrupType == CircleRebarGroup.CircleRebarGroupStirrupTypeEnum.SINGLE_POLYGON ? RebarGroupStirrupTypeEnum.SINGLE_POLYGON : RebarGroupStirrupTypeEnum.MULTIPLE_POLYGONS)
                                    : RebarGroupStirrupTypeEnum.MULTIPLE_POLYGONS;
            }
            else
                stirrupTypeResult = DefaultGroupAttributes.StirrupType;

            return stirrupTypeResult;
        }
    }
}
