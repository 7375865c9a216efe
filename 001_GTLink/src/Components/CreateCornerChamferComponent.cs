/*
 * Grasshopper component that writes corner chamfers onto Tekla contour plates, polybeams and bent
 * plates. Each input part is matched by its list position to a branch of the chamfer tree and a
 * branch of the corner-index tree. The component edits the Chamfer of each contour point and then
 * either modifies the part or deletes and reinserts it, depending on TSPluginGuid. All of this
 * runs between TeklaSolverService.SolvingStarted and SolvingFinished.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using GTLink.Tools;
using System.Collections;
using System.Collections.Generic;
using Tekla.Structures.Model;
using System;
using Grasshopper.Kernel.Types;
using GTLink.Properties;
using System.Drawing;
using System.Linq;

namespace GTLink.Components
{
    public class CreateCornerChamferComponent : DeconstructModelObjectBaseComponent
    {
        /// <summary>
        /// Selects how edits reach the model: null means Modify plus a committed solve, otherwise
        /// parts are deleted and reinserted and the solve is not committed.
        /// </summary>
        public string TSPluginGuid { get; set; }

        public CreateCornerChamferComponent()
          : base(ParamInfos.CornerChamferComponent)
        {

        }

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            // The part list comes first, so the base class supplies it as the objects argument of
            // SolveInstance.
            base.RegisterModelObjectInputParam(pManager, ParamInfos.TeklaChamferablePart, GH_ParamAccess.list, new[] { typeof(ContourPlate), typeof(PolyBeam), typeof(BentPlate), typeof(LoftedPlate) });
            pManager.AddIntegerParameter(ParamInfos.ChamferCornerIndicies.Name, ParamInfos.ChamferCornerIndicies.NickName, ParamInfos.ChamferCornerIndicies.Description, GH_ParamAccess.tree);
            // Both trees are optional, so the component still solves with only parts; an empty
            // tree gives no branches and reaches the null-or-empty checks below.
            pManager[pManager.ParamCount - 1].Optional = true;
            pManager.AddGenericParameter(ParamInfos.Chamfers.Name, ParamInfos.Chamfers.NickName, ParamInfos.Chamfers.Description, GH_ParamAccess.tree);
            pManager[pManager.ParamCount - 1].Optional = true;
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            base.RegisterModelObjectOutputParam(pManager, ParamInfos.TeklaChamferablePart);
            // The part output is registered before the base outputs, so it is the first output.
            base.RegisterOutputParams(pManager);
        }

        protected override void SolveInstance(IGH_DataAccess DA, IList<ModelObject> objects)
        {
            GH_Structure<GH_Integer> chamferCornerIndex = new GH_Structure<GH_Integer>();
            GH_Structure<IGH_Goo> chamfers = new GH_Structure<IGH_Goo>();

            DA.GetDataTree(ParamInfos.ChamferCornerIndicies.Name, out chamferCornerIndex);
            DA.GetDataTree(ParamInfos.Chamfers.Name, out chamfers);

            try
            {
                TeklaSolverService.SolvingStarted();

                // Each chamfer item must be a GH_ObjectWrapper holding a Chamfer, or the casts
                // throw InvalidCastException.
                List<List<Chamfer>> chamfersLists = chamfers.Branches.Select(b => b.Select(c => (Chamfer)((GH_ObjectWrapper)c).Value).ToList()).ToList();
                List<List<int>> indexesLists = chamferCornerIndex.Branches.Select(b => b.Select(c => c.Value).ToList()).ToList();
                for (int i = 0; i < objects.Count; i++)
                {
                    IList<ContourPoint> contourPoints;
                    var part = objects[i];
                    if (part is ContourPlate plate)
                    {
                        // The array holds the contour points whose Chamfer is edited below.
                        contourPoints = plate.Contour.ContourPoints.Cast<ContourPoint>().ToArray();
                    }
                    else if (part is PolyBeam beam)
                    {
                        contourPoints = beam.Contour.ContourPoints.Cast<ContourPoint>().ToArray();
                    }
                    else if (part is BentPlate bentPlate)
                    {
                        // Only leg sections whose geometry node is a PolygonNode contribute, and
                        // their points are concatenated in leg order, so corner indices run across
                        // all legs.
                        contourPoints = bentPlate.Geometry.GetGeometryLegSections()
                            .Select(s => s.GeometryNode)
                            .Where(n => n is PolygonNode)
                            .Select(n => (n as PolygonNode).Contour)
                            .SelectMany(c => c.ContourPoints.Cast<ContourPoint>())
                            .ToArray();
                    }
                    else
                    {
                        // Any other part type, including LoftedPlate from the input filter, gets
                        // this error and is skipped without being changed.
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "The part must be a Plate, Bent Plate, Slab or PolyBeam");
                        continue;
                    }

                    // Branch i belongs to part i; the lookup goes through
                    // ElementAtOrLastOrDefault.
                    var contchamfers = chamfersLists.ElementAtOrLastOrDefault(i);
                    var conindexes = indexesLists.ElementAtOrLastOrDefault(i);

                    // With no chamfers for this part every corner is cleared by setting only the
                    // type to CHAMFER_NONE, which leaves the chamfer's other values in place.
                    if (contchamfers == null || !contchamfers.Any())
                    {

                        foreach (var cfy in contourPoints)
                        {
                            cfy.Chamfer.Type = Chamfer.ChamferTypeEnum.CHAMFER_NONE;
                        }
                    }
                    else if (conindexes == null || !conindexes.Any())
                    {
                        // Without indices, corner j takes chamfer j, and each corner receives its
                        // own Clone() rather than the input object.
                        for (int j = 0; j < contourPoints.Count; j++)
                        {
                            contourPoints[j].Chamfer = contchamfers.ElementAtOrLast(j).Clone();
                        }
                    }
                    else
                    {
                        for (int j = 0; j < contourPoints.Count; j++)
                        {
                            // IndexOf maps a corner to a position in the chamfer branch: with
                            // indices [0, 3] and chamfers [A, B], corner 3 gets B, corner 1 gets
                            // CHAMFER_NONE; a repeated index uses its first occurrence.
                            var index = conindexes.IndexOf(j);
                            if (index != -1)
                            {
                                contourPoints[j].Chamfer = contchamfers.ElementAtOrLast(index).Clone();
                            }
                            else
                            {
                                contourPoints[j].Chamfer.Type = Chamfer.ChamferTypeEnum.CHAMFER_NONE;

                            }
                        }
                    }

                    // For running inside TSPlugins application need to recreate part so the Tekla Model can update itself.
                    // Guessing this is not necessary for Add-In version as the model object is already inserted in the Tekla model, thus will raise a "Duplicate object" error
                    if (TSPluginGuid != null)
                    {
                        // User properties are read before Delete so they can be written back onto
                        // the reinserted part.
                        var userProperties = new Hashtable();
                        part.GetAllUserProperties(ref userProperties);
                        part.Delete();

                        // The label joins this component's InstanceGuid and the part's position,
                        // for example "<guid>_2" for the third part.
                        part.SetLabel(this.InstanceGuid.ToString() + "_" + i);

                        part.Insert();

                        // Properties are grouped by value type; only string, double and int values
                        // are restored by SetUserProperties.
                        var grouped = userProperties
                            .Cast<DictionaryEntry>()
                            .ToDictionary(u => (string)u.Key, u => u.Value)
                            .GroupBy(u => u.Value.GetType());
                        // Names and values are taken from the same group in the same order, so
                        // each name stays paired with its value.
                        var textUserProperties = grouped.FirstOrDefault(g => g.Key == typeof(string))?.Select(u => u.Key).ToList() ?? new List<string>();
                        var stringUserProperties = grouped.FirstOrDefault(g => g.Key == typeof(string))?.Select(u => (string)u.Value).ToList() ?? new List<string>();
                        var doubleUserPropertieNames = grouped.FirstOrDefault(g => g.Key == typeof(double))?.Select(u => u.Key).ToList() ?? new List<string>();
                        var doubleUserProperties = grouped.FirstOrDefault(g => g.Key == typeof(double))?.Select(u => (double)u.Value).ToList() ?? new List<double>();
                        var integerUserPropertyNames = grouped.FirstOrDefault(g => g.Key == typeof(int))?.Select(u => u.Key).ToList() ?? new List<string>();
                        var integerUserProperties = grouped.FirstOrDefault(g => g.Key == typeof(int))?.Select(u => (int)u.Value).ToList() ?? new List<int>();

                        part.SetUserProperties(textUserProperties, stringUserProperties, doubleUserPropertieNames, doubleUserProperties, integerUserPropertyNames, integerUserProperties);
                    }
                    // Add-In version
                    else
                    {
                        // Here the part stays in the model and Modify applies the edited contour
                        // chamfers.
                        part.Modify();
                    }
                };
            }
            finally
            {
                // Runs even when an exception escapes the loop; changes are committed only on the
                // Modify path.
                TeklaSolverService.SolvingFinished(commitChanges: TSPluginGuid == null);
            }

        }

        public override GH_Exposure Exposure => GH_Exposure.primary;

        protected override System.Drawing.Bitmap Icon => Resources.ChamferForCorner;
    }
}
