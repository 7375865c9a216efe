/*
 * Base for components that deconstruct Tekla parts into profile, part attributes, position,
 * numbering and, optionally, deforming outputs. The profile is computed for every part. Each of
 * the other outputs is filled only when its parameter has recipients. SolvePartAttributes records
 * in flags which outputs it filled, and it changes the description of each skipped output to a
 * prompt to connect it. A static registry of instances and a per-document SolutionStart hook let a
 * component notice, as a solution starts, that a skipped output has just been wired. The component
 * then expires itself so the next pass computes that output.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Grasshopper.Kernel;
using Tekla.Structures;
using Tekla.Structures.Catalogs;
using Tekla.Structures.Datatype;
using Tekla.Structures.Filtering;
using Tekla.Structures.Filtering.Categories;
using Tekla.Structures.Model;
using GH_IO;
using GH_IO.Serialization;
using Grasshopper.Kernel.Types.Transforms;
using GTLink.Catalog;
using GTLink.Tools;
using GTLink.Types;

namespace GTLink.Components
{
    public abstract class DeconstructPartComponent : DeconstructModelObjectBaseComponent
    {
        /// <summary>
        /// Kept as fields so their Recipients can be checked and their Descriptions rewritten
        /// during and before solves.
        /// </summary>
        private IGH_Param _partAttributesParam;
        private IGH_Param _positionParam;
        private IGH_Param _numberingAttributesParam;
        private IGH_Param _deformingParam;
        /// <summary>
        /// Derived classes override this to true to register and fill the deforming output; the
        /// parameter object itself is always created.
        /// </summary>
        virtual public bool ShowDeformingAttributesOutput { get { return false; } }

        /// <summary>
        /// Shared by all documents; it holds every component added to any document, and the static
        /// SolutionStart handler scans it.
        /// </summary>
        private static readonly HashSet<DeconstructPartComponent> _instances = new HashSet<DeconstructPartComponent>();
        /// <summary>
        /// Documents whose SolutionStart event already carries the handler, so each document is
        /// hooked once however many components it holds.
        /// </summary>
        private static readonly HashSet<GH_Document> _hookedDocuments = new HashSet<GH_Document>();
        /// <summary>
        /// Record which optional outputs the last solve filled; SolvePartAttributes resets them
        /// from the current recipients on every run.
        /// </summary>
        private bool _calculateAttributes;
        private bool _calculatePosition;
        private bool _calculateNumbering;
        private bool _calculateDeforming;

        public DeconstructPartComponent(GH_InstanceDescription info)
          : base(info)
        {
        }

        public override void AddedToDocument(GH_Document document)
        {
            base.AddedToDocument(document);
            if (document == null) return;
            _instances.Add(this);
            // HashSet.Add returns false for a document that is already hooked, which prevents a
            // second subscription.
            if (_hookedDocuments.Add(document))
                document.SolutionStart += Document_SolutionStart;
        }
        public override void RemovedFromDocument(GH_Document document)
        {
            base.RemovedFromDocument(document);
            // The instance is removed first so the check below counts only the remaining
            // components; the handler is detached once none of them belongs to this document.
            _instances.Remove(this);
            if (document == null) return;
            if (!_instances.Any(i => i.OnPingDocument() == document))
            {
                document.SolutionStart -= Document_SolutionStart;
                _hookedDocuments.Remove(document);
            }
        }
        private static void Document_SolutionStart(object sender, GH_SolutionEventArgs e)
        {
            // Iterates over a copy because components no longer in any document are removed from
            // the set during the loop.
            foreach (DeconstructPartComponent component in _instances.ToList())
            {
                GH_Document doc = component.OnPingDocument();
                if (doc == null)
                    _instances.Remove(component);
                else if (doc == e.Document)
                    component.CheckRecipients();
            }
        }

        private void CheckRecipients()
        {
            bool runSolution = false;
            // Only an output that was skipped and now has a recipient triggers a rerun. For
            // example, wiring the Position output after a solve with no consumer sets its flag and
            // expires the component. Outputs already computed are not rechecked here.
            if (!_calculateAttributes && _partAttributesParam.Recipients.Any())
            {
                _calculateAttributes = true;
                runSolution = true;
            }
            if (!_calculatePosition && _positionParam.Recipients.Any())
            {
                _calculatePosition = true;
                runSolution = true;
            }
            if (!_calculateNumbering && _numberingAttributesParam.Recipients.Any())
            {
                _calculateNumbering = true;
                runSolution = true;
            }
            if (!_calculateDeforming && _deformingParam.Recipients.Any())
            {
                _calculateDeforming = true;
                runSolution = true;
            }
            // ExpireSolution(false) marks the component expired without requesting a new solution,
            // because one is already starting.
            if (runSolution)
                this.ExpireSolution(false);
        }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            base.RegisterInputParams(pManager);
        }
        protected override TeklaModelObjectParam RegisterModelObjectInputParam(GH_InputParamManager pManager, GH_InstanceDescription inputDescription, params Type[] types)
        {
            // With no types given, the input accepts Part; BooleanPart is appended to whichever
            // list results.
            if (types == null || !types.Any())
            {
                types = new Type[] { typeof(Part) };
            }
            types = types.Concat(new Type[] { typeof(BooleanPart) }).ToArray();
            return base.RegisterModelObjectInputParam(pManager, inputDescription, types);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            base.RegisterOutputParams(pManager);

            pManager.AddTextParameter(ParamInfos.Profile.Name, ParamInfos.Profile.NickName, ParamInfos.Profile.Description, GH_ParamAccess.tree);
            _partAttributesParam = new PartAttributesParam(ParamInfos.PartAttributes, GH_ParamAccess.tree);
            pManager.AddParameter(_partAttributesParam);
            _positionParam = new PositionParam(ParamInfos.PositionOutput, GH_ParamAccess.tree);
            pManager.AddParameter(_positionParam);
            _numberingAttributesParam = new NumberingAttributesParam(ParamInfos.NumberingAttributes, GH_ParamAccess.tree);
            pManager.AddParameter(_numberingAttributesParam);
            _deformingParam = new DeformingAttributesParam(ParamInfos.DeformingAttributes, GH_ParamAccess.tree);
            // The deforming parameter is still constructed when hidden, so CheckRecipients and
            // SolvePartAttributes can query it.
            if (ShowDeformingAttributesOutput)
                pManager.AddParameter(_deformingParam);
        }
        private Attributes GetUDAs(ModelObject obj)
        {
            var udas = new System.Collections.Hashtable();
            // Fills the hashtable with every user-defined attribute of the object, which
            // Attributes.Parse then converts.
            obj.GetAllUserProperties(ref udas);

            return Tools.Attributes.Parse(udas);
        }
        protected void SolvePartAttributes(IGH_DataAccess DA, IList<ModelObject> objects)
        {
            var parts = objects.Cast<Part>();

            List<string> profiles = new List<string>();
            List<PartAttributes> attributes = new List<PartAttributes>();
            List<Position> positions = new List<Position>();
            List<NumberingAttributes> numbering = new List<NumberingAttributes>();
            List<DeformingAttributes> deforming = new List<DeformingAttributes>();
            // Recomputed from the current wiring on each solve, so an output that loses its
            // recipients is skipped again on the next run.
            _calculateAttributes = _partAttributesParam.Recipients.Any();
            _calculatePosition = _positionParam.Recipients.Any();
            _calculateNumbering = _numberingAttributesParam.Recipients.Any();
            _calculateDeforming = _deformingParam.Recipients.Any();

            // A skipped output shows the connect-to-show description instead of its normal one.
            _partAttributesParam.Description = _calculateAttributes ? ParamInfos.PartAttributes.Description : ParamInfos.ConnectOutputToShowValue.Description;
            _positionParam.Description = _calculatePosition ? ParamInfos.PositionOutput.Description : ParamInfos.ConnectOutputToShowValue.Description;
            _numberingAttributesParam.Description = _calculateNumbering ? ParamInfos.NumberingAttributes.Description : ParamInfos.ConnectOutputToShowValue.Description;
            _deformingParam.Description = _calculateDeforming ? ParamInfos.DeformingAttributes.Description : ParamInfos.ConnectOutputToShowValue.Description;
            foreach (var part in parts)
            {
                if (part != null)
                {
                    // The profile string is converted for current units and added for every
                    // non-null part, whatever the recipients.
                    string profile = ProfileHelper.GetCurrentUnitsProfileString(part.Profile.ProfileString);
                    profiles.Add(profile);
                    if (_calculateAttributes)
                    {
                        // Phase is null when GetPhase reports that it found no phase.
                        int? phaseNum = part.GetPhase(out Tekla.Structures.Model.Phase phase) ? phase.PhaseNumber : (int?)null;
                        attributes.Add(new PartAttributes
                        {
                            Name = part.Name,
                            Profile = profile,
                            Material = part.Material.MaterialString,
                            Finish = part.Finish,
                            Class = part.Class,
                            Phase = phaseNum,
                            UDAs = GetUDAs(part)
                        });
                    }
                    if (_calculatePosition)
                    {
                        positions.Add(part.Position);
                    }
                    if (_calculateNumbering)
                    {
                        numbering.Add(new NumberingAttributes
                        {
                            AssemblyNumber = part.AssemblyNumber,
                            CastUnitType = part.CastUnitType,
                            PartNumber = part.PartNumber,
                            PourPhase = part.PourPhase
                        });
                    }
                    if (_calculateDeforming)
                    {
                        var def = new DeformingAttributes
                        {
                            DeformingData = part.DeformingData,
                        };
                        // Only Beam and Brep carry point offsets here; any other part gets two
                        // newly constructed Offset values.
                        if(part is Beam)
                        {
                            def.EndPointOffset = (part as Beam).EndPointOffset;
                            def.StartPointOffset = (part as Beam).StartPointOffset;
                        }
                        else if (part is Brep)
                        {
                            def.EndPointOffset = (part as Brep).EndPointOffset;
                            def.StartPointOffset = (part as Brep).StartPointOffset;
                        }
                        else
                        {
                            def.EndPointOffset = new Tekla.Structures.Model.Offset();
                            def.StartPointOffset = new Tekla.Structures.Model.Offset();
                        }
                        deforming.Add(def);
                    }

                }
                else
                {
                    // A null part adds null to every list, which keeps the profile output aligned
                    // with the input objects.
                    profiles.Add(null);
                    attributes.Add(null);
                    positions.Add(null);
                    numbering.Add(null);
                    deforming.Add(null);
                }
            }
            // A skipped output receives a list that is empty or that holds only the nulls added
            // for null parts.
            DA.SetDataList(ParamInfos.Profile.Name, profiles);
            DA.SetDataList(ParamInfos.PartAttributes.Name, attributes.Select(a => a == null ? null : new PartAttributesGoo(a)));
            DA.SetDataList(ParamInfos.PositionOutput.Name, positions.Select(p => p == null ? null : new PositionGoo(p)));
            DA.SetDataList(ParamInfos.NumberingAttributes.Name, numbering.Select(n => n == null ? null : new NumberingAttributesGoo(n)));
            // The deforming output is written only when it was registered, because the parameter
            // is absent otherwise.
            if (ShowDeformingAttributesOutput)
                DA.SetDataList(ParamInfos.DeformingAttributes.Name, deforming.Select(d => d == null ? null : new DeformingAttributesGoo(d)));
        }
    }
}
