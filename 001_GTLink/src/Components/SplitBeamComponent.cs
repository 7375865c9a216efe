/*
 * Splits Tekla beams at given points and can later merge the pieces back into their beams. Each
 * solve first rebuilds or reuses its records of earlier splits and combines those pieces back into
 * their beams. It then splits the current input beams and records the piece GUIDs and end points
 * both in memory and as user properties on each beam. The input beam GUIDs are saved to a file
 * under a key built from the instance, the iteration and any external trigger, so a reloaded or
 * pasted component can find and undo its earlier splits. The unsplit menu command recombines at
 * once and makes the next solve skip splitting.
 */
using GTLink.Tools;
using GTLink.Types;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;

using Point = Tekla.Structures.Geometry3d.Point;
using Vector = Tekla.Structures.Geometry3d.Vector;

using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Linq;

using Tekla.Structures;
using Tekla.Structures.Model;
using Tekla.Structures.Model.Operations;
using Tekla.Structures.Geometry3d;
using System.Windows.Forms;
using System.Drawing;
using static Tekla.Structures.Model.Solid;
using System.Diagnostics.Contracts;
using Grasshopper.Documentation;
using System.Globalization;

namespace GTLink.Components
{
    public class SplitBeamComponent : DeconstructModelObjectBaseComponent
    {
        TeklaModelObjectParam _originalBeamParam;
        TeklaModelObjectParam _newBeamParam;
        /// <summary>
        /// Index of the new-beam output, kept so SolveInstance can build target paths for it and
        /// write its tree.
        /// </summary>
        int _newBeamParamIndex;

        /// <summary>
        /// Stays null until the first solve, which fills it from the saved mapping file; after that
        /// it holds one record per beam split in the previous solve, and CombineSecondariesBack
        /// empties it.
        /// </summary>
        List<OldObjectInfo> _oldObjects;
        /// <summary>
        /// Set by UnsplitBeams so that the solve it triggers only recombines; SolveInstance resets
        /// it to false after the split step.
        /// </summary>
        bool _skipSplitting = false;

        public string ExternalTriggerInstanceGuid { get; set; }
        /// <summary>
        /// Alias of ExternalTriggerInstanceGuid; when it is null, SolveInstance commits model
        /// changes itself.
        /// </summary>
        public string TSPluginGuid { get => ExternalTriggerInstanceGuid; set => ExternalTriggerInstanceGuid = value; }

        /// <summary>
        /// Everything needed to undo one split: the beam that kept its identity, the pieces cut
        /// from it, and the end points used to check whether the beam was edited in the meantime.
        /// </summary>
        private class OldObjectInfo
        {
            public Beam OriginalObject { get; set; }
            public IList<Beam> NewObjects { get; set; }
            public Point OriginalStartPoint { get; set; }
            public Point OriginalEndPoint { get; set; }
            public Point LastEndPoint { get; set; }

        }

        /// <summary>
        /// User property on the split beam holding the piece GUIDs joined with ';'.
        /// </summary>
        private static string _SPLIT_NEWBEAMGUIDS = "GH_SPLIT_NEWBEAMGUIDS";
        /// <summary>
        /// User property holding three invariant-culture points as "x,y,z;x,y,z;x,y,z": original
        /// start, original end, last piece end.
        /// </summary>
        private static string _SPLIT_ENDPOINTS = "GH_SPLIT_ENDPOINTS";

        public SplitBeamComponent()
          : base(ParamInfos.SplitBeamComponent)
        {
            // Exposes the delete-if-empty option, which here means unsplitting the earlier splits
            // when the input is empty.
            DeleteIfInputIsEmptyVisible = true;
            DeleteIfInputIsEmptyDescription = ParamInfos.UnsplitIfInputIsEmpty;
        }


        protected override void AppendAdditionalCommands(ToolStripDropDown menu)
        {
            // Menu item that runs the same unsplit path as UnsplitBeams.
            GH_DocumentObject.Menu_AppendItem(menu, ParamInfos.UnsplitBeams.Name, (s,e) =>
            {
                UnsplitBeams();
            }).ToolTipText = ParamInfos.UnsplitBeams.Description;
        }


        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            base.RegisterModelObjectInputParam(pManager, ParamInfos.BeamToSplit, GH_ParamAccess.list, typeof(Beam));
            // Flattening puts all incoming beams into one list, so beam i pairs with point branch
            // i by index.
            pManager[pManager.ParamCount - 1].DataMapping = GH_DataMapping.Flatten;

            // Tree access lets each beam get its own branch of split points; the input is optional
            // so an empty or unconnected input reaches the delete-if-empty handling.
            pManager.AddPointParameter(ParamInfos.SplitPoint.Name, ParamInfos.SplitPoint.NickName, ParamInfos.SplitPoint.Description, GH_ParamAccess.tree);
            pManager[pManager.ParamCount - 1].Optional = true;



            base.RegisterInputParams(pManager);
        }


        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            _originalBeamParam = base.RegisterModelObjectOutputParam(pManager, ParamInfos.FirstBeam);
            // Tree output so the pieces of each beam can sit in their own branch.
            _newBeamParam = new TeklaModelObjectParam(ParamInfos.NewBeam, GH_ParamAccess.tree, true);
            _newBeamParamIndex = pManager.AddParameter(_newBeamParam);

            base.RegisterOutputParams(pManager);
        }

        protected override void SolveInstance(IGH_DataAccess DA, IList<ModelObject> objects)
        {
            // A null list is treated as empty: nothing is split, and an empty GUID list is saved.
            if (objects == null) objects = new List<ModelObject>();

            bool inputIsEmpty = !objects.Any();

            // Missing, null or empty points also count as empty input, because no beam can be
            // split without them.
            if (!DA.GetDataTree(ParamInfos.SplitPoint.Name, out GH_Structure<GH_Point> points) || points == null || !points.Any())
            {
                inputIsEmpty = true;
            }

            // Fails before anything in the model is changed.
            if (points != null && points.Any(p => p == null))
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "One of the split points is null.");
                return;
            }


            if (inputIsEmpty)
            {
                // With the option on, execution carries on: earlier splits are recombined, but no
                // new splitting happens because inputIsEmpty is true.
                if (DeleteIfInputIsEmpty)
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Remark, $"Main input(s) are empty. Any previously split beams were unsplit in the Tekla model.\n" +
                        $"    > To preserve split beams when the input is empty, right-click this component and set '{ParamInfos.UnsplitIfInputIsEmpty.Name}' to 'false'.");
                }
                else
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, $"Main input(s) are empty or not connected to anything.\n" +
                        $"    > To unsplit any beams previously split by this component in the Tekla model when the input is empty, right-click this component and set '{ParamInfos.UnsplitIfInputIsEmpty.Name}' to 'true'.");
                    // With the option off, the earlier splits are left in the model and the saved
                    // mapping file is not touched.
                    return;
                }
            }

            string baseKey = "SplitBeams";
            int iteration = DA.Iteration;
            string instanceKey = "_" + InstanceGuid.ToString();
            string suffix = iteration > 0 ? "_" + iteration.ToString() : "";
            string extra = !string.IsNullOrWhiteSpace(ExternalTriggerInstanceGuid) ? "_" + ExternalTriggerInstanceGuid : "";
            // For example, iteration 2 with no external trigger gives "SplitBeams_<instance
            // guid>_2"; iteration 0 has no suffix, so each iteration and each trigger keeps its
            // own mapping file entry.
            string key = $"{baseKey}{instanceKey}{suffix}{extra}";

            // Init old objects and their secondary beams
            // Must always be executed in case the component is e.g. copy-pasted
            if (_oldObjects == null)
            {
                // Rebuilds the records from the model using the beam GUIDs saved by an earlier
                // solve, which can come from another session or from a copied component.
                _oldObjects = new List<OldObjectInfo>();
                var oldObjectGuids = FileHandler.LoadGuids(key);
                
                foreach (var guid in oldObjectGuids ?? Enumerable.Empty<string>())
                {
                    var identifier = ModelInteractor.Model.GetIdentifierByGUID(guid);
                    
                    // GUIDs that no longer resolve in the model are skipped and get no record.
                    if(identifier.IsValid())
                    {
                        var beam = new Beam() { Identifier = identifier };
                        // Select reads the beam's current data from the model, including its user
                        // properties.
                        beam.Select();

                        var newBeams = new List<Beam>();
                        string guidString = string.Empty;

                        beam.GetDynamicStringProperty(_SPLIT_NEWBEAMGUIDS, ref guidString);
                        
                        // Empty entries are dropped, so an empty property yields no pieces; piece
                        // GUIDs that no longer resolve are skipped.
                        foreach (var s in guidString.Split(';').Where(g => !string.IsNullOrWhiteSpace(g)))
                        {
                            var beamIdentifier = ModelInteractor.Model.GetIdentifierByGUID(s);
                            if (beamIdentifier.IsValid())
                            {
                                var newBeam = new Beam() { Identifier = beamIdentifier };
                                newBeam.Select();
                                newBeams.Add(newBeam);
                            }
                        }

                        Point origStart = null;
                        Point origEnd = null;
                        Point lastEnd = null;

                        string endpointString = string.Empty;
                        beam.GetDynamicStringProperty(_SPLIT_ENDPOINTS, ref endpointString);

                        if (!string.IsNullOrEmpty(endpointString))
                        {
                            var parts = endpointString.Split(';');
                            // End points are restored only when all three points are present;
                            // otherwise they stay null.
                            if (parts.Length == 3)
                            {
                                var os = parts[0].Split(',').Select(c => double.Parse(c, CultureInfo.InvariantCulture)).ToArray();
                                var oe = parts[1].Split(',').Select(c => double.Parse(c, CultureInfo.InvariantCulture)).ToArray();
                                var le = parts[2].Split(',').Select(c => double.Parse(c, CultureInfo.InvariantCulture)).ToArray();

                                origStart = new Point(os[0], os[1], os[2]);
                                origEnd = new Point(oe[0], oe[1], oe[2]);
                                lastEnd = new Point(le[0], le[1], le[2]);
                            }
                        }

                        var oldObjectInfo = new OldObjectInfo() { OriginalObject = beam, NewObjects = newBeams, OriginalStartPoint = origStart, OriginalEndPoint = origEnd, LastEndPoint = lastEnd };
                        _oldObjects.Add(oldObjectInfo);

                        // The properties are cleared once they have been read into memory; a new
                        // split writes them again.
                        beam.SetDynamicStringProperty(_SPLIT_NEWBEAMGUIDS, "");
                        beam.SetDynamicStringProperty(_SPLIT_ENDPOINTS, "");
                    }
                }
            }

            // Combine old secondary beams from any previous solution
            // Must always be executed in case the component is e.g. copy-pasted
            CombineSecondariesBack();

            GH_Structure<TeklaModelObjectGoo> newObjects = new GH_Structure<TeklaModelObjectGoo>();

            if (!inputIsEmpty && !_skipSplitting)
            {
                for (int i = 0; i < objects.Count; i++)
                {
                    var o = objects[i];
                    var beam = o as Beam;

                    // Reloads the beam so the split works on its current geometry.
                    beam.Select();
                    var splitPoints = points.Branches.ElementAtOrLastOrDefault(i)?.Select(p => p.Value.GetTeklaPoint());
                    if(splitPoints != null && splitPoints.Any())
                    {
                        // Splitting starts at the point farthest from the start. Inserting each
                        // returned piece at index 0 then puts the pieces in the reverse order of
                        // the splits, so the piece from the farthest point is last. With points at
                        // 2 and 5 along the beam, the split at 5 runs first and its piece ends up
                        // last in newBeams.
                        splitPoints = splitPoints.OrderByDescending(p => new Vector(p-beam.StartPoint).GetLength());
                        var newBeams = new List<Beam>();
                        foreach (var point in splitPoints)
                        {
                            // A null result means that point produced no piece; it is skipped and
                            // no record of it is kept.
                            var newBeam = Operation.Split(beam, point);
                            if (newBeam != null)
                                newBeams.Insert(0, newBeam);
                        }
                        // Reloads the beam to get its end points after all the splits.
                        beam.Select();

                        // These are taken after splitting, so OriginalEndPoint is the shortened
                        // end of the kept beam, and LastEndPoint is the end of the piece from the
                        // farthest split point, or the beam's own end if no piece was made.
                        var origStart = new Point(beam.StartPoint);
                        var origEnd = new Point(beam.EndPoint);
                        var lastEnd = new Point(newBeams.LastOrDefault()?.EndPoint ?? beam.EndPoint);

                        var oldObjectInfo = new OldObjectInfo() { OriginalObject = beam, NewObjects = newBeams, OriginalStartPoint = origStart, OriginalEndPoint = origEnd, LastEndPoint = lastEnd };
                        _oldObjects.Add(oldObjectInfo);

                        var guids = newBeams.Select(s => s.Identifier.GUID.ToString());
                        beam.SetDynamicStringProperty(_SPLIT_NEWBEAMGUIDS, string.Join(";", guids));
                        // The invariant culture keeps '.' as the decimal separator, so ',' is free
                        // to separate coordinates and the restore step can parse the text back in
                        // any locale.
                        string serialized = FormattableString.Invariant($"{origStart.X},{origStart.Y},{origStart.Z};{origEnd.X},{origEnd.Y},{origEnd.Z};{lastEnd.X},{lastEnd.Y},{lastEnd.Z}");
                        beam.SetDynamicStringProperty(_SPLIT_ENDPOINTS, serialized);

                        // The beam index is appended to the output path, so the pieces of beam i
                        // land in their own sub-branch.
                        var path = DA.ParameterTargetPath(_newBeamParamIndex).AppendElement(i);
                        newObjects.AppendRange(newBeams.Select(s => new TeklaModelObjectGoo(s)), path);

                    }
                }
            }
            // Reset here so only the solve right after UnsplitBeams skips splitting.
            _skipSplitting = false;

            string savingErrorMessage = string.Empty;
            // The GUIDs of all input beams are saved, including beams that were not split, so the
            // next load can find their records.
            FileHandler.SaveGuids(key, objects.Select(o => o.Identifier.GUID.ToString()), ref savingErrorMessage);
            if(!string.IsNullOrEmpty(savingErrorMessage))
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, $"Could not save split beams mapping file: {savingErrorMessage}");
            }

            if (TSPluginGuid == null)
            {
                //only commit if the component is NOT part of a TS plugin!!
                ModelInteractor.CommitChanges();
            }
            // Only the new pieces are written here; the first-beam output is not set in this
            // method.
            DA.SetDataTree(_newBeamParamIndex, newObjects);


        }

        private void CombineSecondariesBack()
        {
            // Nothing to recombine before the first solve has built the records.
            if (_oldObjects == null) return;

            foreach (var oldObject in _oldObjects)
            {
                var beam = oldObject.OriginalObject;
                // Pieces that were deleted or no longer resolve are ignored. A record with no
                // valid pieces is dropped without touching its beam or its properties.
                var validNewObjects = oldObject.NewObjects.Where(s => s != null && s.Identifier.IsValid());
                if (validNewObjects.Any())
                {
                    if (!beam.Identifier.IsValid()) // If the split beam has been deleted, delete the old beams
                    {
                        foreach (var ns in validNewObjects)
                        {
                            ns.Delete();
                        }
                        continue;
                    }

                    beam.Select();
                    // If the beam's start moved, or its end matches neither the stored end nor the
                    // last piece's end, the beam was edited too much to merge safely; its pieces
                    // are deleted instead of combined.
                    if (beam.StartPoint != oldObject.OriginalStartPoint || (beam.EndPoint != oldObject.OriginalEndPoint && beam.EndPoint != oldObject.LastEndPoint))
                    {
                        foreach (var ns in validNewObjects)
                        {
                            ns.Delete();
                        }
                        continue;
                    }

                    // Restore original endpoints if modified in Tekla to the last split beam's endpoint
                    if (beam.EndPoint == oldObject.LastEndPoint)
                    {
                        beam.EndPoint = oldObject.OriginalEndPoint;
                        beam.Modify();
                    }

                    // The pieces are combined in list order, nearest to the start first.
                    foreach (var ns in validNewObjects)
                    {
                        Operation.Combine(beam, ns);
                    }
                    beam.SetDynamicStringProperty(_SPLIT_NEWBEAMGUIDS, "");
                    beam.SetDynamicStringProperty(_SPLIT_ENDPOINTS, "");
                }
            }
            // Clearing (not nulling) the list means later solves won't reload records from the
            // file.
            _oldObjects.Clear();
        }


        public override GH_Exposure Exposure => GH_Exposure.primary;

        protected override System.Drawing.Bitmap Icon => GTLink.Properties.Resources.SplitPart;

        public override List<ModelObject> GetObjects()
        {
            // Both outputs together give the full set of objects this component produced, for
            // highlighting.
            return _originalBeamParam.GetReferencedModelObjects().Concat(_newBeamParam.GetReferencedModelObjects()).ToList();
        }

        public void UnsplitBeams()
        {
            // Recombines at once, so the solve that follows finds an empty record list and has
            // nothing left to undo.
            CombineSecondariesBack();
            _skipSplitting = true;

            // The forced solve skips splitting, saves the current input GUIDs and, outside a
            // plugin, commits the recombined model.
            ExpireSolution(true);
        }

        public override void HighlightObjects()
        {
            ModelInteractor.HighlightAsync(GetObjects());
        }

        public override void UnHighlightObjects()
        {
            // Passing null clears the highlight instead of highlighting a new set.
            ModelInteractor.HighlightAsync(null);
        }
    }
}
