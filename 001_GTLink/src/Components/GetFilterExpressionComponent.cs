/*
 * Turns one selection filter input into three text outputs: a filter name, an attribute-style
 * expression and a SObjGrp multi-line string. Input that begins with "(" is parsed as a
 * single-line expression, and input containing a newline is parsed as multi-line rules. Any other
 * text is taken as a filter file name, looked up in the standard property file directories, and
 * read in full. ComputeData refreshes the filter names on the shared selection parameter before
 * base computation, and only while connected to Tekla; SolveInstance then parses through
 * FilterHelper and regenerates both text forms from the parsed result.
 */
using Grasshopper.Kernel;
using GTLink.Tools;
using GTLink.Types;
using System.IO;
using Tekla.Structures.Dialog.UIControls;
using Tekla.Structures.Filtering;
using Tekla.Structures.TeklaStructuresInternal.Filtering;

namespace GTLink.Components
{
    /// <summary>
    /// Gets filter expression created by TeklaStructures based on selected file or returns SObjGrp string from provided rules
    /// </summary>
    public class GetFilterExpressionComponent : TeklaComponentBase
    {
        /// <summary>
        /// Created in RegisterInputParams and used again in ComputeData, so registration must
        /// happen before ComputeData runs.
        /// </summary>
        private SelectionFilterParam _filterParam;

        /// <summary>
        /// Creates an instance of the <see cref="GetFilterExpressionComponent"/> class.
        /// </summary>
        public GetFilterExpressionComponent() : base(ParamInfos.GetFilterExpressionComponent) { }

        /// <summary>
        /// Registers the input parameters for the component.
        /// </summary>
        /// <param name="pManager">Instance of the input parameter manager.</param>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            _filterParam = new SelectionFilterParam(ParamInfos.GetFilterExpressionSelectionFilter);
            pManager.AddParameter(_filterParam);
        }

        /// <summary>
        /// Registers the output parameters for the component.
        /// </summary>
        /// <param name="pManager">Instance of the output parameter manager.</param>
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddTextParameter(ParamInfos.GetFilterExpressionFilterName.Name,
                ParamInfos.GetFilterExpressionFilterName.NickName,
                ParamInfos.GetFilterExpressionFilterName.Description);
            pManager.AddTextParameter(ParamInfos.GetFilterExpressionExpression.Name,
                ParamInfos.GetFilterExpressionExpression.NickName,
                ParamInfos.GetFilterExpressionExpression.Description);
            pManager.AddTextParameter(ParamInfos.GetFilterExpressionSObjGrpString.Name,
                ParamInfos.GetFilterExpressionSObjGrpString.NickName,
                ParamInfos.GetFilterExpressionSObjGrpString.Description);
        }

        /// <summary>
        /// Populates the parameter selector with all available filters.
        /// </summary>
        public override void ComputeData()
        {
            // With no Tekla connection this returns early and skips both the name refresh and the
            // base computation.
            if (!IsConnectedToTekla())
                return;

            _filterParam.RefreshFilterNames();

            base.ComputeData();
        }

        /// <summary>
        /// Handles the solution logic for the component.
        /// </summary>
        /// <param name="DA">Instance of the data access object.</param>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            var ext = ".SObjGrp";
            string filterName = null;
            string filterExpression = null;
            string attributeString = null;
            string sobjGrpString = null;

            if (!DA.GetData(ParamInfos.GetFilterExpressionSelectionFilter.Name, ref filterExpression))
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Provide a filter name or expression");
                return;
            }

            // Trimming first keeps leading whitespace from hiding a "(" and keeps a lone trailing
            // newline from choosing multi-line parsing.
            filterExpression = filterExpression.Trim();
            FilterExpressionParserType? parserType = null;
            if (filterExpression.StartsWith("("))
                parserType = FilterExpressionParserType.SingleLineExpression;
            else if (filterExpression.Contains("\n"))
                parserType = FilterExpressionParserType.MultiLineStatement;
            else  // assume it's just the name of a file
            {
                var filterPath = filterExpression;
                // For example "Steel" becomes "Steel.SObjGrp"; the check is case-sensitive, so a
                // name ending in ".sobjgrp" still gets the extension added.
                if (!filterPath.EndsWith(ext))
                    filterPath += ext;
                // Rooted paths skip the search. Relative names are tried in each standard
                // directory in order and the first existing file wins; if none matches, the
                // relative path is checked against the current working directory.
                if (!Path.IsPathRooted(filterPath))
                {
                    foreach (string propFile in EnvironmentFiles.GetStandardPropertyFileDirectories())
                    {
                        string possibleFile = Path.Combine(propFile, filterPath);
                        if (File.Exists(possibleFile))
                        {
                            filterPath = possibleFile;
                            break;
                        }
                    }
                }

                if (File.Exists(filterPath))
                {
                    // The name output is set only on this file branch; for typed expressions it
                    // stays null.
                    filterName = Path.GetFileNameWithoutExtension(filterPath);
                    using (StreamReader r = File.OpenText(filterPath))
                    {
                        filterExpression = r.ReadToEnd();
                    }
                    // These values are the fallback outputs if the file text fails to parse, while
                    // the text is still parsed as multi-line rules.
                    attributeString = "[not parsed]";
                    sobjGrpString = filterExpression;
                    parserType = FilterExpressionParserType.MultiLineStatement;
                }
                else
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "No filter with that name found");
                    return;
                }
            }

            string msg = null;
            var filterExp = FilterHelper.Parse(filterExpression, parserType, ref msg);
            // A parse message is an error for a typed expression but only a warning for a found
            // file, because the raw file text is still returned.
            if (msg != null)
                AddRuntimeMessage(filterName == null ? GH_RuntimeMessageLevel.Error : GH_RuntimeMessageLevel.Warning, msg);
            // When parsing yields nothing, the earlier values stand: null outputs for typed
            // expressions, or "[not parsed]" and the raw text for files.
            if (filterExp != null)
            {
                // Both strings come from the same parsed expression, so a file's raw text is
                // replaced by its regenerated form.
                attributeString = FilterExpressionGeneratorFactory.CreateGenerator(FilterExpressionGeneratorType.Attribute).Generate(filterExp);
                sobjGrpString = FilterExpressionGeneratorFactory.CreateGenerator(FilterExpressionGeneratorType.MultilineStatement).Generate(filterExp);
            }

            DA.SetData(ParamInfos.GetFilterExpressionFilterName.Name, filterName);
            DA.SetData(ParamInfos.GetFilterExpressionExpression.Name, attributeString);
            DA.SetData(ParamInfos.GetFilterExpressionSObjGrpString.Name, sobjGrpString);
        }

        /// <summary>
        /// Gets the exposure level for the UI.
        /// </summary>
        public override GH_Exposure Exposure => GH_Exposure.tertiary;

        /// <summary>
        /// Returns the icon (24px/48px) for current component.
        /// </summary>
        protected override System.Drawing.Bitmap Icon => Properties.Resources.IconGetFilterExpression;
    }
}
