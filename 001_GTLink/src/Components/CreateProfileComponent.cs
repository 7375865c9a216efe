/*
 * Turns a planar outline curve, optional hole curves, an optional placement geometry and an
 * optional name into a new Tekla library profile, then outputs the profile name. SolveInstance
 * checks the inputs and builds a local Tekla plane. It converts the curves to boundary points,
 * moves them into that plane's coordinates and sends them to CreateTeklaProfile.
 * CreateTeklaProfile orients the loops and builds LIS text from LisFileText and GetLisPointText.
 * It writes that text to a temporary file, imports it through CatalogHandler and then removes the
 * folder. DeleteTeklaProfile removes a profile and cross section by running an akit macro script
 * instead of using a file.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using GTLink.Tools;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using Tekla.Structures.Catalogs;
using Tekla.Structures.Geometry3d;
using Tekla.Structures.Model;
using Point = Tekla.Structures.Geometry3d.Point;

namespace GTLink.Components
{
    /// <summary>
    /// Grasshopper component that writes one custom profile into the Tekla catalog on each solve
    /// iteration.
    /// </summary>
    public class CreateProfileComponent : TeklaComponentBase
    {
        public CreateProfileComponent()
          : base(ParamInfos.CreateProfileComponent)
        {
            // Turns on the control point count setting; SolveInstance passes MaxControlPointCount
            // to the boundary point conversion.
            this.MaxControlPointCountVisible = true;
        }

        /// <summary>
        /// Only the outline is required. Holes, placement geometry and name may be left
        /// unconnected, and SolveInstance falls back to defaults for them.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddCurveParameter(ParamInfos.ProfileOutline.Name, ParamInfos.ProfileOutline.NickName, ParamInfos.ProfileOutline.Description);
            pManager.AddCurveParameter(ParamInfos.ProfileHoles.Name, ParamInfos.ProfileHoles.NickName, ParamInfos.ProfileHoles.Description, GH_ParamAccess.list);
            // Each Optional flag applies to the parameter added just before it, so every flag must
            // stay directly after its Add call.
            pManager[pManager.ParamCount - 1].Optional = true;
            pManager.AddGeometryParameter(ParamInfos.ProfileGeometryPlane.Name, ParamInfos.ProfileGeometryPlane.NickName, ParamInfos.ProfileGeometryPlane.Description);
            pManager[pManager.ParamCount - 1].Optional = true;
            pManager.AddTextParameter(ParamInfos.ProfileName.Name, ParamInfos.ProfileName.NickName, ParamInfos.ProfileName.Description);
            pManager[pManager.ParamCount - 1].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddTextParameter(ParamInfos.Profile.Name, ParamInfos.Profile.NickName, ParamInfos.Profile.Description);
        }

        /// <summary>
        /// Runs once per data iteration. Any failed check adds a runtime error and returns before
        /// anything is written to the catalog.
        /// </summary>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            if (!IsConnectedToTekla(true))
                return;

            // The iteration index goes into the default name, so each iteration of one component
            // instance gets its own profile.
            int iteration = DA.Iteration;

            double planeTolerance = 1;
            // The base tolerance of 1 is scaled by GeometryHelper.InvertedScale. The result is
            // used for every planarity and in-plane check below.
            planeTolerance *= GeometryHelper.InvertedScale;

            GH_Curve outlineGhCurve = null;
            if (!DA.GetData(ParamInfos.ProfileOutline.Name, ref outlineGhCurve))
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Profile outline empty");
                return;
            }
            // The plane fitted here is reused to test the holes and to build the default Tekla
            // plane.
            if (!outlineGhCurve.Value.TryGetPlane(out Rhino.Geometry.Plane curvePlane, planeTolerance))
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Profile outline is not planar");
                return;
            }

            var ghHoles = new List<GH_Curve>();
            // GetDataList returns false when no holes are connected, so the checks are skipped and
            // ghHoles stays an empty list.
            if (DA.GetDataList(ParamInfos.ProfileHoles.Name, ghHoles))
            {
                // Each hole is first tested for planarity on its own. Only after that is it tested
                // against the outline's plane, so the two errors can be told apart.
                if (ghHoles.Any(h => !h.Value.IsPlanar(planeTolerance)))
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Profile holes are not planar");
                    return;
                }
                else if (ghHoles.Any(h => !h.Value.IsInPlane(curvePlane, planeTolerance)))
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Profile holes are not in the same plane as the profile outline");
                    return;
                }
            }

            // Builds the profile's local frame from the outline plane. The branches below may
            // replace its origin or axes.
            var teklaPlane = GeometryHelper.GetUpAlignedTeklaPlane(curvePlane);

            IGH_GeometricGoo ghPlane = null;
            if (DA.GetData(ParamInfos.ProfileGeometryPlane.Name, ref ghPlane) && ghPlane != null)
            {
                // A point or a curve only moves the origin and keeps the axes fitted from the
                // outline. A curve supplies its start point as the origin.
                if (ghPlane is GH_Point)
                {
                    var basePoint = (ghPlane as GH_Point).Value;
                    teklaPlane.Origin = GeometryHelper.GetTeklaPoint(basePoint);
                }
                else if (ghPlane is GH_Curve)
                {
                    var ghCurve = (ghPlane as GH_Curve).Value;
                    teklaPlane.Origin = GeometryHelper.GetTeklaPoint(ghCurve.PointAtStart);
                }
                else if (ghPlane is GH_Plane)
                {
                    // Only a plane input overrides the axes as well, taking its X and Y directions
                    // as the profile's local X and Y.
                    var ghFrame = (ghPlane as GH_Plane).Value;
                    teklaPlane.Origin = GeometryHelper.GetTeklaPoint(ghFrame.Origin);
                    teklaPlane.AxisX = GeometryHelper.GetTeklaVector(ghFrame.XAxis);
                    teklaPlane.AxisY = GeometryHelper.GetTeklaVector(ghFrame.YAxis);
                }
                else
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Unable to determine the plane of the provided geometry");
                    return;
                }
            }
            else
            {
                // With no placement input, the profile origin is the centre of the outline's
                // bounding box.
                teklaPlane.Origin = GeometryHelper.GetTeklaPoint(outlineGhCurve.Boundingbox.Center);
            }

            string name = null;
            // A missing or whitespace-only name falls back to a generated one built from the
            // component's InstanceGuid and the iteration.
            if (!DA.GetData(ParamInfos.ProfileName.Name, ref name) || string.IsNullOrWhiteSpace(name))
            {
                const int maxPrefixStringLengthWhenOneDigit = 18;
                // The hash length asked for is 18 minus the digit count of the iteration. For
                // iteration 7 that is 17, and a 17-character hash plus two underscores and "7"
                // gives 20 characters, the cap applied below.
                name = "_" + GuidHandler.GetHash(base.InstanceGuid, maxPrefixStringLengthWhenOneDigit - NumberOfDigits(iteration)) + "_" + iteration;
            }
            // Example: " my plate " becomes "MY_PLATE", and trueName becomes "_MY_PLATE". The
            // output and the profile name keep "MY_PLATE" without the added underscore.
            name = name.Trim().ToUpperInvariant().Replace(' ', '_');
            // First char must be letter or underscore
            var trueName = (name[0] == '_' ? "" : "_") + name;
            const int maxProfileNameCharCount = 20;
            // Truncation can make two different inputs share a section name, so a warning is
            // raised instead of failing.
            if (trueName.Length > maxProfileNameCharCount)
            {
                trueName = trueName.Substring(0, maxProfileNameCharCount);
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, $"Section (i.e. profile subtype) names can be max 20 char, so the section name was truncated to \"{trueName}\". Watch out for duplicates.");
            }

            decimal toleranceMm = ToleranceMm;
            int maxPointCount = MaxControlPointCount;
            bool includesPlane = true;
            // GetBoundaryPoints returns one point list per input curve. The outline is passed as a
            // single-item array, so First() is its loop.
            var teklaOutline = GeometryRhino2Tekla.GetBoundaryPoints(new[] { outlineGhCurve }, includesPlane, maxPointCount, toleranceMm).First();
            IList<IList<Point>> teklaHoles = ghHoles == null
                ? Enumerable.Empty<IList<Point>>().ToList()
                : GeometryRhino2Tekla.GetBoundaryPoints(ghHoles, includesPlane, maxPointCount, toleranceMm);

            var teklaCoordinateSystem = new CoordinateSystem(teklaPlane.Origin, teklaPlane.AxisX, teklaPlane.AxisY);
            var toLocalTransformer = MatrixFactory.ToCoordinateSystem(teklaCoordinateSystem);
            // Transform returns a plain Point. ContourPoints are therefore rebuilt with their
            // original Chamfer so that rounding and arc data survive the move into local
            // coordinates.
            teklaOutline = teklaOutline.Select(p => p is ContourPoint ? new ContourPoint(toLocalTransformer.Transform(p), (p as ContourPoint).Chamfer) : toLocalTransformer.Transform(p)).ToList();
            // Holes go through the same transform as the outline, so all loops share one local
            // origin and one set of axes in the LIS file.
            teklaHoles = teklaHoles.Select(h => h.Select(p => p is ContourPoint ? new ContourPoint(toLocalTransformer.Transform(p), (p as ContourPoint).Chamfer) : toLocalTransformer.Transform(p)).ToList()).ToList<IList<Point>>();

            // name becomes the catalog profile name and trueName the section (subtype) name. The
            // output returns name so that downstream components can refer to the profile.
            CreateTeklaProfile(name, trueName, teklaOutline, teklaHoles);
            DA.SetData(ParamInfos.Profile.Name, name);
        }

        /// <summary>
        /// Counts decimal digits of a non-negative int, for example 12 gives 2 and 1000 gives 4.
        /// Negative values fall into the first branch and return 1.
        /// </summary>
        private static int NumberOfDigits(int n)
        {
            if (n < 10)
                return 1;
            if (n < 100)
                return 2;
            if (n < 1000)
                return 3;
            if (n < 10000)
                return 4;
            if (n < 100000)
                return 5;
            if (n < 1000000)
                return 6;
            if (n < 10000000)
                return 7;
            if (n < 100000000)
                return 8;
            if (n < 1000000000)
                return 9;
            return 10;
        }

        /// <summary>
        /// Escapes backslashes first and quotes second, so the backslashes added for quotes are not
        /// doubled again. Example: a"b\ becomes a\"b\\. Null becomes an empty string.
        /// </summary>
        private static string EscapeScriptString(string text)
        {
            return (text ?? "").Replace("\\", "\\\\").Replace("\"", "\\\"");
        }

        /// <summary>
        /// Removes a profile and then its cross section by driving the Tekla dialogs through an
        /// akit macro. sectionName defaults to profileName when it is not given.
        /// </summary>
        private void DeleteTeklaProfile(string profileName, string sectionName = null)
        {
            sectionName = sectionName ?? profileName;
            string escapedProfileName = EscapeScriptString(profileName);
            string escapedSectionName = EscapeScriptString(sectionName);
            // The names are put into double-quoted script string literals, which is why they are
            // escaped first. Doubled braces produce literal braces in the interpolated text.
            string script = $@"

                // Delete profile
                akit.Callback(""acmd_display_prof_dialog"", ""diaModifyProfileDialog"", ""main_frame"");
                akit.ValueChange(""diaModifyProfileDialog"", ""txtFldFilterString"", ""{escapedProfileName}"");
                akit.TreeSelect(""diaModifyProfileDialog"", ""treeProfileControl"", ""Others"");
                akit.TreeSelect(""diaModifyProfileDialog"", ""treeProfileControl"", ""{escapedProfileName}"");
                akit.PopupCallback(""diaDeleteProfileItemCB"", ""DialogName = diaModifyProfileDialog"", ""diaModifyProfileDialog"", ""treeProfileControl"");
                akit.ModalDialog(1);
                akit.PushButton(""butOk"", ""diaModifyProfileDialog"");
                akit.PushButton(""butOk"", ""diaProfileDatabaseSave"");

                // Delete cross section
                akit.Callback(""acmd_display_profcs_dialog"", ""NewModifyCrossSection"", ""main_frame"");
                akit.ListSelect(""diaModifyProfileCrossSection"", ""listCrossSections"", new string[] {{ ""{escapedSectionName}"" }});
                akit.PushButton(""butDeleteCrossSection"", ""diaModifyProfileCrossSection"");
                akit.PushButton(""butOk"", ""diaModifyProfileCrossSection"");
                akit.PushButton(""butOk"", ""diaProfileDatabaseSave"");

                ";
            // Connect is called before ExecuteScript so that the script runs against the open
            // Tekla session.
            Tekla.Structures.TeklaStructures.Connect();
            Tekla.Structures.TeklaStructures.ExecuteScript(script);
        }

        /// <summary>
        /// Expects points already in local profile coordinates, because height and width are read
        /// straight from their X and Y ranges.
        /// </summary>
        private void CreateTeklaProfile(string profileName, string sectionName, IList<Point> outline, IList<IList<Point>> holes = null)
        {
            // The outline is oriented positive and every hole negative before numbering, so the
            // two kinds of loop are wound in opposite directions in the file.
            outline = GeometryHelper.OrientCurve(outline, positive: true);
            string allPointsText = GetLisPointText(outline, 1);
            if (holes != null)
            {
                for (int i = 0; i < holes.Count; i++)
                {
                    var hole = GeometryHelper.OrientCurve(holes[i], positive: false);
                    // Each hole gets its own block of point numbers: the first hole starts at
                    // 1001, the second at 2001, and the outline starts at 1.
                    allPointsText += GetLisPointText(hole, (i + 1) * 1000 + 1);
                }
            }
            // Height and width are the outline's extents along local Y and X. For points spanning
            // X from -50 to 50, the width is 100.
            var height = outline.Max(p => p.Y) - outline.Min(p => p.Y);
            string heightText = FormatNumber(height);
            var width = outline.Max(p => p.X) - outline.Min(p => p.X);
            string widthText = FormatNumber(width);
            // Fills the template as {0} profile name, {1} section name, {2} height, {3} width and
            // {4} point blocks.
            string lisFile = string.Format(LisFileText, profileName, sectionName, heightText, widthText, allPointsText);

            string folderPath = Path.Combine(Path.GetTempPath(), "LisFiles");
            // The file name and folder are fixed, so each call overwrites the previous file before
            // importing.
            string filePath = Path.Combine(folderPath, "profile.lis");
            try
            {
                Directory.CreateDirectory(folderPath);
                using (var streamWriter = new StreamWriter(filePath))
                {
                    streamWriter.Write(lisFile);
                }
                // Imports every LIS file found in the folder, and here that is only the file just
                // written.
                ImportProfiles(folderPath);
            }
            finally
            {
                try
                {
                    // The folder is deleted even when writing or importing throws. A failed delete
                    // is ignored so it cannot hide the original exception.
                    Directory.Delete(folderPath, true);
                }
                catch { }
            }
        }

        /// <summary>
        /// Produces the template's number layout. For example 100 formats as "1.000000000E+002",
        /// and removing the first exponent digit gives "1.000000000E+02".
        /// </summary>
        private string FormatNumber(double number)
        {
            string text = number.ToString("E09", System.Globalization.NumberFormatInfo.InvariantInfo);
            return text.Remove(text.Length - 3, 1);
        }

        /// <summary>
        /// Builds one POINT_NUMBER block per point, numbered from startNumber in list order.
        /// </summary>
        private string GetLisPointText(IList<Tekla.Structures.Geometry3d.Point> points, int startNumber = 1)
        {
            string lisText = "";
            for (int i = 0; i < points.Count; i++)
            {
                var point = points[i];
                // Plain Points and unrecognised chamfer types are written with type 0 and zero
                // chamfer distances.
                int chamferType = 0;
                double x = 0;// Gets the distance that defines the chamfer on the X-axis. 
                double y = 0;// Gets the distance that defines the chamfer on the Y-axis.
                if (point is ContourPoint)
                {
                    var chamfer = (point as ContourPoint).Chamfer;
                    x = chamfer.X;
                    y = chamfer.Y;
                    // Rounding chamfers map to 20 and arc-point chamfers to 40. Every other
                    // chamfer type maps to 0.
                    chamferType = chamfer.Type == Chamfer.ChamferTypeEnum.CHAMFER_ROUNDING ? 20 :
                        chamfer.Type == Chamfer.ChamferTypeEnum.CHAMFER_ARC_POINT ? 40 :
                        0;
                }
                // The invariant culture keeps "." as the decimal mark whatever the machine locale
                // is. Example: 12.345 is written as 12.35.
                lisText += $@"
                POINT_NUMBER = {i + startNumber};
                {{
                    POINT_X = {point.X.ToString("0.00", System.Globalization.NumberFormatInfo.InvariantInfo)};
                    POINT_Y = {point.Y.ToString("0.00", System.Globalization.NumberFormatInfo.InvariantInfo)};
                    CHAMFER_TYPE = {chamferType};
                    CHAMFER_X = {x.ToString("0.00", System.Globalization.NumberFormatInfo.InvariantInfo)};
                    CHAMFER_Y = {y.ToString("0.00", System.Globalization.NumberFormatInfo.InvariantInfo)};
                }}";
            }
            return lisText;
        }

        /// <summary>
        /// The folder path, not a file path, is handed to the catalog import.
        /// </summary>
        private void ImportProfiles(string folderPath)
        {
            var catalogHandler = new CatalogHandler();
            catalogHandler.ImportLibraryProfileItems(folderPath);
        }

        /// <summary>
        /// Literal braces in the template are doubled because the text goes through string.Format.
        /// Placeholder {1} appears twice, so SUB_TYPE and CROSS_SECTION_NAME always match.
        /// </summary>
        private static readonly string LisFileText = @"

PROFILE DATABASE EXPORT VERSION = 3

PROFILE_NAME = ""{0}"";
{{
    TYPE = 998; SUB_TYPE = ""{1}""; COORDINATE = 0.000;
    {{
        ""HEIGHT""                            {2}
        ""WIDTH""                             {3}
        ""WEB_THICKNESS""                     0.000000000E+00
        ""FLANGE_THICKNESS""                  0.000000000E+00
        ""ROUNDING_RADIUS""                   0.000000000E+00
        ""HEIGHT_2""                          0.000000000E+00
        ""WIDTH_2""                           0.000000000E+00
        ""WEB_THICKNESS_2""                   0.000000000E+00
        ""FLANGE_THICKNESS_2""                0.000000000E+00
        ""ROUNDING_RADIUS_2""                 0.000000000E+00
        ""ECCENTRICITY_X""                    0.000000000E+00
        ""ECCENTRICITY_Y""                    0.000000000E+00
        ""FLANGE_SLOPE_RATIO""                0.000000000E+00
        ""EQUIVALENT_TYPE""                   0
        ""COVER_AREA""                        0.000000000E+00
        ""CROSS_SECTION_AREA""                0.000000000E+00
        ""MOMENT_OF_INERTIA_X""               0.000000000E+00
        ""MOMENT_OF_INERTIA_Y""               0.000000000E+00
        ""NEUTRAL_AXIS_LOCATION_ELASTIC_X""   0.000000000E+00
        ""NEUTRAL_AXIS_LOCATION_ELASTIC_Y""   0.000000000E+00
        ""NEUTRAL_AXIS_LOCATION_PLASTIC_X""   0.000000000E+00
        ""NEUTRAL_AXIS_LOCATION_PLASTIC_Y""   0.000000000E+00
        ""NORMALIZED_WARPING_CONSTANT""       0.000000000E+00
        ""PLASTIC_MODULUS_X""                 0.000000000E+00
        ""PLASTIC_MODULUS_Y""                 0.000000000E+00
        ""POLAR_RADIUS_OF_GYRATION""          0.000000000E+00
        ""RADIUS_OF_GYRATION_X""              0.000000000E+00
        ""RADIUS_OF_GYRATION_Y""              0.000000000E+00
        ""SECTION_MODULUS_X""                 0.000000000E+00
        ""SECTION_MODULUS_Y""                 0.000000000E+00
        ""SHEAR_CENTER_LOCATION""             0.000000000E+00
        ""SQRT_OF_E_x_Cw_PER_G_x_J""          0.000000000E+00
        ""STATICAL_MOMENT_Qf""                0.000000000E+00
        ""STATICAL_MOMENT_Qw""                0.000000000E+00
        ""TANGENT_OF_PRINCIPAL_AXIS_ANGLE""   0.000000000E+00
        ""TORSIONAL_CONSTANT""                0.000000000E+00
        ""WARPING_CONSTANT""                  0.000000000E+00
        ""WARPING_STATICAL_MOMENT""           0.000000000E+00
        ""WEIGHT_PER_UNIT_LENGTH""            0.000000000E+00
        ""PROFILE_SUBGROUP""                  """"
        ""HISTORICAL_PROFILE""                """"
        ""DESIGN_GROUP""                      """"
        ""DESIGN_ORDER""                      0
        ""FACTORY_LIST""                      """"
        ""IS_RECOMMENDED_SIZE""               """"
        ""IS_STOCK_SIZE""                     """"
        ""MAX_TWIN_SEARCH_DIST""              0.000000000E+00
        ""METRIC_EQ_NAME""                    """"
        ""PROFILE_FACTORY""                   """"
        ""RAINA""                             0.000000000E+00
        ""RAINA_T""                           0.000000000E+00
        ""SAP_DESCRIPTION""                   """"
    }}
}}

CROSS_SECTION_NAME = ""{1}"";
{{
{4}
}};

PROPERTY_NAME = ""DESIGN_GROUP"";
{{
    PROFILE_TYPE  = -1;
    SYMBOL        = """";
    LABEL_STRING  = ""Design group "";
    QUANTITY_TYPE = -1;
    ORDER_NUMBER  = 0;
}};

PROPERTY_NAME = ""DESIGN_ORDER"";
{{
    PROFILE_TYPE  = -1;
    SYMBOL        = """";
    LABEL_STRING  = ""Design order"";
    QUANTITY_TYPE = -2;
    ORDER_NUMBER  = 0;
}};

PROPERTY_NAME = ""FACTORY_LIST"";
{{
    PROFILE_TYPE  = -1;
    SYMBOL        = ""FactoryList"";
    LABEL_STRING  = ""List of factories"";
    QUANTITY_TYPE = -1;
    ORDER_NUMBER  = 0;
}};

PROPERTY_NAME = ""IS_RECOMMENDED_SIZE"";
{{
    PROFILE_TYPE  = -1;
    SYMBOL        = ""IsRecommended"";
    LABEL_STRING  = ""Is recommended size"";
    QUANTITY_TYPE = -1;
    ORDER_NUMBER  = 0;
}};

PROPERTY_NAME = ""IS_STOCK_SIZE"";
{{
    PROFILE_TYPE  = -1;
    SYMBOL        = ""IsStockSize"";
    LABEL_STRING  = ""Is stock size"";
    QUANTITY_TYPE = -1;
    ORDER_NUMBER  = 0;
}};

PROPERTY_NAME = ""MAX_TWIN_SEARCH_DIST"";
{{
    PROFILE_TYPE  = -1;
    SYMBOL        = """";
    LABEL_STRING  = ""Twin profile detection distance"";
    QUANTITY_TYPE = 10;
    ORDER_NUMBER  = 0;
}};

PROPERTY_NAME = ""METRIC_EQ_NAME"";
{{
    PROFILE_TYPE  = -1;
    SYMBOL        = """";
    LABEL_STRING  = ""Metric Equivalent Name"";
    QUANTITY_TYPE = -1;
    ORDER_NUMBER  = 0;
}};

PROPERTY_NAME = ""PROFILE_FACTORY"";
{{
    PROFILE_TYPE  = -1;
    SYMBOL        = ""Factory"";
    LABEL_STRING  = ""Profile Factory"";
    QUANTITY_TYPE = -1;
    ORDER_NUMBER  = 0;
}};

PROPERTY_NAME = ""RAINA"";
{{
    PROFILE_TYPE  = -1;
    SYMBOL        = ""Rainaleveys"";
    LABEL_STRING  = ""Rainaleveys"";
    QUANTITY_TYPE = 10;
    ORDER_NUMBER  = 0;
}};

PROPERTY_NAME = ""RAINA_T"";
{{
    PROFILE_TYPE  = -1;
    SYMBOL        = ""Rainapaksuus"";
    LABEL_STRING  = ""Rainapaksuus"";
    QUANTITY_TYPE = 10;
    ORDER_NUMBER  = 0;
}};

PROPERTY_NAME = ""SAP_DESCRIPTION"";
{{
    PROFILE_TYPE  = -1;
    SYMBOL        = ""SAP"";
    LABEL_STRING  = ""SAP Description"";
    QUANTITY_TYPE = -1;
    ORDER_NUMBER  = 0;
}};

PROPERTY_NAME = ""HISTORICAL_PROFILE"";
{{
    PROFILE_TYPE  = -1;
    SYMBOL        = """";
    LABEL_STRING  = ""Historical Profile"";
    QUANTITY_TYPE = -1;
    ORDER_NUMBER  = -1;
}};

PROPERTY_NAME = ""PROFILE_SUBGROUP"";
{{
    PROFILE_TYPE  = -1;
    SYMBOL        = """";
    LABEL_STRING  = ""Profile Subgroup"";
    QUANTITY_TYPE = -1;
    ORDER_NUMBER  = -2;
}};
";

        /// <summary>
        /// Places the component in the quinary exposure section of its Grasshopper tab.
        /// </summary>
        public override GH_Exposure Exposure => GH_Exposure.quinary;
        protected override Bitmap Icon => Properties.Resources.CreateProfile;

    }
}
