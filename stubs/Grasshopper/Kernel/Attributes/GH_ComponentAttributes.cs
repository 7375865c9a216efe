// Stand-in for Grasshopper's GH_ComponentAttributes: a component's box, inputs on the left, outputs on the right.
using System;
using System.Drawing;

namespace Grasshopper.Kernel.Attributes
{
    public class GH_ComponentAttributes : GH_Attributes<IGH_Component>
    {
        public GH_ComponentAttributes(IGH_Component owner) : base(owner) { }

        public RectangleF ContentBox { get; private set; }

        /// <summary>A 20-unit row for each parameter on the longer side; the parameters are laid out along the edges.</summary>
        protected override void Layout()
        {
            var input = Owner.Params.Input;
            var output = Owner.Params.Output;
            float height = 20 * Math.Max(1, Math.Max(input.Count, output.Count));
            Bounds = new RectangleF(Pivot.X, Pivot.Y, 120, height);
            ContentBox = new RectangleF(Pivot.X + 40, Pivot.Y, 40, height);
            for (int i = 0; i < input.Count; i++)
                input[i].Attributes.Bounds = new RectangleF(Pivot.X, Pivot.Y + i * height / input.Count, 40, height / input.Count);
            for (int i = 0; i < output.Count; i++)
                output[i].Attributes.Bounds = new RectangleF(Pivot.X + 80, Pivot.Y + i * height / output.Count, 40, height / output.Count);
        }
    }
}
