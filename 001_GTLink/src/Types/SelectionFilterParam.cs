/*
 * A fixed-string parameter whose choices are the names EnvironmentFiles lists for "SObjGrp" across
 * Tekla's standard property file directories. Refreshing clears the choices and loads them again,
 * either inline or on a background task.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using GTLink.Properties;
using GTLink.Tools;
using System;
using Tekla.Structures;
using Tekla.Structures.Dialog.UIControls;
using System.Threading.Tasks;

namespace GTLink.Types
{
    public class SelectionFilterParam : Param_FixedString
    {
        public SelectionFilterParam(IGH_InstanceDescription tag) : base(tag) { }

        public SelectionFilterParam(IGH_InstanceDescription tag, GH_ParamAccess access) : base(tag, access) { }

        public SelectionFilterParam(IGH_InstanceDescription tag, GH_ParamAccess access, object @default) : base(tag, access, @default) { }
        
        public override void RefreshStrings()
        {
            RefreshFilterNames();
        }

        /// <summary>
        /// With async true the work runs on the thread pool and the caller returns at once, without
        /// waiting for it or seeing its outcome.
        /// </summary>
        public void RefreshFilterNames(bool async = false)
        {
            if (async)
            {

#pragma warning disable CS4014 // Because this call is not awaited, execution of the current method continues before the call is completed
                Task.Run(() =>
                {
                    RefreshFilterNamesSync();
                });
#pragma warning restore CS4014 // Because this call is not awaited, execution of the current method continues before the call is completed
            }
            else
            {
                RefreshFilterNamesSync();
            }
        }
        
        /// <summary>
        /// Any exception is swallowed. If the file lookup throws, clearing never happens and the
        /// previous names remain.
        /// </summary>
        private void RefreshFilterNamesSync()
        {
            try
            {
                var filterNames = EnvironmentFiles.GetMultiDirectoryFileList(EnvironmentFiles.GetStandardPropertyFileDirectories(), "SObjGrp");

                ClearFixedStrings();
                AddFixedStrings(filterNames);
            }
            catch
            {
            }
        }

        public override Guid ComponentGuid => new Guid("a3b73aa8-8b18-410b-b6f1-6f2b29bb7754");
    }
}
