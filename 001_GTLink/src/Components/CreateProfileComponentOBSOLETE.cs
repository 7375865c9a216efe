/*
 * Turns a planar Rhino outline curve, with optional hole curves, into a custom Tekla Structures
 * cross-section profile and outputs the profile name. SolveInstance checks that the curves are
 * planar and share one plane, picks an insertion coordinate system, derives a profile name and a
 * section name of at most 20 characters, and converts the curves into point lists in that local
 * system. CreateTeklaProfile then orients and numbers the points, fills them into the LisFileText
 * catalog template, writes the result to a temporary folder and imports it through CatalogHandler
 * before deleting the folder. DeleteTeklaProfile removes a profile and its cross section by
 * running a macro script in the connected Tekla instance.
 */
using System;
using GTLink.Components;
using System.Drawing;
using Grasshopper.Kernel;
using GTLink.Tools;
using Rhino.Geometry;
using Tekla.Structures.Model;
using MatrixFactory = Tekla.Structures.Geometry3d.MatrixFactory;
using Plane = Tekla.Structures.Model.Plane;
using Point = Tekla.Structures.Geometry3d.Point;
using System.Collections.Generic;
using Grasshopper.Kernel.Types;
using System.Linq;
using GTLink.Properties;
using System.IO;
using Tekla.Structures.Catalogs;
using Tekla.Structures;
using Vector = Tekla.Structures.Geometry3d.Vector;
using CoordinateSystem = Tekla.Structures.Geometry3d.CoordinateSystem;
using Tekla.Structures.Geometry3d;

namespace GTLink.Components
{
    public class CreateProfileComponentOBSOLETE : TeklaComponentBase
    {
        public CreateProfileComponentOBSOLETE()
            : base(ParamInfos.CreateProfileComponent)
        {
            // Turns on the base-class MaxControlPointCount setting; that value is later passed to
            // GeometryRhino2Tekla.GetBoundaryPoints to limit how many points each curve becomes.
            MaxControlPointCountVisible = true;
        }

        /// <summary>
        /// Inputs are read back by name in SolveInstance, so these ParamInfos names must stay in
        /// step. Only the outline is required; holes are an optional list, and the placement
        /// geometry and the name are optional single items.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddCurveParameter(ParamInfos.ProfileOutline.Name, ParamInfos.ProfileOutline.NickName, ParamInfos.ProfileOutline.Description);
            pManager.AddCurveParameter(ParamInfos.ProfileHoles.Name, ParamInfos.ProfileHoles.NickName, ParamInfos.ProfileHoles.Description, GH_ParamAccess.list);
            pManager[pManager.ParamCount - 1].Optional = true;
            pManager.AddGeometryParameter(ParamInfos.ProfileGeometryPlane.Name, ParamInfos.ProfileGeometryPlane.NickName, ParamInfos.ProfileGeometryPlane.Description);
            pManager[pManager.ParamCount - 1].Optional = true;
            pManager.AddTextParameter(ParamInfos.ProfileName.Name, ParamInfos.ProfileName.NickName, ParamInfos.ProfileName.Description);
            pManager[pManager.ParamCount - 1].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            // Outputs the profile name, not the section name, so a name without a leading
            // underscore comes back without the underscore that was added to the section.
            pManager.AddTextParameter(ParamInfos.Profile.Name, ParamInfos.Profile.NickName, ParamInfos.Profile.Description);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // Stops early when there is no Tekla connection, so nothing below runs and no outputs
            // are set.
            if (!IsConnectedToTekla(true))
            {
                return;
            }

            // A tolerance of one unit, scaled by GeometryHelper.InvertedScale, used for every
            // planarity and same-plane test below.
            var planeTolerance = 1.0;
            planeTolerance *= GeometryHelper.InvertedScale;


            //Get profile outline
            GH_Curve outlineCurve = null;
            if (!DA.GetData(ParamInfos.ProfileOutline.Name, ref outlineCurve))
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Profile outline empty");
                return;
            }

            // The outline's own plane is needed both as the reference that the holes are compared
            // against and as the source of the default insertion axes.
            if (!outlineCurve.Value.TryGetPlane(out var curvePlane, planeTolerance))
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Profile outline is not planar");
                return;
            }

            //Get profile holes
            var holesCurves = new List<GH_Curve>();
            // GetDataList returns false when no hole curves are connected, leaving holesCurves
            // empty, so the profile is then built from the outline alone.
            if (DA.GetDataList(ParamInfos.ProfileHoles.Name, holesCurves))
            {
                // Each hole has to be planar on its own and also lie in the outline's plane,
                // otherwise the points would not map onto one flat section.
                if (holesCurves.Any(h=>!h.Value.IsPlanar(planeTolerance)))
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Profile holes are not planar");
                    return;
                }
                if (holesCurves.Any(h=>!h.Value.IsInPlane(curvePlane, planeTolerance)))
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Profile holes are not in the same plane as the profile outline");
                    return;
                }
            }

            //Insertion plane
            var teklaCurvePlane = GeometryHelper.GetUpAlignedTeklaPlane(curvePlane);

            IGH_GeometricGoo inputGeo = null;
            // Which input type arrives decides how much of the plane is replaced: a point or a
            // curve start moves only the origin and keeps the outline's axes, a plane replaces the
            // origin and both axes, and any other geometry stops with a warning.
            if (DA.GetData(ParamInfos.ProfileGeometryPlane.Name, ref inputGeo) && inputGeo != null)
            {
                if (inputGeo is GH_Point)
                {
                    var inputPoint = (inputGeo as GH_Point).Value;
                    teklaCurvePlane.Origin = GeometryHelper.GetTeklaPoint(inputPoint);
                }
                else if (inputGeo is GH_Curve)
                {
                    var inputCurve = (inputGeo as GH_Curve).Value;
                    teklaCurvePlane.Origin = GeometryHelper.GetTeklaPoint(inputCurve.PointAtStart);
                }
                else if (inputGeo is GH_Plane)
                {
                    var inputPlane = (inputGeo as GH_Plane).Value;
                    teklaCurvePlane.Origin = GeometryHelper.GetTeklaPoint(inputPlane.Origin);
                    teklaCurvePlane.AxisX = GeometryHelper.GetTeklaVector(inputPlane.XAxis);
                    teklaCurvePlane.AxisY = GeometryHelper.GetTeklaVector(inputPlane.YAxis);
                }
                else
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Unable to determine the plane of the provided geometry");
                    return;
                }
            }
            else
            {
                // With no placement input, the origin is the center of the outline's bounding box,
                // so the section is centred on that box.
                teklaCurvePlane.Origin = GeometryHelper.GetTeklaPoint(outlineCurve.Boundingbox.Center);
            }

            //Profile name
            string profileName = null;
            string sectionName;

            // A missing or whitespace-only name falls back to "_" plus a hash of this component's
            // InstanceGuid, so each component instance keeps a repeatable name across solutions.
            if (!DA.GetData(ParamInfos.ProfileName.Name, ref profileName) || string.IsNullOrWhiteSpace(profileName))
            {
                profileName = "_" + GuidHandler.GetHash(InstanceGuid, 19);
            }
            // Normalises the name: trimmed, upper-cased and spaces replaced, so " my beam" becomes
            // "MY_BEAM". The earlier whitespace check guarantees at least one character remains
            // for profileName[0].
            profileName = profileName.Trim().ToUpperInvariant().Replace(' ','_');
            // The section name always starts with an underscore: "MY_BEAM" gives section
            // "_MY_BEAM", while a generated "_..." name is used unchanged.
            sectionName = (profileName[0] != '_' ? "_" : "") + profileName;
            // Longer section names are cut to their first 20 characters, so two names that share
            // those characters end up with the same section name.
            if (sectionName.Length > 20)
            {
                sectionName = sectionName.Substring(0, 20);
                AddRuntimeMessage(GH_RuntimeMessageLevel.Remark, "Section (i.e. profile subtype) names can be max 20 char, so the section name was truncated to \"" + sectionName + "\". Watch out for duplicates.");
            }

            //Creating the profile
            bool dissolveLines = true;

            // Converts the single outline curve into its boundary point list, at least three
            // points per curve, using the component's control point limit and tolerance; First()
            // takes the one list returned for the one curve.
            var outline = GeometryRhino2Tekla.GetBoundaryPoints(new[] { outlineCurve }, dissolveLines, MaxControlPointCount, ToleranceMm, minimumPointCountPerCurve: 3).First();
            var holes = holesCurves == null 
                ? Enumerable.Empty<IList<Point>>().ToList() 
                : GeometryRhino2Tekla.GetBoundaryPoints(holesCurves, dissolveLines, MaxControlPointCount, ToleranceMm, minimumPointCountPerCurve: 3);

            // Builds the local system from the chosen origin and axes; ToCoordinateSystem maps
            // global points into it, so the profile coordinates become relative to that origin. An
            // outline spanning X from 950 to 1050 around origin X 1000, with the axes unchanged,
            // becomes -50 to 50.
            CoordinateSystem curveCoordinate = new CoordinateSystem(teklaCurvePlane.Origin, teklaCurvePlane.AxisX, teklaCurvePlane.AxisY);
            var transformer = MatrixFactory.ToCoordinateSystem(curveCoordinate);
            // Transform returns a plain Point, so a ContourPoint is rebuilt around the transformed
            // position to keep its chamfer; without this, chamfers would be lost.
            outline = outline.Select(p => p is ContourPoint ? new ContourPoint(transformer.Transform(p), (p as ContourPoint).Chamfer) as Point : transformer.Transform(p)).ToList();
            holes = holes.Select(h => h.Select(p => p is ContourPoint ? new ContourPoint(transformer.Transform(p), (p as ContourPoint).Chamfer) as Point : transformer.Transform(p)).ToList() as IList<Point>).ToList();
            // Creates and imports the catalog entry; the name is written to the output only after
            // this returns without an exception.
            CreateTeklaProfile(profileName, sectionName, outline, holes);

            //Set component outputs
            DA.SetData(ParamInfos.Profile.Name, profileName);
        }



        /// <summary>
        /// Without a section name, the profile name is used for both the profile and the cross
        /// section.
        /// </summary>
        private void DeleteTeklaProfile(string profileName, string sectionName = null)
        {
            sectionName = sectionName ?? profileName;

            // Backslashes are doubled first and quotes escaped next so the names can sit inside
            // the string literals of the macro; in the reverse order, the backslashes added for
            // quotes would be doubled too.
            var escapedProfileName = profileName.Replace("\\", "\\\\").Replace("\"", "\\\"");
            var escapedSectionName = sectionName.Replace("\\", "\\\\").Replace("\"", "\\\"");

            // The macro runs in two stages: it finds the profile under the "Others" tree branch
            // through the filter field and deletes it, then selects the cross section by name in
            // the cross-section dialog and deletes it, saving the profile database after each
            // stage.
            string deleteProfileMacro = @"

                // Delete profile
                akit.Callback(""acmd_display_prof_dialog"", ""diaModifyProfileDialog"", ""main_frame"");
                akit.ValueChange(""diaModifyProfileDialog"", ""txtFldFilterString"", """ + escapedProfileName + @""");
                akit.TreeSelect(""diaModifyProfileDialog"", ""treeProfileControl"", ""Others"");
                akit.TreeSelect(""diaModifyProfileDialog"", ""treeProfileControl"", """ + escapedProfileName + @""");
                akit.PopupCallback(""diaDeleteProfileItemCB"", ""DialogName = diaModifyProfileDialog"", ""diaModifyProfileDialog"", ""treeProfileControl"");
                akit.ModalDialog(1);
                akit.PushButton(""butOk"", ""diaModifyProfileDialog"");
                akit.PushButton(""butOk"", ""diaProfileDatabaseSave"");

                // Delete cross section
                akit.Callback(""acmd_display_profcs_dialog"", ""NewModifyCrossSection"", ""main_frame"");
                akit.ListSelect(""diaModifyProfileCrossSection"", ""listCrossSections"", new string[] { """ + escapedSectionName + @""" });
                akit.PushButton(""butDeleteCrossSection"", ""diaModifyProfileCrossSection"");
                akit.PushButton(""butOk"", ""diaModifyProfileCrossSection"");
                akit.PushButton(""butOk"", ""diaProfileDatabaseSave"");

                ";

            // Connects to the running Tekla Structures instance before the macro text is handed to
            // ExecuteScript.
            Tekla.Structures.TeklaStructures.Connect();
            Tekla.Structures.TeklaStructures.ExecuteScript(deleteProfileMacro);
        }

        private void CreateTeklaProfile(string profileName, string sectionName, IList<Point> outline, IList<IList<Point>> holes = null)
        {
            // The outline and the holes are oriented with opposite flags, so the outer boundary
            // and its openings are written with opposite orientation.
            outline = GeometryHelper.OrientCurve(outline, true);

            string contourPointsText = GetLisPointText(outline);

            if (holes != null)
            {
                for (int i = 0; i < holes.Count; i++)
                {
                    var hole = GeometryHelper.OrientCurve(holes[i], false);
                    // Each hole's point numbers start at the next thousand plus one: the first
                    // hole uses 1001, 1002, ..., the second 2001, ..., while the outline starts at
                    // 1.
                    contourPointsText += GetLisPointText(hole, (i + 1) * 1000 + 1);
                }
            }

            // Height and width are the Y and X extents of the outline in the local system. Local X
            // from -50 to 50 gives a width of 100, formatted as "1.000000000E+02".
            var height = outline.Max(p => p.Y) - outline.Min(p => p.Y);
            var heightStr = FormatNumber(height);
            var width = outline.Max(p => p.X) - outline.Min(p => p.X);
            var widthStr = FormatNumber(width);

            // Slots in the template: {0} profile name, {1} section name (also used as the
            // cross-section name), {2} height, {3} width, {4} the numbered contour points.
            var lisFileText = string.Format(LisFileText, profileName, sectionName, heightStr, widthStr, contourPointsText);

            // The file always goes to LisFiles/profile.lis under the user's temp path, and that
            // folder is what gets passed to the import.
            var lisFolder = Path.Combine(Path.GetTempPath(), "LisFiles");
            var lisFilePath = Path.Combine(lisFolder, "profile.lis");

            try
            {
                Directory.CreateDirectory(lisFolder);
                using (StreamWriter outputFile = new StreamWriter(lisFilePath))
                {
                    outputFile.Write(lisFileText);
                }

                ImportProfiles(lisFolder);
            }
            finally
            {
                // The whole folder is deleted recursively even when writing or importing throws.
                // Any deletion error is swallowed, so it cannot hide the result or the exception
                // from the import.
                try
                {
                    Directory.Delete(lisFolder, true);
                }
                catch { }
            }
        }



        /// <summary>
        /// Formats to the two-digit exponent used in the template. "E09" gives three exponent
        /// digits, such as 100 -&gt; "1.000000000E+002", and removing the character three from the
        /// end drops the first exponent digit, giving "1.000000000E+02".
        /// </summary>
        private string FormatNumber(double number)
        {
            var text = number.ToString("E09", System.Globalization.NumberFormatInfo.InvariantInfo);
            return text.Remove(text.Length - 3, 1);
        }

        /// <summary>
        /// Returns one POINT_NUMBER block per point, numbered from startNumber in list order, and
        /// an empty string for an empty list. Coordinates are written with two decimals and the
        /// invariant culture, so 12.5 becomes "12.50" with a dot in any locale.
        /// </summary>
        private string GetLisPointText(IList<Point> points, int startNumber = 1)
        {
            string text = string.Empty;
            var invariant = System.Globalization.NumberFormatInfo.InvariantInfo;

            for (int i = 0; i < points.Count; i++)
            {
                var p = points[i];

                // Plain Points, and any chamfer type other than line or arc, are written with
                // chamfer type 0 and zero chamfer sizes. Line chamfers map to 20 and arc chamfers
                // to 40; a ContourPoint still passes its X and Y values for other types.
                var chamferType = 0;
                var chamferX = 0.0;
                var chamferY = 0.0;
                if (p is ContourPoint)
                {
                    var chamfer = (p as ContourPoint).Chamfer;
                    chamferX = chamfer.X;
                    chamferY = chamfer.Y;
                    switch (chamfer.Type)
                    {
                        case Chamfer.ChamferTypeEnum.CHAMFER_LINE: chamferType = 20; break;
                        case Chamfer.ChamferTypeEnum.CHAMFER_ARC: chamferType = 40; break;
                    }
                }

                // Built by repeated string concatenation, one block per point, in the same order
                // the points arrive.
                text += @"
                POINT_NUMBER = " + (i + startNumber).ToString() + @";
                {
                    POINT_X = " + p.X.ToString("0.00", invariant) + @";
                    POINT_Y = " + p.Y.ToString("0.00", invariant) + @";
                    CHAMFER_TYPE = " + chamferType.ToString() + @";
                    CHAMFER_X = " + chamferX.ToString("0.00", invariant) + @";
                    CHAMFER_Y = " + chamferY.ToString("0.00", invariant) + @";
                }";
            }

            return text;
        }

        private void ImportProfiles(string folderPath)
        {
            // Imports library profile items from everything in the given folder;
            // CreateTeklaProfile calls this only after profile.lis is fully written and closed.
            new CatalogHandler().ImportLibraryProfileItems(folderPath);
        }

        /// <summary>
        /// A string.Format template, so every literal brace is doubled ({{ and }}) and only {0} to
        /// {4} are placeholders. Apart from height, width and the contour points, every section
        /// property is written as zero or an empty string.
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
        /// Hidden exposure keeps the component out of the Grasshopper toolbar, while definitions
        /// that already contain it still load it.
        /// </summary>
        public override GH_Exposure Exposure
        {
            get
            {
                return GH_Exposure.hidden;
            }
        }

        /// <summary>
        /// Icon shown on the component, taken from the assembly's CreateProfile resource.
        /// </summary>
        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return Resources.CreateProfile;
            }
        }
    }
}
