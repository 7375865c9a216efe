/*
 * Grasshopper component that places points in the Tekla model, either as control points or as
 * beams built from the default BeamPoint attributes, using CreateModelObjectComponent to create
 * them. GetSolverInput checks the point list, passes it straight through to the point output and
 * builds one solver input for the chosen point type. Changing the type deletes the objects made
 * under the previous type before new ones are built.
 */
using System;
using System.Drawing;
using System.Linq;
using GTLink.Properties;
using GTLink.Tools;
using GTLink.Types;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using Tekla.Structures.Model;
using Tekla.Structures.Model.UI;
using Tekla.Structures.Geometry3d;

namespace GTLink.Components
{
    public class PointDisplayComponent : CreateModelObjectComponent
    {
        public PointDisplayComponent() : base(ParamInfos.PointDisplayComponent)
        {
            DeleteIfInputIsEmpty = true;
            DeleteIfInputIsEmptyVisible = false;
        }

        public enum PointType { ControlPoint, BeamPoint, }
        private PointType _lastType;

        public override void RemovedFromDocument(GH_Document document)
        {
            // Created objects are deleted along with the component, except under an external
            // trigger.
            if (!ExternalTrigger) DeleteObjects(true, false);
            base.RemovedFromDocument(document);
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddPointParameter(ParamInfos.Point.Name, ParamInfos.Point.NickName, ParamInfos.Point.Description, GH_ParamAccess.list);
            pManager[pManager.ParamCount - 1].Optional = true;

            pManager.AddParameter(new EnumParam<PointType>(ParamInfos.PointType, GH_ParamAccess.item, 1));
            pManager[pManager.ParamCount - 1].Optional = true;

            base.RegisterInputParams(pManager);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddPointParameter(ParamInfos.Point.Name, ParamInfos.Point.NickName, ParamInfos.Point.Description, GH_ParamAccess.list);
            base.RegisterOutputParams(pManager);
        }

        protected override SolverInputs GetSolverInput(IGH_DataAccess DA)
        {
            SolverInputs solverInputs = new SolverInputs(false, false);
            //Index 0
            GH_Structure<GH_Point> points;
            // A failed read or a tree with no items marks the inputs as empty rather than bad.
            if (!DA.GetDataTree(ParamInfos.Point.Name, out points) || points.DataCount == 0)
                solverInputs.EmptyInputs = true;


            //Index 1
            object type = null;
            if (!DA.GetData(ParamInfos.PointType.Name, ref type))
                type = null;

            // Null items are dropped before the rest are converted to Tekla points.
            var _points = points.Where(p => p != null).Select(p => GeometryHelper.GetTeklaPoint(p.Value)).ToList();
            // Items were supplied but none survived: a null first item is treated as empty input
            // with a warning, and anything else as bad input with an error.
            if (points.DataCount > 0 && !_points.Any())
            {
                if (points.First() == null)
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, $"{ParamInfos.Point.Name} input is null or invalid.");
                    solverInputs.EmptyInputs = true;
                }

                else
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "No points in input");
                    solverInputs.BadInputs = true;
                }
            }

            int index = Params.IndexOfOutputParam(ParamInfos.Point.Name);
            // The output receives the input tree as read, including any null items.
            DA.SetDataTree(index, points);

            // If the type input is missing or cannot be converted, the enum default, ControlPoint,
            // is used.
            PointType pointType = EnumHelpers.ObjectToEnumValue<PointType>(type) ?? default;

            ISolverInput solverInput = null;

            // Switching type removes the objects created under the previous type before the new
            // solver input is built.
            if (pointType != _lastType) DeleteObjects(true, false);
            _lastType = pointType;

            switch (pointType)
            {
                case PointType.ControlPoint:
                    solverInput = new PointSolverInput() { Points = _points };
                    break;

                case PointType.BeamPoint:

                    string DefaultProfile = DefaultAttributes.BeamPoint.Profile;
                    // The beam height is read from the default profile string.
                    double height = GetHeight(DefaultProfile);
                    solverInput = new PointBeamSolverInput()
                    {
                        DefaultPartAttributes = DefaultAttributes.BeamPoint,
                        Points = _points,
                        Height = height,
                        Profiles = new string[] { DefaultProfile },
                    };
                    break;
            }
            
            solverInputs.Add(solverInput);
            return solverInputs;
        }

        private double GetHeight(string profile)
        {
            try
            {
                // Takes the first run of digits in the profile: 'HEA300' gives 300 and '200*200'
                // gives 200.
                var heightString = System.Text.RegularExpressions.Regex.Matches(profile, @"\d+")[0].Value;
                var height = Convert.ToDouble(heightString);
                // A parsed height of zero falls back to 200.
                return height > 0 ? height : 200;
            }
            catch
            {
                // A profile with no digits has no match at index 0, so the indexer throws and 200
                // is returned.
                return 200;
            }
        }

        private string GetProfile(double size, string NodeType = null)
        {
            // Builds a square size string, so 150 gives '150*150'.
            return $"{size}*{size}";

        }

        public override GH_Exposure Exposure => GH_Exposure.tertiary;
        protected override Bitmap Icon => Resources.Points;
        
    }
}
