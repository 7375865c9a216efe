// Stand-in for Grasshopper's GH_Component.GH_InputParamManager / GH_OutputParamManager: register parameters on a component.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using Grasshopper.Kernel.Parameters;
using Rhino.Geometry;

namespace Grasshopper.Kernel
{
    public abstract partial class GH_Component
    {
        /// <summary>What both managers share: adding a parameter, named and with its access, to one side.
        /// Inputs also take default values (GH_InputParamManager).</summary>
        public abstract class GH_ParamManager : IEnumerable<IGH_Param>
        {
            private readonly GH_Component m_owner;
            private readonly GH_ParameterSide m_side;

            internal GH_ParamManager(GH_Component owner, GH_ParameterSide side)
            {
                m_owner = owner;
                m_side = side;
            }

            public List<IGH_Param> Params => m_side == GH_ParameterSide.Input ? m_owner.Params.Input : m_owner.Params.Output;
            public int ParamCount => Params.Count;
            public IGH_Param this[int index] => Params[index];
            public IGH_Param Param(int index) => Params[index];

            public int AddParameter(IGH_Param parameter)
            {
                if (m_side == GH_ParameterSide.Input)
                    m_owner.Params.RegisterInputParam(parameter);
                else
                    m_owner.Params.RegisterOutputParam(parameter);
                return Params.IndexOf(parameter);
            }

            public int AddParameter(IGH_Param parameter, string name, string nickname, string description, GH_ParamAccess access)
            {
                parameter.Name = name;
                parameter.NickName = nickname;
                parameter.Description = description;
                parameter.Access = access;
                return AddParameter(parameter);
            }

            /// <summary>Adds a persistent parameter; the default values, if any, become its persistent data.</summary>
            protected int Add<T>(GH_PersistentParam<T> p, string name, string nickname, string description, GH_ParamAccess access, object @default = null)
                where T : class, Types.IGH_Goo
            {
                if (@default != null)
                    p.SetPersistentData(@default);
                return AddParameter(p, name, nickname, description, access);
            }

            /// <summary>
            /// Only these parameter kinds are offered here. Grasshopper's managers also add others,
            /// for example arcs, circles and surfaces through AddArcParameter, AddCircleParameter
            /// and AddSurfaceParameter.
            /// </summary>
            public int AddNumberParameter(string name, string nickname, string description, GH_ParamAccess access = GH_ParamAccess.item) =>
                Add(new Param_Number(), name, nickname, description, access);
            public int AddIntegerParameter(string name, string nickname, string description, GH_ParamAccess access = GH_ParamAccess.item) =>
                Add(new Param_Integer(), name, nickname, description, access);
            public int AddTextParameter(string name, string nickname, string description, GH_ParamAccess access = GH_ParamAccess.item) =>
                Add(new Param_String(), name, nickname, description, access);
            public int AddBooleanParameter(string name, string nickname, string description, GH_ParamAccess access = GH_ParamAccess.item) =>
                Add(new Param_Boolean(), name, nickname, description, access);
            public int AddGenericParameter(string name, string nickname, string description, GH_ParamAccess access = GH_ParamAccess.item) =>
                Add(new Param_GenericObject(), name, nickname, description, access);
            public int AddPointParameter(string name, string nickname, string description, GH_ParamAccess access = GH_ParamAccess.item) =>
                Add(new Param_Point(), name, nickname, description, access);
            public int AddVectorParameter(string name, string nickname, string description, GH_ParamAccess access = GH_ParamAccess.item) =>
                Add(new Param_Vector(), name, nickname, description, access);
            public int AddPlaneParameter(string name, string nickname, string description, GH_ParamAccess access = GH_ParamAccess.item) =>
                Add(new Param_Plane(), name, nickname, description, access);
            public int AddColourParameter(string name, string nickname, string description, GH_ParamAccess access = GH_ParamAccess.item) =>
                Add(new Param_Colour(), name, nickname, description, access);
            public int AddIntervalParameter(string name, string nickname, string description, GH_ParamAccess access = GH_ParamAccess.item) =>
                Add(new Param_Interval(), name, nickname, description, access);
            public int AddCurveParameter(string name, string nickname, string description, GH_ParamAccess access = GH_ParamAccess.item) =>
                Add(new Param_Curve(), name, nickname, description, access);
            public int AddLineParameter(string name, string nickname, string description, GH_ParamAccess access = GH_ParamAccess.item) =>
                Add(new Param_Line(), name, nickname, description, access);
            public int AddGeometryParameter(string name, string nickname, string description, GH_ParamAccess access = GH_ParamAccess.item) =>
                Add(new Param_Geometry(), name, nickname, description, access);
            public int AddMeshParameter(string name, string nickname, string description, GH_ParamAccess access = GH_ParamAccess.item) =>
                Add(new Param_Mesh(), name, nickname, description, access);
            public int AddBrepParameter(string name, string nickname, string description, GH_ParamAccess access = GH_ParamAccess.item) =>
                Add(new Param_Brep(), name, nickname, description, access);
            public int AddBoxParameter(string name, string nickname, string description, GH_ParamAccess access = GH_ParamAccess.item) =>
                Add(new Param_Box(), name, nickname, description, access);

            public IEnumerator<IGH_Param> GetEnumerator() => Params.GetEnumerator();
            IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
        }

        public class GH_InputParamManager : GH_ParamManager
        {
            internal GH_InputParamManager(GH_Component owner) : base(owner, GH_ParameterSide.Input) { }

            /// <summary>
            /// Each default in this stub is a single value. Grasshopper's input manager also has
            /// overloads that take several defaults, for example an IEnumerable&lt;double&gt; for
            /// numbers.
            /// </summary>
            public int AddNumberParameter(string name, string nickname, string description, GH_ParamAccess access, double @default) =>
                Add(new Param_Number(), name, nickname, description, access, @default);
            public int AddIntegerParameter(string name, string nickname, string description, GH_ParamAccess access, int @default) =>
                Add(new Param_Integer(), name, nickname, description, access, @default);
            public int AddTextParameter(string name, string nickname, string description, GH_ParamAccess access, string @default) =>
                Add(new Param_String(), name, nickname, description, access, @default);
            public int AddBooleanParameter(string name, string nickname, string description, GH_ParamAccess access, bool @default) =>
                Add(new Param_Boolean(), name, nickname, description, access, @default);
            /// <summary>
            /// Points take their defaults only as a sequence in this stub. Grasshopper's input
            /// manager also offers an overload with a single Point3d default.
            /// </summary>
            public int AddPointParameter(string name, string nickname, string description, GH_ParamAccess access, IEnumerable<Point3d> @default) =>
                Add(new Param_Point(), name, nickname, description, access, @default);
            public int AddVectorParameter(string name, string nickname, string description, GH_ParamAccess access, Vector3d @default) =>
                Add(new Param_Vector(), name, nickname, description, access, @default);
            public int AddPlaneParameter(string name, string nickname, string description, GH_ParamAccess access, Plane @default) =>
                Add(new Param_Plane(), name, nickname, description, access, @default);
            public int AddColourParameter(string name, string nickname, string description, GH_ParamAccess access, Color @default) =>
                Add(new Param_Colour(), name, nickname, description, access, @default);
            public int AddIntervalParameter(string name, string nickname, string description, GH_ParamAccess access, Interval @default) =>
                Add(new Param_Interval(), name, nickname, description, access, @default);
        }

        public class GH_OutputParamManager : GH_ParamManager
        {
            internal GH_OutputParamManager(GH_Component owner) : base(owner, GH_ParameterSide.Output) { }
        }
    }
}
