/*
 * Wraps Tekla HookAttributes for Grasshopper and converts single-hook data into them. CastFrom
 * tries, in turn, a raw HookAttributes, another goo holding HookAttributes, a RebarHookData, any
 * goo that casts to RebarHookData, a RebarHookDataNullable and any goo that casts to that. Only
 * after all of these fail does it fall back to the base cast. Both hook-data kinds go through
 * GetHookAttributes, which turns the one hook into custom hook data for both the start and the
 * end.
 */
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using GTLink.Tools;
using System.Collections.Generic;
using Tekla.Structures.Model;
using GTLink.Properties;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using GTLink.Components;

namespace GTLink.Types
{
    public class HookAttributesGoo : GH_Goo<HookAttributes>
    {
        public HookAttributesGoo() : base() { }
        public HookAttributesGoo(HookAttributes attr) : base(attr) { }

        public override bool IsValid { get { return true; } }

        public override bool CastFrom(object source)
        {
            if (source is HookAttributes)
            {
                Value = source as HookAttributes;
                return true;
            }

            // A goo that already holds HookAttributes is unwrapped here, before any of the
            // hook-data conversions below are tried.
            if (source is GH_Goo<HookAttributes>)
            {
                Value = (source as GH_Goo<HookAttributes>).Value;
                return true;
            }

            if (source is RebarHookData)
            {
                Value = GetHookAttributes(source as RebarHookData);
                return true;
            }

            // Other goos are asked to cast themselves; the first branch that succeeds wins, so a
            // goo able to give both hook-data kinds is read as the non-nullable one.
            if (source is IGH_Goo && (source as IGH_Goo).CastTo(out RebarHookData hook))
            {
                Value = GetHookAttributes(hook);
                return true;
            }

            if (source is RebarHookDataNullable)
            {
                Value = GetHookAttributes(source as RebarHookDataNullable);
                return true;
            }

            if (source is IGH_Goo && (source as IGH_Goo).CastTo(out RebarHookDataNullable hookNullable))
            {
                Value = GetHookAttributes(hookNullable);
                return true;
            }

            return base.CastFrom(source);
        }

        /// <summary>
        /// The one hook is applied to both ends. GetCustomHookData is called twice, so StartHook
        /// and EndHook are separate objects, and editing one leaves the other as it was. Rotation
        /// is set to 0 on this path.
        /// </summary>
        public static HookAttributes GetHookAttributes(RebarHookData hookData)
        {
            return new HookAttributes
            {
                StartHook = GetCustomHookData(hookData),
                EndHook = GetCustomHookData(hookData),
            };
        }

        /// <summary>
        /// Works like the overload above, but each unset field of the nullable data falls back to
        /// its type's default. For example, Angle 90 with Length unset gives Angle 90 and Length 0,
        /// and an unset Rotation gives 0.
        /// </summary>
        public static HookAttributes GetHookAttributes(RebarHookDataNullable hookData)
        {
            return new HookAttributes
            {
                StartHook = GetCustomHookData(hookData),
                EndHook = GetCustomHookData(hookData),
            };
        }

        private static RebarHookData CloneHookData(RebarHookData sourceData)
        {
            return new RebarHookData
            {
                Angle = sourceData.Angle,
                Length = sourceData.Length,
                Radius = sourceData.Radius,
                Shape = sourceData.Shape
            };
        }

        private static RebarHookCustomData GetCustomHookData(RebarHookData sourceData)
        {
            return new RebarHookCustomData
            {
                Angle = sourceData.Angle,
                Length = sourceData.Length,
                Radius = sourceData.Radius,
                Shape = sourceData.Shape,
                Rotation = 0,
            };
        }

        private static RebarHookCustomData GetCustomHookData(RebarHookDataNullable sourceData)
        {
            return new RebarHookCustomData
            {
                Angle = sourceData.Angle.GetValueOrDefault(),
                Length = sourceData.Length.GetValueOrDefault(),
                Radius = sourceData.Radius.GetValueOrDefault(),
                Shape = sourceData.Shape.GetValueOrDefault(),
                Rotation = sourceData.Rotation.GetValueOrDefault(),
            };
        }

        public override string ToString()
        {
            if (Value == null)
                return "No value";
            return Value.GetType().ToShortString();
        }

        public override string TypeDescription
        {
            get { return "Tekla rebar hook attributes"; }
        }

        public override string TypeName
        {
            get { return typeof(HookAttributes).ToShortString(); }
        }
    }
}
