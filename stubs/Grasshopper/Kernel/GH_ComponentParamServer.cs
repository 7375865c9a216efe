// Stand-in for Grasshopper's GH_ComponentParamServer: the input and output parameters of a component.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Grasshopper.Kernel
{
    public class GH_ComponentParamServer : IEnumerable<IGH_Param>
    {
        private readonly IGH_Component m_owner;

        internal GH_ComponentParamServer(IGH_Component owner)
        {
            m_owner = owner;
        }

        public List<IGH_Param> Input { get; } = new List<IGH_Param>();
        public List<IGH_Param> Output { get; } = new List<IGH_Param>();

        public int IndexOfInputParam(string name) => IndexOf(Input, name);
        public int IndexOfOutputParam(string name) => IndexOf(Output, name);

        /// <summary>The parameter with that Name, else the first with that NickName; -1 if none.</summary>
        internal static int IndexOf(List<IGH_Param> list, string name)
        {
            int index = list.FindIndex(p => p.Name == name);
            return index >= 0 ? index : list.FindIndex(p => p.NickName == name);
        }

        public bool RegisterInputParam(IGH_Param param) => RegisterInputParam(param, Input.Count);
        public bool RegisterInputParam(IGH_Param param, int index) => Register(Input, param, index, GH_ParameterSide.Input);
        public bool RegisterOutputParam(IGH_Param param) => RegisterOutputParam(param, Output.Count);
        public bool RegisterOutputParam(IGH_Param param, int index) => Register(Output, param, index, GH_ParameterSide.Output);

        private bool Register(List<IGH_Param> list, IGH_Param param, int index, GH_ParameterSide side)
        {
            if (param == null || list.Contains(param))
                return false;
            (param as IGH_ParamKernel)?.SetOwner(m_owner, side);
            list.Insert(System.Math.Max(0, System.Math.Min(index, list.Count)), param);
            return true;
        }

        public bool UnregisterInputParameter(IGH_Param param) => UnregisterInputParameter(param, true);

        /// <summary>Removes an input; isolating also drops its wires.</summary>
        public bool UnregisterInputParameter(IGH_Param param, bool isolate)
        {
            if (!Input.Remove(param))
                return false;
            if (isolate)
                param.RemoveAllSources();
            (param as IGH_ParamKernel)?.SetOwner(null, GH_ParameterSide.Input);
            return true;
        }

        public bool UnregisterOutputParameter(IGH_Param param) => UnregisterOutputParameter(param, true);

        public bool UnregisterOutputParameter(IGH_Param param, bool isolate)
        {
            if (!Output.Remove(param))
                return false;
            if (isolate)
                foreach (var recipient in param.Recipients.ToList())
                    recipient.RemoveSource(param);
            (param as IGH_ParamKernel)?.SetOwner(null, GH_ParameterSide.Output);
            return true;
        }

        /// <summary>Tells the component its parameters changed: it is expired.</summary>
        public void OnParametersChanged() => m_owner.ExpireSolution(false);

        public IEnumerator<IGH_Param> GetEnumerator() => Input.Concat(Output).GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
