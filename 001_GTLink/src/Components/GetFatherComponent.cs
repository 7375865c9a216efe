/*
 * Finds the father of each Tekla model object and outputs it as a list aligned with the input.
 * Null inputs, and objects whose father cannot be resolved, give null entries. Control polycurves
 * read their father from a stored dynamic string property holding a type and GUID. Other types use
 * the father accessor of their Tekla class, with GetFatherComponent as the fallback. Highlighting
 * works on the father output parameter, not on the inputs.
 */
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using GTLink.Tools;
using GTLink.Types;
using System;
using System.Collections.Generic;
using System.Linq;
using Tekla.Structures.Model;

using Boolean = Tekla.Structures.Model.Boolean;
using Connection = Tekla.Structures.Model.Connection;

namespace GTLink.Components
{
    public class GetFatherComponent : DeconstructModelObjectBaseComponent
    {
        /// <summary>
        /// Kept so that highlighting can act on the father output.
        /// </summary>
        private TeklaModelObjectParam _fatherOutputParam;
        /// <summary>
        /// The index from registration, used to set the output without a name lookup.
        /// </summary>
        private int _fatherOutputParamIndex;

        public GetFatherComponent() : base(ParamInfos.GetFatherComponent) { }

        /// <summary>
        /// Registers all the input parameters for this component.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            RegisterModelObjectInputParam(pManager, ParamInfos.TeklaModelObject);
            base.RegisterInputParams(pManager);
        }

        /// <summary>
        /// Registers all the output parameters for this component.
        /// </summary>
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            _fatherOutputParam = new TeklaModelObjectParam(ParamInfos.TeklaFather, GH_ParamAccess.list);
            _fatherOutputParamIndex = pManager.AddParameter(_fatherOutputParam);
        }

        protected override void SolveInstance(IGH_DataAccess DA, IList<ModelObject> objects)
        {
            var fathers = new List<ModelObject>();
            foreach (var mo in objects)
            {
                ModelObject father = null;
                // A null input still adds a null entry, so the output stays aligned with the
                // input.
                if (mo != null)
                {
                    if (mo is ControlPolycurve)
                    {
                        string fatherFromAttribute = null;
                        // For control polycurves the father is not taken from the API. It is read
                        // from the "_faceFatherInfo" dynamic string property and parsed into a
                        // type and a GUID.
                        if (mo.GetDynamicStringProperty("_faceFatherInfo", ref fatherFromAttribute))
                        {
                            var moInfo = MOInfo.Parse(fatherFromAttribute);
                            if (moInfo != null)
                            {
                                var foundId = ModelInteractor.Model.GetIdentifierByGUID(moInfo.Guid);
                                if (foundId.IsValid()) //If father has been deleted, the guid will be empty.
                                {
                                    // A new, empty instance of the stored type is created and
                                    // given the found identifier. Select then loads its data from
                                    // the model.
                                    father = (ModelObject)Activator.CreateInstance(moInfo.Type);
                                    father.Identifier = foundId;
                                    father.Select();
                                }
                            }
                        }
                    }
                    //the places where to get the fathers are scarce in the api
                    //therefore everywhere a father can be get is implemented here
                    else if (mo is Boolean)
                    {
                        father = (mo as Boolean).Father;
                    }
                    else if (mo is SurfaceTreatment)
                    {
                        father = (mo as SurfaceTreatment).Father;
                    }
                    else if (mo is Tekla.Structures.Model.SurfaceObject)
                    {
                        father = (mo as Tekla.Structures.Model.SurfaceObject).Father;
                    }
                    else if (mo is Reinforcement)
                    {
                        father = (mo as Reinforcement).Father;
                    }
                    else if (mo is BoltGroup)
                    {
                        // For bolt groups, the father is the part they bolt to.
                        father = (mo as BoltGroup).PartToBoltTo;
                    }
                    else if (mo is BaseWeld)
                    {
                        // For welds, the father is the weld's main object.
                        father = (mo as BaseWeld).MainObject;
                    }
                    else if (mo is Component)
                    {
                        father = (mo as Component).GetComponentMainpart();
                    }
                    else if (mo is Detail)
                    {
                        father = (mo as Detail).GetPrimaryObject();
                    }
                    else if (mo is Connection)
                    {
                        father = (mo as Connection).GetPrimaryObject();
                    }
                    else if (mo is Seam)
                    {
                        father = (mo as Seam).GetPrimaryObject();
                    }
                    else
                    {
                        // Every other type falls back to GetFatherComponent.
                        father = mo.GetFatherComponent();
                    }
                }
                fathers.Add(father);
            }
            // A null father becomes a null item rather than a goo wrapper, keeping list positions
            // intact.
            DA.SetDataList(_fatherOutputParamIndex, fathers.Select(f => f == null ? null : new TeklaModelObjectGoo(f)));
        }

        #region highlight
        public override void HighlightObjects()
        {
            // Highlights the found fathers rather than the input objects.
            _fatherOutputParam.HighlightObjects();
        }

        public override void UnHighlightObjects()
        {
            _fatherOutputParam.UnHighlightObjects();
        }
        #endregion

        public override GH_Exposure Exposure => GH_Exposure.tertiary;
        protected override System.Drawing.Bitmap Icon => Properties.Resources.IconGetFather;
    }
}
