using Grasshopper.Kernel;
using GTLink.Tools;
using GTLink.Types;
using System;
using System.IO;
using Tekla.Structures.Filtering;
using Tekla.Structures.TeklaStructuresInternal.Filtering;

namespace GTLink.Components
{
    /// <summary>
    /// Component for creating a new selection filter file in the current Tekla Structures model directory.
    /// </summary>
    public class CreateFilterComponent : TeklaComponentBase
    {
        /// <summary>
        /// The parameter is kept in a field so its list of filter names can be refreshed before
        /// each solve.
        /// </summary>
        private SelectionFilterParam _filterParam;

        /// <summary>
        /// Creates an instance of the <see cref="CreateFilterComponent"/> class.
        /// </summary>
        public CreateFilterComponent() : base(ParamInfos.CreateFilterComponent) { }

        /// <summary>
        /// Registers the input parameters for the component.
        /// </summary>
        /// <param name="pManager">Instance of the input parameter manager.</param>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            _filterParam = new SelectionFilterParam(ParamInfos.FilterExpression);
            pManager.AddParameter(_filterParam);
            pManager[pManager.ParamCount - 1].Optional = true;

            pManager.AddTextParameter(ParamInfos.FilterName.Name, ParamInfos.FilterName.NickName, ParamInfos.FilterName.Description);
            pManager[pManager.ParamCount - 1].Optional = true;
        }

        /// <summary>
        /// Registers the output parameters for the component.
        /// </summary>
        /// <param name="pManager">Instance of the output parameter manager.</param>
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddTextParameter(ParamInfos.CreatedFilterName.Name,
                ParamInfos.CreatedFilterName.NickName,
                ParamInfos.CreatedFilterName.Description);
        }

        /// <summary>
        /// Populates the parameter selector with all available filters.
        /// </summary>
        public override void ComputeData()
        {
            // While Tekla is not connected, base.ComputeData is skipped, so the component is not
            // solved at all.
            if (!IsConnectedToTekla())
                return;

            // Names are refreshed before the solve so the selector lists the filters that exist
            // now.
            _filterParam.RefreshFilterNames();

            base.ComputeData();
        }

        /// <summary>
        /// Handles the solution logic for the component. Creates a .SObjGrp filter file based on the provided expression, rules or
        /// a copy of an existing filter with the provided name. Existing files with the same name are overwritten. The filter name is
        /// taken from the name input, or generated from the component instance when no name is given.
        /// </summary>
        /// <param name="DA">Instance of the data access object.</param>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            string filterExpression = null;
            if (!DA.GetData(ParamInfos.FilterExpression.Name, ref filterExpression))
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning,
                    "Connect a filter expression, filter rules with the SObjGrp syntax, or the name of an existing filter to copy.");
                return;
            }

            string ext = ".SObjGrp";
            string filterDirectory = Path.Combine(ModelInteractor.ModelPath, "attributes");
            // The prefix comes from the instance Guid, so each component instance owns its own set
            // of auto-named files.
            string filterNamePrefix = $"GH-Filter_{GuidHandler.Encode(InstanceGuid)}";
            // The iteration number keeps auto-named files apart within one solve, for example
            // prefix_0, prefix_1.
            string tempFilterName = $"{filterNamePrefix}_{DA.Iteration}";
            string filterName = null;

            // Without a name, each solve overwrites the same auto-named files. Once a name is
            // given, this instance's earlier auto-named files are deleted.
            if (!DA.GetData(ParamInfos.FilterName.Name, ref filterName))
                filterName = tempFilterName;
            else
            {
                // remove old filters created by this component instance
                try
                {
                    foreach (string file in Directory.GetFiles(filterDirectory,
                        filterNamePrefix + "*" + ext))
                    {
                        File.Delete(file);
                    }
                }
                catch (Exception ex)
                {
                    // A failed cleanup only warns, and the new filter is still written.
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Warning,
                        $"Failed to remove default name filters: {ex.Message}");
                }
            }

            string filter = Path.Combine(filterDirectory, filterName);
            string filterFile = filter + ext;

            // Trimming comes first, so leading whitespace cannot hide the opening parenthesis.
            filterExpression = filterExpression.Trim();
            FilterExpressionParserType? parserType = null;
            // Order matters here. A text starting with "(" is parsed as a single line even if it
            // spans several lines. Other multi-line text is treated as SObjGrp rules, and anything
            // else as the name of an existing filter.
            if (filterExpression.StartsWith("("))
                parserType = FilterExpressionParserType.SingleLineExpression;
            else if (filterExpression.Contains("\n"))
                parserType = FilterExpressionParserType.MultiLineStatement;

            if (parserType != null)
            {
                string msg = null;
                var filterExp = FilterHelper.Parse(filterExpression, parserType, ref msg);
                if (msg != null)
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, msg);
                    return;
                }

                // The filter is created at the path without the extension, while the copy branch
                // writes to the path with ".SObjGrp".
                FilterHelper.CreateFilter(filterExp, filter, ref msg);
                if (msg != null)
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, msg);
                    return;
                }
            }
            else
            {
                // see if filter exists and copy it if found
                var filterPath = FilterHelper.FindFilterFile(filterExpression.Trim());
                if (File.Exists(filterPath))
                {
                    // An existing file with the target name is overwritten.
                    File.Copy(filterPath, filterFile, true);
                    // Both timestamps are set to now, so the copy looks newly created rather than
                    // keeping the source file's times.
                    File.SetCreationTime(filterFile, DateTime.Now);
                    File.SetLastWriteTime(filterFile, DateTime.Now);  // note for some reason the main lib doesn't update the file, hence manually set
                }
                else
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "No filter with that name found");
                    return;
                }
            }

            // The name is output only on success. Every error path returns before this point.
            DA.SetData(ParamInfos.CreatedFilterName.Name, filterName);
        }

        /// <summary>
        /// Gets the exposure level for the UI.
        /// </summary>
        public override GH_Exposure Exposure => GH_Exposure.quinary;

        /// <summary>
        /// Returns the icon (24px/48px) for current component.
        /// </summary>
        protected override System.Drawing.Bitmap Icon => Properties.Resources.CreateFilterComponent;
    }
}
