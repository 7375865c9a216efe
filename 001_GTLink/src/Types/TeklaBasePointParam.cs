/*
 * Lets a Tekla BasePoint travel on Grasshopper wires and turn into Rhino geometry.
 * TeklaBasePointParam creates TeklaBasePointGoo for incoming data, and the goo accepts a BasePoint
 * directly. When asked for a GH_Point, TeklaPointGoo or GH_Plane, the goo builds one from the base
 * point's model location and angle to north through GeometryHelper. The param also offers a menu
 * item for inserting its default source component.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using GTLink.Components;
using GTLink.Properties;
using GTLink.Tools;
using System;
using System.Windows.Forms;
using Tekla.Structures.Model;

namespace GTLink.Types
{
    public class TeklaBasePointParam : GH_Param<GH_Goo<BasePoint>>, IDoubleClickParam
    {
        /// <summary>
        /// Types exposed through IDoubleClickParam; the param hands itself to
        /// DoubleClickParamHelper when building its menu.
        /// </summary>
        public Type DefaultSourceType { get; set; } = typeof(AutoValueListComponent);
        public Type DefaultRecipientType { get; set; } = typeof(GH_Point);
        
        public TeklaBasePointParam(IGH_InstanceDescription tag) : base(tag) { }
        public TeklaBasePointParam(IGH_InstanceDescription tag, GH_ParamAccess access) : base(tag, access) { }
            
        public override void AppendAdditionalMenuItems(ToolStripDropDown menu)
        {
            base.AppendAdditionalMenuItems(menu);
            DoubleClickParamHelper.AppendInsertDefaultSourceMenuItem(menu, this); 
        }

        protected override GH_Goo<BasePoint> InstantiateT()
        {
            return new TeklaBasePointGoo();
        }
        
        public override Guid ComponentGuid => new Guid("67b3fd86-2b27-48fc-a7a8-3c2cb9f1538a");
        
        protected override System.Drawing.Bitmap Icon => Resources.BasePoint;
    }

    public class TeklaBasePointGoo : GH_Goo<BasePoint>
    {
        public TeklaBasePointGoo() { }
        
        public TeklaBasePointGoo(BasePoint basePoint) : base(basePoint)
        {
            Value = basePoint;
        }

        public override IGH_Goo Duplicate()
        {
            return this;
        }

        public override bool IsValid => true;

        public override bool CastFrom(object source)
        {
            if (source is BasePoint sourceType)
            {
                Value = sourceType;
                return true;
            }
            
            return base.CastFrom(source);
        }

        /// <summary>
        /// Conversion applies only to goo target types. Any other Q, or a goo type other than the
        /// three handled here, goes to the base cast.
        /// </summary>
        public override bool CastTo<Q>(ref Q target)
        {
            if (typeof(IGH_Goo).IsAssignableFrom(typeof(Q)))
            {
                IGH_Goo outObj = null;

                // Takes the LocationInModel coordinates as a Tekla point and converts it to Rhino;
                // a TeklaPointGoo request is also built as a GH_Point first.
                if (typeof(Q) == typeof(GH_Point) || typeof(Q) == typeof(TeklaPointGoo))
                {
                    var targetPoint = GeometryHelper.GetRhinoPoint(new Tekla.Structures.Geometry3d.Point(Value.LocationInModelX, Value.LocationInModelY, Value.LocationInModelZ));
                    outObj = new GH_Point(targetPoint);
                }
                else if (typeof(Q) == typeof(GH_Plane))
                {
                    var basePointAngle = Value.AngleToNorth;
                    var origin = new Tekla.Structures.Geometry3d.Point(Value.LocationInModelX, Value.LocationInModelY, Value.LocationInModelZ);
                    // AngleToNorth is read as radians and rotates the world X and Y axes about Z.
                    // For an angle of π/2 the X axis is (0, 1, 0) and the Y axis is (-1, 0, 0).
                    var xVector = new Tekla.Structures.Geometry3d.Vector(Math.Cos(basePointAngle), Math.Sin(basePointAngle), 0);
                    var yVector = new Tekla.Structures.Geometry3d.Vector(-Math.Sin(basePointAngle), Math.Cos(basePointAngle), 0);
                    
                    var referencePlane = new Tekla.Structures.Model.Plane()
                    {
                        Origin = origin,
                        AxisX = xVector,
                        AxisY = yVector
                    };

                    var targetPlane = GeometryHelper.GetRhinoPlane(referencePlane);
                    outObj = new GH_Plane(targetPlane);
                }
                
                if (outObj != null)
                {
                    // Three routes are tried in order. The built goo is handed over when Q can
                    // hold it. Otherwise the goo is asked to cast itself. Failing that, a blank Q
                    // is created, which needs a parameterless constructor, and it casts from the
                    // built goo.
                    if (typeof(Q).IsAssignableFrom(outObj.GetType()))
                    {
                        target = (Q)(object)outObj;
                        return true;
                    }
                    if (outObj.CastTo(out target))
                        return true;
                    target = (Q)Activator.CreateInstance(typeof(Q));
                    return (target as IGH_Goo).CastFrom(outObj);
                }
            }
            
            return base.CastTo(ref target);
        }

        public override string ToString()
        {
            if (Value == null)
                return "No value";
            
            var name = Value.Name.ToString();
            var point = "{" + Value.LocationInModelX.ToString() + ", " + Value.LocationInModelY.ToString() + ", " + Value.LocationInModelZ.ToString() + "}";
            
            // The stored angle is in radians and is shown in degrees, so an angle of π/2 prints as
            // 90.
            var angleToNorthInDegrees = Value.AngleToNorth * (180 / Math.PI);
            var angleToNorth = angleToNorthInDegrees.ToString();

            // Four lines: the literal BasePoint, the name, the {X, Y, Z} model location, and the
            // angle to north in degrees.
            return  $"BasePoint\n{name}\n{point}\n{angleToNorth}";
        }

        /// <summary>
        /// Falls back to BasePoint's own type names when no value is held.
        /// </summary>
        public override string TypeDescription => Value == null ? typeof(BasePoint).ToString() : Value.GetType().ToString();
        public override string TypeName => Value == null ? typeof(BasePoint).ToShortString() : Value.GetType().ToShortString();
    }
}
