using GTLink.Tools;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System;
using Tekla.Structures.Geometry3d;
using TKColor = Tekla.Structures.Model.UI.Color;
using TeklaPoint = Tekla.Structures.Geometry3d.Point;
using Color = System.Drawing.Color;

namespace GTLink.Components
{
    public class TextDisplayComponent : DisplayBaseComponent
    {
        /// <summary>
        /// Texts build up here across solve iterations until the next DrawInTekla call draws them
        /// and clears the list.
        /// </summary>
        private List<GraphicText> _textsToDraw = new List<GraphicText>();

        public TextDisplayComponent() : base(ParamInfos.TextDisplayComponent) { }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddPointParameter(
                ParamInfos.LocationPoint.Name,
                ParamInfos.LocationPoint.NickName,
                ParamInfos.LocationPoint.Description,
                GH_ParamAccess.item);

            pManager.AddTextParameter(
                ParamInfos.Text.Name,
                ParamInfos.Text.NickName,
                ParamInfos.Text.Description,
                GH_ParamAccess.item, "* TEXT *");
            pManager[pManager.ParamCount - 1].Optional = true;

            pManager.AddColourParameter(
                 ParamInfos.DisplayColor.Name,
                 ParamInfos.DisplayColor.NickName,
                 ParamInfos.DisplayColor.Description, GH_ParamAccess.item);
            pManager[pManager.ParamCount - 1].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager) { }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_Point pointArg = null;
            GH_String textArg = null;
            GH_Colour colorArg = null;

            // Obtain the data from inputs
            if (!DA.GetData(ParamInfos.LocationPoint.Name, ref pointArg))
                return;
            var rhinoLocation = pointArg.Value;
            string text;
            // The input carries "* TEXT *" as its default, so this fallback is only reached when
            // no text item can be read.
            if (!DA.GetData(ParamInfos.Text.Name, ref textArg))
                text = "* NO TEXT *";
            else
                text = textArg.Value;
            Color textColor;
            // Default colour is opaque grey, RGB 90, 90, 90.
            if (!DA.GetData(ParamInfos.DisplayColor.Name, ref colorArg))
                textColor = Color.FromArgb(90, 90, 90);
            else
                textColor = colorArg.Value;

            // Convert Rhino input parameters to Tekla objects
            var location = GeometryHelper.GetTeklaPoint(rhinoLocation);
            // Tekla colours use 0–1 per channel: 90 / 255.0 ≈ 0.353, and an alpha of 255 becomes
            // 1.0.
            var teklaColor = new TKColor(textColor.R / 255.0, textColor.G / 255.0, textColor.B / 255.0, textColor.A / 255.0);

            // Add it to the list of objects to be drawn next time the model objects are displayed
            _textsToDraw.Add(new GraphicText(location, text, teklaColor));
        }

        protected override void DrawInTekla(CancellationToken cancellationToken)
        {
            // Draw purple indicator arrow in Z direction 
            // This way you know which text components are draw with this component and can remove them very easily if you wish. (Rightclick -> Remove Tekla objects)
            var startPoint = new TeklaPoint(0, 0, 0);
            var endPoint = new TeklaPoint(0, 0, 1);
            var line = new PolyLine(new List<TeklaPoint>() { startPoint, endPoint });
            // The arrow is drawn in magenta (1, 0, 1) from the origin to z = 1. Its id is the base
            // from which the text ids below are derived.
            int indicatorArrowId = _drawer.DrawPolyLine(new Tekla.Structures.Model.UI.GraphicPolyLine(line, new TKColor(255.0 / 255.0, 0d / 255.0, 255.0 / 255.0), 1, Tekla.Structures.Model.UI.GraphicPolyLine.LineType.Solid));
            _ids.Add(indicatorArrowId);

            // Draw texts
            for (int i = 0; i < _textsToDraw.Count; i++)
            {
                // Breaking here still reaches the Clear call below, so texts not yet drawn are
                // dropped rather than kept for the next draw.
                if (cancellationToken != default(CancellationToken) && cancellationToken.IsCancellationRequested)
                    break;
                // Get information about the text item to draw
                var thisText = _textsToDraw[i];
                // The stored id is not taken from DrawText. It is counted down from the arrow id:
                // arrow 100 gives 99 for text 0 and 98 for text 1.
                _drawer.DrawText(thisText.Location, thisText.Text, thisText.Color);

                // Save the text's object id for when the objects are removed from the drawing
                // Important! You need to remove the text in reverse order! Otherwise you get a racecondition
                // and will crash when deleting! Totally weird which is why I wrote this comment.
                var index = indicatorArrowId - 1 - i;
                _ids.Add(index);
            }

            // Clear the texts that have been drawn
            _textsToDraw.Clear();
        }

        public override GH_Exposure Exposure => GH_Exposure.tertiary;
        protected override Bitmap Icon => Properties.Resources.DisplayText;
    }
}
