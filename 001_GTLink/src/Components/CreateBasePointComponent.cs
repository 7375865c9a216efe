/*
 * Creates or updates one Tekla Structures base point from optional inputs, and reuses the same
 * model object on later solutions. SolveInstance gathers the inputs into a BasePointAttributes and
 * requires a non-empty name. It then builds a mapping key from the component's instance GUID, the
 * data-access iteration and the external trigger GUID. GetBasePointGuids reads any GUIDs saved
 * under that key. If the first one resolves to a base point with a non-empty Guid,
 * ModifyExistingBasePoint overwrites its attributes; otherwise CreateNewBasePoint inserts a new
 * one and UpdateGeneratedBasePoints stores its GUID under the key. The create or modify step runs
 * between TeklaSolverService.SolvingStarted and SolvingFinished, and errors collected along the
 * way are reported at the end.
 */
using GTLink.Tools;
using GTLink.Types;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Tekla.Structures.Datatype;
using Tekla.Structures.Geometry3d;
using Tekla.Structures.Model;

namespace GTLink.Components
{

    public class CreateBasePointComponent : TeklaComponentBase
    {
        /// <summary>
        /// When this is not blank, it is added to the mapping key. The same component driven by
        /// different triggers therefore keeps a separate base point for each trigger.
        /// </summary>
        public string ExternalTriggerInstanceGuid { get; set; }
        /// <summary>
        /// Alias that reads and writes the same backing value as ExternalTriggerInstanceGuid.
        /// </summary>
        public string TSPluginGuid { get { return ExternalTriggerInstanceGuid; } set { ExternalTriggerInstanceGuid = value; } }
        /// <summary>
        /// Set in RegisterBasePointOutputParam when the output parameter is registered.
        /// </summary>
        TeklaBasePointParam _teklaBasePointParam;
        public CreateBasePointComponent()
          : base(ParamInfos.CreateBasePointComponent) { }

        protected override void RegisterInputParams(Grasshopper.Kernel.GH_Component.GH_InputParamManager pManager)
        {
            // Every input is optional. SolveInstance looks each one up by its Name, so these names
            // must match the ones used there. An unconnected input leaves the default: zero, false
            // or null.
            pManager.AddTextParameter(ParamInfos.BasePointName.Name, ParamInfos.BasePointName.NickName, ParamInfos.BasePointName.Description, Grasshopper.Kernel.GH_ParamAccess.item);
            pManager[pManager.ParamCount - 1].Optional = true;
            pManager.AddPointParameter(ParamInfos.BasePointLocationInModelPoint.Name, ParamInfos.BasePointLocationInModelPoint.NickName, ParamInfos.BasePointLocationInModelPoint.Description, Grasshopper.Kernel.GH_ParamAccess.item);
            pManager[pManager.ParamCount - 1].Optional = true;
            pManager.AddNumberParameter(ParamInfos.BasePointAngleToNorth.Name, ParamInfos.BasePointAngleToNorth.NickName, ParamInfos.BasePointAngleToNorth.Description, Grasshopper.Kernel.GH_ParamAccess.item);
            pManager[pManager.ParamCount - 1].Optional = true;
            pManager.AddTextParameter(ParamInfos.BasePointDescription.Name, ParamInfos.BasePointDescription.NickName, ParamInfos.BasePointDescription.Description, Grasshopper.Kernel.GH_ParamAccess.item);
            pManager[pManager.ParamCount - 1].Optional = true;
            pManager.AddTextParameter(ParamInfos.BasePointCoordinateSystem.Name, ParamInfos.BasePointCoordinateSystem.NickName, ParamInfos.BasePointCoordinateSystem.Description, Grasshopper.Kernel.GH_ParamAccess.item);
            pManager[pManager.ParamCount - 1].Optional = true;
            pManager.AddNumberParameter(ParamInfos.BasePointEastWest.Name, ParamInfos.BasePointEastWest.NickName, ParamInfos.BasePointEastWest.Description, Grasshopper.Kernel.GH_ParamAccess.item);
            pManager[pManager.ParamCount - 1].Optional = true;
            pManager.AddNumberParameter(ParamInfos.BasePointNorthSouth.Name, ParamInfos.BasePointNorthSouth.NickName, ParamInfos.BasePointNorthSouth.Description, Grasshopper.Kernel.GH_ParamAccess.item);
            pManager[pManager.ParamCount - 1].Optional = true;
            pManager.AddNumberParameter(ParamInfos.BasePointElevation.Name, ParamInfos.BasePointElevation.NickName, ParamInfos.BasePointElevation.Description, Grasshopper.Kernel.GH_ParamAccess.item);
            pManager[pManager.ParamCount - 1].Optional = true;
            pManager.AddNumberParameter(ParamInfos.BasePointLatitude.Name, ParamInfos.BasePointLatitude.NickName, ParamInfos.BasePointLatitude.Description, Grasshopper.Kernel.GH_ParamAccess.item);
            pManager[pManager.ParamCount - 1].Optional = true;
            pManager.AddNumberParameter(ParamInfos.BasePointLongitude.Name, ParamInfos.BasePointLongitude.NickName, ParamInfos.BasePointLongitude.Description, Grasshopper.Kernel.GH_ParamAccess.item);
            pManager[pManager.ParamCount - 1].Optional = true;
            // The project-base-point flag uses a double-click boolean parameter rather than a
            // plain boolean input.
            pManager.AddParameter(new Param_DoubleClickBoolean(ParamInfos.BasePointIsProjectBasePoint, Grasshopper.Kernel.GH_ParamAccess.item));
            pManager[pManager.ParamCount - 1].Optional = true;
        }

        protected override void RegisterOutputParams(Grasshopper.Kernel.GH_Component.GH_OutputParamManager pManager)
        {
            RegisterBasePointOutputParam(pManager, ParamInfos.BasePoint);
        }

        private void RegisterBasePointOutputParam(Grasshopper.Kernel.GH_Component.GH_OutputParamManager pManager, Grasshopper.Kernel.GH_InstanceDescription basePointDescription)
        {
            _teklaBasePointParam = new TeklaBasePointParam(basePointDescription);
            pManager.AddParameter(_teklaBasePointParam);
        }

        /// <summary>
        /// Returning before base.ComputeData means SolveInstance never runs, so no model lookup,
        /// insert or modify is attempted without a Tekla connection.
        /// </summary>
        public override void ComputeData()
        {
            if (!IsConnectedToTekla(true))
                return;

            base.ComputeData();
        }

        protected override void SolveInstance(Grasshopper.Kernel.IGH_DataAccess DA)
        {
            //Get inputs
            BasePointAttributes basePointAttributes = new BasePointAttributes();
            //Location in model
            Rhino.Geometry.Point3d locationInModel = new Rhino.Geometry.Point3d();
            // If no point is supplied, GetData fails and the location stays at (0,0,0).
            DA.GetData(ParamInfos.BasePointLocationInModelPoint.Name, ref locationInModel);
            basePointAttributes.LocationInModelX = locationInModel.X;
            basePointAttributes.LocationInModelY = locationInModel.Y;
            basePointAttributes.LocationInModelZ = locationInModel.Z;
            //Angle to north (converting degrees to radians)
            double newAngle = 0.0;
            double angle = 0.0;
            DA.GetData(ParamInfos.BasePointAngleToNorth.Name, ref newAngle);
            // The input is in degrees and the stored value is in radians. For example, 90 becomes
            // 90 × π/180 ≈ 1.5708.
            angle = newAngle * (Math.PI / 180.0);
            basePointAttributes.AngleToNorth = angle;
            //CoordinateSystem
            string coordinateSystem = null;
            // A failed read leaves the attribute null, not an empty string, so the null later
            // reaches the base point as is.
            if (!DA.GetData(ParamInfos.BasePointCoordinateSystem.Name, ref coordinateSystem))
            { coordinateSystem = null; }
            basePointAttributes.CoordinateSystem = coordinateSystem;
            //Description
            string description = null;
            if (!DA.GetData(ParamInfos.BasePointDescription.Name, ref description))
            { description = null; }
            basePointAttributes.Description = description;
            //East West
            double eastWest = 0.0;
            DA.GetData(ParamInfos.BasePointEastWest.Name, ref eastWest);
            basePointAttributes.EastWest = eastWest;
            //Elevation
            double elevation = 0.0;
            DA.GetData(ParamInfos.BasePointElevation.Name, ref elevation);
            basePointAttributes.Elevation = elevation;
            //Is Project Base Point
            bool isProjectBp = false;
            DA.GetData(ParamInfos.BasePointIsProjectBasePoint.Name, ref isProjectBp);
            basePointAttributes.IsProjectBasePoint = isProjectBp;
            //Lattitude
            double lat = 0.0;
            DA.GetData(ParamInfos.BasePointLatitude.Name, ref lat);
            basePointAttributes.Lattitude = lat;
            //Longitude
            double lon = 0.0;
            DA.GetData(ParamInfos.BasePointLongitude.Name, ref lon);
            basePointAttributes.Longitude = lon;
            //North South
            double northSouth = 0.0;
            DA.GetData(ParamInfos.BasePointNorthSouth.Name, ref northSouth);
            basePointAttributes.NorthSouth = northSouth;
            //Name
            string newName = null;
            if (!DA.GetData(ParamInfos.BasePointName.Name, ref newName))
            { newName = null; }
            basePointAttributes.Name = newName;
            //Input checks
            if (basePointAttributes.Name == null || basePointAttributes.Name == "")
            {
                // A missing or empty name stops the solution here, before any mapping file is read
                // or model object touched, so no output is set.
                AddRuntimeMessage(Grasshopper.Kernel.GH_RuntimeMessageLevel.Warning, "No name is set for the base point");
                return;
            }

            // The key combines the type's full name with "_" plus the instance GUID, then "_" plus
            // the iteration only when it is above 0, then "_" plus the trigger GUID only when set.
            // For example, iteration 2 with trigger T gives "<type>_G_2_T", while iteration 0 with
            // no trigger gives just "<type>_G". Each data branch thus maps to its own base point.
            string guidsFilePostfix = "_" + InstanceGuid.ToString();
            int iteration = DA.Iteration;
            string guidsFilePostfix2 = iteration > 0 ? "_" + iteration.ToString() : "";
            string guidsFilePostfix3 = !string.IsNullOrWhiteSpace(ExternalTriggerInstanceGuid) ? "_" + ExternalTriggerInstanceGuid : "";
            string guidsFilePath = typeof(BasePoint).FullName + guidsFilePostfix + guidsFilePostfix2 + guidsFilePostfix3;

            List<string> errorMessages = new List<string>();
            // Empty entries found in the mapping file are reported through errorMessages and are
            // not returned.
            List<string> objectGuids = GetBasePointGuids(guidsFilePath, errorMessages);
            // Only the first saved GUID is used. When none exist, Guid.Empty is passed, and the
            // Guid of the returned base point decides below whether to modify or create.
            BasePoint basePoint = ProjectInfo.GetBasePointByGuid(objectGuids.Count > 0 ? new Guid(objectGuids[0]) : Guid.Empty);

            //Mark the beginning of the solving process.
            TeklaSolverService.SolvingStarted();

            // The finally block makes SolvingFinished run even when insert or modify throws. In
            // that case the error report below is not reached.
            try
            {
            // A non-empty Guid means the base point saved for this key was found, so it is updated
            // in place rather than duplicated.
            if (basePoint.Guid != Guid.Empty)
            {
                BasePoint newBasePoint = ModifyExistingBasePoint(basePointAttributes, basePoint, errorMessages);
                DA.SetData(ParamInfos.BasePoint.Name, newBasePoint);
            }
            else
            {
                // No saved or resolvable base point exists, so a new one is inserted and its GUID
                // is written under the same key for the next solution.
                BasePoint newBasePoint = CreateNewBasePoint(basePointAttributes, guidsFilePath, errorMessages);
                DA.SetData(ParamInfos.BasePoint.Name, newBasePoint);
            }
            }
            finally
            {

                    //Mark the end of the solving process.
                    TeklaSolverService.SolvingFinished();

            }
                //Display errors and warnings
                if (errorMessages.Any())
                    AddRuntimeMessage(Grasshopper.Kernel.GH_RuntimeMessageLevel.Error, string.Join("\n", errorMessages));
        }
        /// <summary>
        /// The leading 0, Guid.Empty and "" arguments and the trailing false are fixed. All other
        /// values come straight from the inputs.
        /// </summary>
        private BasePoint CreateNewBasePoint(
      BasePointAttributes basePointAttributes,
      string guidsFilePath,
      List<string> errorMessages)
        {
            // create a new Tekla Structures object:

            BasePoint basePoint = new BasePoint(0, Guid.Empty, "", basePointAttributes.Name, basePointAttributes.Description,
                basePointAttributes.CoordinateSystem,
                basePointAttributes.NorthSouth, basePointAttributes.EastWest,
                basePointAttributes.Elevation, basePointAttributes.Lattitude, basePointAttributes.Longitude,
                basePointAttributes.LocationInModelX, basePointAttributes.LocationInModelY,
                basePointAttributes.LocationInModelZ, basePointAttributes.AngleToNorth,
                basePointAttributes.IsProjectBasePoint, false);

            // Insert must run before UpdateGeneratedBasePoints, because the GUID saved to the
            // mapping file is read from this object afterwards.
            basePoint.Insert();

            // save the guid to the mapping file:
            UpdateGeneratedBasePoints(basePoint, guidsFilePath, errorMessages);

            return basePoint;
        }

        /// <summary>
        /// Copies every attribute, including null description or coordinate system and zero
        /// numbers, so an unconnected input overwrites the stored value with its default. A null
        /// base point is returned unchanged without any Modify call.
        /// </summary>
        private BasePoint ModifyExistingBasePoint(
      BasePointAttributes basePointAttributes,
      BasePoint basePoint,
      List<string> errorMessages)

        {
            if (basePoint != null)
            {
                // update the Tekla Structures object:
                basePoint.Name = basePointAttributes.Name;
                basePoint.Description = basePointAttributes.Description;
                basePoint.CoordinateSystem = basePointAttributes.CoordinateSystem;
                basePoint.NorthSouth = basePointAttributes.NorthSouth;
                basePoint.EastWest = basePointAttributes.EastWest;
                basePoint.Elevation = basePointAttributes.Elevation;
                basePoint.Latitude = basePointAttributes.Lattitude;
                basePoint.Longitude = basePointAttributes.Longitude;
                basePoint.LocationInModelX = basePointAttributes.LocationInModelX;
                basePoint.LocationInModelY = basePointAttributes.LocationInModelY;
                basePoint.LocationInModelZ = basePointAttributes.LocationInModelZ;
                basePoint.AngleToNorth = basePointAttributes.AngleToNorth;
                basePoint.IsProjectBasePoint = basePointAttributes.IsProjectBasePoint;
                // The changes take effect in the model only through this call; the assignments
                // above only change the local object.
                basePoint.Modify();

            }
            return basePoint;
        }

        /// <summary>
        /// Saves a one-element array holding the base point's GUID under the key. SaveGuids reports
        /// a failure through the ref string, and a non-null message is added to the shared error
        /// list, not thrown.
        /// </summary>
        private void UpdateGeneratedBasePoints(
          BasePoint basepoint,
          string guidsFilePath,
          List<string> errorMessages)
        {

            string[] newGuids = { basepoint.Guid.ToString() };
            string errorMessage = null;
            FileHandler.SaveGuids(guidsFilePath, newGuids, ref errorMessage);

            if (errorMessage != null)
                errorMessages.Add(errorMessage);
        }
        /// <summary>
        /// Returns the non-empty GUID strings stored under the key, in file order. A missing file
        /// or a null load yields an empty list, and each empty entry adds an error naming the key
        /// while being skipped.
        /// </summary>
        private List<string> GetBasePointGuids(string guidsFilePath, List<string> errorMessages)
        {
            List<string> objectGuids = new List<string>();
            if (FileHandler.FileExists(guidsFilePath))
            {
                // A null result from LoadGuids is treated as an empty list, so the loop below
                // never sees null.
                List<string> currentGuids = FileHandler.LoadGuids(guidsFilePath) ?? new List<string>();

                //If the guids list is not empty, some objects already exist, so re-populate the guid list
                if (currentGuids.Count > 0)
                {
                    foreach (string guid in currentGuids)
                    {
                        if (string.IsNullOrEmpty(guid))
                            errorMessages.Add("An empty object guid was found in the mapping file (" + guidsFilePath + ").");
                        else
                            objectGuids.Add(guid);
                    }
                }
            }
            else
            {
                //No files have been created before, so clear the guid list
                objectGuids.Clear();
            }

            return objectGuids;
        }

        /// <summary>
        /// Places the component in the quarternary exposure group of its toolbar tab.
        /// </summary>
        public override Grasshopper.Kernel.GH_Exposure Exposure => Grasshopper.Kernel.GH_Exposure.quarternary;

        protected override Bitmap Icon => Properties.Resources.CreateBasePoint;
    }
}
