/*
 * Builds a Tekla multi-section profile from planar Grasshopper curves and outputs the profile's
 * name. SolveInstance checks the outline list (one to ten valid, planar curves) and the optional
 * hole tree. It then works out each section's relative location and Tekla plane, derives profile
 * and section names within a 20-character limit, and turns the curves into boundary point lists.
 * CreateTeklaProfile renders these as profile database export text through GetLisText and its
 * helpers, writes it to a temporary profile.lis, imports that folder through CatalogHandler and
 * deletes the folder. Outlines, holes, locations, planes and section names are matched by index,
 * so the i-th entry of each describes the same section.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using Tekla.Structures.Catalogs;
using Tekla.Structures.Geometry3d;
using GTLink.Tools;
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using Point = Tekla.Structures.Geometry3d.Point;

namespace GTLink.Components
{
    public class CreateProfileMultiSectionComponent : TeklaComponentBase
    {
        public CreateProfileMultiSectionComponent() : base(ParamInfos.CreateProfileMultiSectionComponent)
        {
            // Turns on the base-class control point setting; its MaxControlPointCount is later
            // passed to GetBoundaryPoints when the curves are converted.
            MaxControlPointCountVisible = true;
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // One curve per cross section, in the order the sections run along the profile.
            pManager.AddCurveParameter(ParamInfos.ProfileOutlineList.Name, ParamInfos.ProfileOutlineList.NickName, ParamInfos.ProfileOutlineList.Description, GH_ParamAccess.list);
            // Hole branches are paired with outlines by branch index, so branch i must hold the
            // holes of outline i.
            pManager.AddCurveParameter(ParamInfos.ProfileHolesTree.Name, ParamInfos.ProfileHolesTree.NickName, ParamInfos.ProfileHolesTree.Description, GH_ParamAccess.tree);
            pManager[pManager.ParamCount - 1].Optional = true;
            // Relative positions along the profile; if omitted they are spread evenly from 0 to 1
            // in SolveInstance.
            pManager.AddNumberParameter(ParamInfos.SectionRelativeLocation.Name, ParamInfos.SectionRelativeLocation.NickName, ParamInfos.SectionRelativeLocation.Description, GH_ParamAccess.list);
            pManager[pManager.ParamCount - 1].Optional = true;
            // Accepts points, curves or planes that override each section's origin, and with a
            // plane also its axes.
            pManager.AddGeometryParameter(ParamInfos.ProfileGeometryPlanes.Name, ParamInfos.ProfileGeometryPlanes.NickName, ParamInfos.ProfileGeometryPlanes.Description, GH_ParamAccess.list);
            pManager[pManager.ParamCount - 1].Optional = true;
            pManager.AddTextParameter(ParamInfos.ProfileName.Name, ParamInfos.ProfileName.NickName, ParamInfos.ProfileName.Description, GH_ParamAccess.item);
            pManager[pManager.ParamCount - 1].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddTextParameter(ParamInfos.Profile.Name, ParamInfos.Profile.NickName, ParamInfos.Profile.Description, GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // Stops before any validation or output when there is no Tekla connection.
            if (!IsConnectedToTekla(true)) { return; }

            int iteration = DA.Iteration;
            // One unit scaled by GeometryHelper.InvertedScale; every planarity and in-plane check
            // below uses this same tolerance.
            var planeTolerance = 1.0;
            planeTolerance *= GeometryHelper.InvertedScale;

            var sectionOutlines = new List<GH_Curve>();
            if (!DA.GetDataList<GH_Curve>(ParamInfos.ProfileOutlineList.Name, sectionOutlines) || !sectionOutlines.Any())
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Profile outlines list is empty");
                return;
            }

            if (sectionOutlines.Count > 10)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "A profile can have a maximum of 10 cross section outlines");
                return;
            }

            if (sectionOutlines.Any(c => !c.IsValid))
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, $"Profile outline is invalid");
                return;
            }

            // A failed TryGetPlane yields the default Plane, which the next check treats as the
            // "not planar" marker.
            var sectionPlanes = sectionOutlines.Select(c => c.Value.TryGetPlane(out Plane p, planeTolerance) ? p : default).ToList();
            if (sectionPlanes.Any(p => p.Equals(default)))
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, $"Profile outline is not planar");
                return;
            }

            if (DA.GetDataTree(ParamInfos.ProfileHolesTree.Name, out GH_Structure<GH_Curve> sectionHoles))
            {
                if (sectionHoles.Any(h => !h.Value.IsPlanar(planeTolerance)))
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, $"Profile holes are not planar");
                    return;
                }

                // Each hole branch is tested against the plane of the outline with the same index.
                for (int i = 0; i < sectionHoles.Branches.Count; i++)
                {
                    var sectionHoleCurves = sectionHoles.Branches[i];
                    var sectionPlane = sectionPlanes[i];

                    if (sectionHoleCurves.Any(h => !h.Value.IsInPlane(sectionPlane, planeTolerance)))
                    {
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, $"Profile holes are not in the same plane as the profile outline");
                        return;
                    }
                }
            }

            var locations = new List<double>();
            if (DA.GetDataList(ParamInfos.SectionRelativeLocation.Name, locations) && locations.Any())
            {
                if (locations.Any(l => l < 0 || l > 1.0))
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Location values must be between 0.0 and 1.0");
                }

                // Pads a short list by spacing the missing values evenly from the last given value
                // up to 1.0. Example: 4 outlines with [0, 0.5] gives lastLocation 0.5 and count 2,
                // so 0.75 and 1.0 are added. A longer list is left as is; only the first entries
                // are read later.
                if (locations.Count != sectionOutlines.Count && locations.Count < sectionOutlines.Count)
                {
                    var lastLocation = locations.Last();
                    var count = sectionOutlines.Count - locations.Count;
                    locations.AddRange(Enumerable.Range(1, count).Select(i => lastLocation + ((1.0 - lastLocation) * i / count)));
                }
            }
            else // Auto-calculate
            {
                // Evenly spaced values i/(n-1): 3 outlines give 0, 0.5, 1; a single outline gets
                // 0, with the divisor kept at 1 to avoid dividing by zero.
                var divisor = sectionOutlines.Count > 1 ? sectionOutlines.Count - 1 : 1;
                locations = Enumerable.Range(0, sectionOutlines.Count).Select(i => (double)i / divisor).ToList();
            }

            // These Tekla planes become the local coordinate systems in which each section's
            // points are written.
            var sectionTeklaPlanes = sectionPlanes.Select(p => GeometryHelper.GetUpAlignedTeklaPlane(p)).ToList();

            var geometryPlaneGeos = new List<IGH_GeometricGoo>();
            if (DA.GetDataList(ParamInfos.ProfileGeometryPlanes.Name, geometryPlaneGeos) && geometryPlaneGeos != null)
            {
                for (int i = 0; i < sectionTeklaPlanes.Count(); i++)
                {
                    var plane = sectionTeklaPlanes[i];
                    // Each section takes its matching input item through ElementAtOrLast(i).
                    var planeGeo = geometryPlaneGeos.ElementAtOrLast(i);
                    if (planeGeo is GH_Point)
                    {
                        var point = (planeGeo as GH_Point).Value;
                        // A point moves only the origin; the axes from GetUpAlignedTeklaPlane
                        // stay.
                        plane.Origin = GeometryHelper.GetTeklaPoint(point);
                    }
                    else if (planeGeo is GH_Curve)
                    {
                        var curve = (planeGeo as GH_Curve).Value;
                        plane.Origin = GeometryHelper.GetTeklaPoint(curve.PointAtStart);
                    }
                    else if (planeGeo is GH_Plane)
                    {
                        var rPlane = (planeGeo as GH_Plane).Value;
                        plane.Origin = GeometryHelper.GetTeklaPoint(rPlane.Origin);
                        // A plane input replaces both axes as well as the origin.
                        plane.AxisX = GeometryHelper.GetTeklaVector(rPlane.XAxis);
                        plane.AxisY = GeometryHelper.GetTeklaVector(rPlane.YAxis);
                    }
                    else
                    {
                        // Any other geometry type stops the solve with an error, without producing
                        // a profile.
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, $"Unable to determine the plane of the provided origin input");
                        return;
                    }
                }
            }
            else // Auto-calculate
            {
                for (int i = 0; i < sectionTeklaPlanes.Count(); i++)
                {
                    var sectionTeklaPlane = sectionTeklaPlanes[i];
                    var sectionCurve = sectionOutlines[i];

                    // Without origin input, each section is centred on the middle of its outline's
                    // bounding box.
                    sectionTeklaPlane.Origin = GeometryHelper.GetTeklaPoint(sectionCurve.Boundingbox.Center);
                }
            }

            string profileName = null;
            string profileFilename = null;
            string sectionNameBase = null;
            // One character for the "_" plus the digits needed to number the sections. Up to 9
            // outlines this is 2, as in "_0"; 10 outlines give 3, as in "_00" to "_09".
            int sectionPostFixLength = 1 + NumberOfDigits(sectionOutlines.Count);
            if (!DA.GetData(ParamInfos.ProfileName.Name, ref profileName) || string.IsNullOrWhiteSpace(profileName))
            {
                // Without a name, one is built from a hash of the component's InstanceGuid plus
                // the iteration index, so separate iterations get separate profiles.
                var iterationPostfix = "_" + iteration.ToString();
                profileFilename = "_" + GuidHandler.GetHash(InstanceGuid, 19 - iterationPostfix.Length).ToUpperInvariant();
                profileName = profileFilename + iterationPostfix;
                // Keeps section names at 20 characters. Example: iteration 0 with 3 outlines gives
                // iterationPostfix "_0" and sectionPostFixLength 2. The substring then takes 16
                // characters, the base becomes 18, and each "_N" section name is 20 long.
                sectionNameBase = profileFilename.Substring(0, 20 - sectionPostFixLength - iterationPostfix.Length) + iterationPostfix;
            }
            else
            {
                // A given name is trimmed, upper-cased and has spaces replaced by underscores,
                // e.g. " my prof " becomes "MY_PROF".
                profileFilename = profileName.Trim().ToUpperInvariant().Replace(' ', '_');
                profileName = profileFilename;
                // Section names always start with exactly one underscore: "MY_PROF" gives
                // "_MY_PROF", and "__X" gives "_X".
                sectionNameBase = "_" + profileName.TrimStart('_');

                if (sectionNameBase.Length + sectionPostFixLength > 20)
                {
                    // Cutting the base can make two profiles share section names, hence the
                    // warning below.
                    sectionNameBase = sectionNameBase.Substring(0, 20 - sectionPostFixLength);

                    AddRuntimeMessage(GH_RuntimeMessageLevel.Warning,
                    $"Section (i.e. profile subtype) names can be max 20 char, so the base section name was truncated to \"{sectionNameBase}\". Watch out for duplicates.");
                }
            }

            // Zero-padded index per section: base "_MY_PROF" with 3 outlines gives "_MY_PROF_0" to
            // "_MY_PROF_2".
            var profileSectionNames = sectionOutlines.Select((c, i) => sectionNameBase + "_" + i.ToString($"D{sectionPostFixLength - 1}")).ToList();

            bool openLoops = true;
            // Outlines and each hole branch go through the same conversion settings, producing one
            // point list per curve.
            var outlines = GeometryRhino2Tekla.GetBoundaryPoints(sectionOutlines.Cast<IGH_GeometricGoo>(), openLoops, MaxControlPointCount, ToleranceMm);
            var allHoles = sectionHoles.Branches.Select(b => GeometryRhino2Tekla.GetBoundaryPoints(b, openLoops, MaxControlPointCount, ToleranceMm)).ToList();

            CreateTeklaProfile(profileName, profileSectionNames, outlines, allHoles, locations, sectionTeklaPlanes);

            DA.SetData(ParamInfos.Profile.Name, profileName);
        }

        private void DeleteTeklaProfile(string profileName, string sectionName = null)
        {
            // Without a section name, the cross section to delete is assumed to share the
            // profile's name.
            sectionName = sectionName ?? profileName;

            // A Tekla macro script that drives the profile catalog dialog to remove the named
            // profile and then the cross-section dialog to remove the named section, confirming
            // and saving the database after each.
            var tsScriptPrimaryCommand = @"

                // Delete profile
                akit.Callback(""acmd_display_prof_dialog"", ""diaModifyProfileDialog"", ""main_frame"");
                akit.ValueChange(""diaModifyProfileDialog"", ""txtFldFilterString"", """ + profileName + @""");
                akit.TreeSelect(""diaModifyProfileDialog"", ""treeProfileControl"", ""Others"");
                akit.TreeSelect(""diaModifyProfileDialog"", ""treeProfileControl"", """ + profileName + @""");
                akit.PopupCallback(""diaDeleteProfileItemCB"", ""DialogName = diaModifyProfileDialog"", ""diaModifyProfileDialog"", ""treeProfileControl"");
                akit.ModalDialog(1);
                akit.PushButton(""butOk"", ""diaModifyProfileDialog"");
                akit.PushButton(""butOk"", ""diaProfileDatabaseSave"");

                // Delete cross section
                akit.Callback(""acmd_display_profcs_dialog"", ""NewModifyCrossSection"", ""main_frame"");
                akit.ListSelect(""diaModifyProfileCrossSection"", ""listCrossSections"", new string[] { """ + sectionName + @""" });
                akit.PushButton(""butDeleteCrossSection"", ""diaModifyProfileCrossSection"");
                akit.PushButton(""butOk"", ""diaModifyProfileCrossSection"");
                akit.PushButton(""butOk"", ""diaProfileDatabaseSave"");

                ";

            // Connects before running the script so ExecuteScript has a Tekla session to act on.
            Tekla.Structures.TeklaStructures.Connect();
            Tekla.Structures.TeklaStructures.ExecuteScript(tsScriptPrimaryCommand);
        }

        private void CreateTeklaProfile(string profileName, List<string> sectionNames, IList<IList<Point>> outlines, IList<IList<IList<Point>>> holes, IList<double> locations, IList<Tekla.Structures.Model.Plane> planes)
        {
            var lisText = GetLisText(profileName, sectionNames, outlines, holes, locations, planes);

            // A fixed folder under the user's temp path is created on each call, so the import
            // sees only this profile's file.
            var exportDirectoryPath = Path.Combine(Path.GetTempPath(), "LisFiles");
            var lisFileFullPath = Path.Combine(exportDirectoryPath, "profile.lis");
            try
            {
                Directory.CreateDirectory(exportDirectoryPath); // No error if exists
                using (StreamWriter outputFile = new StreamWriter(lisFileFullPath))
                {
                    outputFile.Write(lisText);
                }

                // Imports the whole folder, which at this point holds only profile.lis.
                ImportProfiles(exportDirectoryPath);
            }
            finally
            {
                // The folder is removed even when writing or importing throws; errors from the
                // deletion itself are swallowed so they cannot hide the original exception.
                try { Directory.Delete(exportDirectoryPath, true); } catch { }
            }
        }

        /// <summary>
        /// Profile export text in two parts: the PROFILE_NAME block listing each section with its
        /// coordinate, then one CROSS_SECTION_NAME block per section holding its points. The
        /// doubled braces come out as single braces.
        /// </summary>
        private string GetLisText(string profileName, IList<string> sectionNames, IList<IList<Point>> outlines, IList<IList<IList<Point>>> holes, IList<double> locations, IList<Tekla.Structures.Model.Plane> planes)
        {
            var lisText = $@"

            PROFILE DATABASE EXPORT VERSION = 3

            PROFILE_NAME = ""{profileName}"";
            {{
                {GetProfileLisText(sectionNames, locations)}
            }}

            {GetSectionsLisText(sectionNames, outlines, holes, planes)}

            ";

            return lisText;
        }
        private string GetProfileLisText(IList<string> sectionNames, IList<double> locations)
        {
            // A format template: {0} is the section name, {1} its location, and the doubled braces
            // become literal braces.
            var repeatText = @"
                TYPE = 998; SUB_TYPE = ""{0}""; COORDINATE = {1};
                {{

                }}";

            var lisText = "";
            for (int i = 0; i < sectionNames.Count; i++)
            {
                var sectionName = sectionNames[i];
                // Three decimals with the invariant culture, so 0.75 is written as "0.750"
                // whatever the machine's decimal separator. Needs one location per section name,
                // which SolveInstance provides.
                var location = locations[i].ToString("0.000", System.Globalization.NumberFormatInfo.InvariantInfo);

                lisText += string.Format(repeatText, sectionName, location);
            }

            return lisText;
        }

        private string GetSectionsLisText(IList<string> sectionNames, IList<IList<Point>> outlines, IList<IList<IList<Point>>> holeCollection, IList<Tekla.Structures.Model.Plane> planes)
        {
            var repeatText = @"
            CROSS_SECTION_NAME = ""{0}"";
            {{
                {1}
            }};

            ";

            var lisText = "";
            for (int i = 0; i < sectionNames.Count; i++)
            {
                var sectionName = sectionNames[i];
                var Polygons = outlines[i];
                // Holes for section i come from ElementAtOrLastOrDefault(i); a null result means
                // the section is written with its outline points only.
                var polygonHoles = holeCollection.ElementAtOrLastOrDefault(i);
                var rhinoPlane = planes[i];
                var teklaPlane = new Tekla.Structures.Geometry3d.CoordinateSystem(rhinoPlane.Origin, rhinoPlane.AxisX, rhinoPlane.AxisY);

                // The matrix maps global points into the section's local system, so the written X
                // and Y are coordinates within the section plane.
                var transformer = MatrixFactory.ToCoordinateSystem(teklaPlane);
                // Transform returns a plain Point, so contour points are rebuilt to keep their
                // chamfer data.
                Polygons = Polygons.Select(p => p is Tekla.Structures.Model.ContourPoint ? new Tekla.Structures.Model.ContourPoint(transformer.Transform(p), (p as Tekla.Structures.Model.ContourPoint).Chamfer) : transformer.Transform(p)).ToList();
                // Outlines and holes both go through OrientCurve, but holes pass false as the
                // second argument and so may be oriented differently from the outline.
                Polygons = GeometryHelper.OrientCurve(Polygons);

                var lisPoints = GetPointLisText(Polygons);
                if (polygonHoles != null)
                {
                    for (int j = 0; j < polygonHoles.Count; j++)
                    {
                        var hole = polygonHoles[j];
                        hole = hole.Select(p => p is Tekla.Structures.Model.ContourPoint ? new Tekla.Structures.Model.ContourPoint(transformer.Transform(p), (p as Tekla.Structures.Model.ContourPoint).Chamfer) : transformer.Transform(p)).ToList();
                        hole = GeometryHelper.OrientCurve(hole, false);

                        // Outline points are numbered from 1, and the hole with index j from
                        // (j+1)*1000+1, so the first hole starts at 1001 and the second at 2001.
                        lisPoints += GetPointLisText(hole, (j + 1) * 1000 + 1);
                    }
                }
                lisText += string.Format(repeatText, sectionName, lisPoints);
            }

            return lisText;
        }
        private string GetPointLisText(IList<Point> points, int startNumber = 1)
        {
            var repeatText = "";
            for (int i = 0; i < points.Count; i++)
            {
                var p = points[i];

                // A plain point, or a chamfer type not matched below, is written as type 0. The
                // chamfer X and Y are still written from the chamfer.
                int type = 0;
                double chamferX = 0.0;
                double chamferY = 0.0;
                if (p is Tekla.Structures.Model.ContourPoint)
                {
                    var chamfer = (p as Tekla.Structures.Model.ContourPoint).Chamfer;
                    chamferX = chamfer.X;
                    chamferY = chamfer.Y;
                    switch (chamfer.Type)
                    {
                        // Rounding chamfers are written as type 20 and arc-point chamfers as type
                        // 40.
                        case Tekla.Structures.Model.Chamfer.ChamferTypeEnum.CHAMFER_ROUNDING: type = 20; break;
                        case Tekla.Structures.Model.Chamfer.ChamferTypeEnum.CHAMFER_ARC_POINT: type = 40; break;
                    }
                }

                repeatText += $@"
                POINT_NUMBER = {i + startNumber};
                {{
                    POINT_X = {p.X.ToString("0.00", System.Globalization.NumberFormatInfo.InvariantInfo)};
                    POINT_Y = {p.Y.ToString("0.00", System.Globalization.NumberFormatInfo.InvariantInfo)};
                    CHAMFER_TYPE = {type.ToString()};
                    CHAMFER_X = {chamferX.ToString("0.00", System.Globalization.NumberFormatInfo.InvariantInfo)};
                    CHAMFER_Y = {chamferY.ToString("0.00", System.Globalization.NumberFormatInfo.InvariantInfo)};
                }}";
            }

            return repeatText;
        }

        private string FormatNumber(double number)
        {
            // The "E09" format gives nine decimals and a three-digit exponent. Removing the
            // character three from the end drops the first exponent digit, e.g. 1234.5 becomes
            // "1.234500000E+003" and then "1.234500000E+03".
            var s = number.ToString("E09", System.Globalization.NumberFormatInfo.InvariantInfo);
            return s.Remove(s.Length - 3, 1);
        }

        /// <summary>
        /// Count of decimal digits in n, e.g. 9 gives 1 and 10 gives 2. Zero and negative values
        /// return 1.
        /// </summary>
        private static int NumberOfDigits(int n)
        {
            if (n < 10) return 1;
            if (n < 100) return 2;
            if (n < 1000) return 3;
            if (n < 10000) return 4;
            if (n < 100000) return 5;
            if (n < 1000000) return 6;
            if (n < 10000000) return 7;
            if (n < 100000000) return 8;
            if (n < 1000000000) return 9;
            return 10;
        }

        private void ImportProfiles(string folderPath)
        {
            var catalogHandler = new CatalogHandler();
            // Imports the profile library items found in the given folder into the Tekla catalog.
            catalogHandler.ImportLibraryProfileItems(folderPath);
        }

        /// <summary>
        /// Places the component in the fifth exposure group of its Grasshopper tab.
        /// </summary>
        public override GH_Exposure Exposure => GH_Exposure.quinary;

        
        protected override System.Drawing.Bitmap Icon => Properties.Resources.CreateMultiSectionProfile;
    }
}
