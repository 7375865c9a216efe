/*
 * Static commands that act on the connected Tekla model and on every Grasshopper document
 * reachable from the active canvas, including documents nested inside clusters. Document traversal
 * feeds the component queries, which in turn drive the refresh, identifier-update and lookup
 * commands. Lookup matches selected Tekla objects to components by GUID; ZoomToComponents then
 * selects those components and hands a center and zoom to a timer-driven animation. Shape cleanup
 * runs on a background task under a shared catalog lock, posting progress to the status bar
 * through the document editor.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using GTLink.Components;
using GTLink.Tools;
using GTLink.Types;
using GH_IO.Serialization;
using Grasshopper;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Special;
using Grasshopper.Utility;
using Tekla.Structures.Catalogs;
using Tekla.Structures.Model;
using Tekla.Structures.Model.UI;
using static Tekla.Structures.Model.ModelObject;
using Part = Tekla.Structures.Model.Part;
using Task = System.Threading.Tasks.Task;

namespace GTLink
{
    public class UserCommands
    {
        public static void NewSolution(bool expireAllObjects = true)
        {
            // Does nothing when no canvas or document is open; otherwise the flag is forwarded to
            // GH_Document.NewSolution.
            Instances.ActiveCanvas?.Document?.NewSolution(expireAllObjects);
        }

        /// <summary>
        /// Refreshes cached Tekla objects on create, deconstruct and model-object parameter
        /// objects, and skips every other object. Each refresh and expiry passes false so nothing
        /// recomputes per object; the single NewSolution(false) at the end recomputes everything
        /// expired.
        /// </summary>
        public static void ReloadTeklaObjectMappings()
        {
            foreach (var component in GetAllComponents())
            {
                if (!(component is CreateModelObjectComponent) && 
                    !(component is DeconstructModelObjectBaseComponent) && 
                    !(component is TeklaModelObjectParam)) continue;
                
                if (component is CreateModelObjectComponent createModelObjectComponent)
                {
                    createModelObjectComponent.ClearObjectCache(false);
                }
                else if(component is DeconstructModelObjectBaseComponent deconstructModelObjectBaseComponent)
                {
                    deconstructModelObjectBaseComponent.RefreshModelObjectInput(false);
                } else if (component is TeklaModelObjectParam teklaModelObjectParam)
                {
                    teklaModelObjectParam.RefreshModelObjects(false);
                }
                
                component.ExpireSolution(false);

                // Walks outward from the object's document: while that document is owned by a
                // cluster, the cluster is expired and the loop moves to the document holding it.
                // Example: an object in cluster B, which sits inside cluster A, expires B, then A,
                // and stops at the root document, whose owner is not a cluster.
                for (var doc = component.OnPingDocument(); doc.Owner is GH_Cluster ownerCluster; doc = ownerCluster.OwnerDocument())
                {
                    (doc.Owner as GH_Cluster)?.ExpireSolution(false);
                }
            }
            
            NewSolution(false);
        }

        /// <summary>
        /// Runs from the Tekla model-load handler and asks each Tekla-aware object to re-resolve
        /// its stored identifiers; the parameter variant is passed true.
        /// </summary>
        public static void UpdateObjectIdentifiers()
        {
            foreach (var component in GetAllComponents())
            {
                if (component is CreateModelObjectComponent createModelObjectComponent)
                {
                    createModelObjectComponent.UpdateObjectIdentifiers();
                }
                else if(component is DeconstructModelObjectBaseComponent deconstructModelObjectBaseComponent)
                {
                    deconstructModelObjectBaseComponent.UpdateObjectIdentifiers();
                }
                else if(component is TeklaModelObjectParam teklaModelObjectParam)
                {
                    teklaModelObjectParam.UpdateObjectIdentifiers(true);
                }
            }
        }

        /// <summary>
        /// Returns immediately while the work runs on a thread-pool task. Locks.ShapeCatalogLock is
        /// held for the whole scan-and-delete pass, so other holders of that lock wait until it
        /// finishes.
        /// </summary>
        public static void DeleteUnusedShapesAsync()
        {
            Task.Run(() =>
            {
                lock (Locks.ShapeCatalogLock)
                {
                    var editor = Instances.DocumentEditor;
                    editor.Invoke((Action)(() =>
                    {
                        editor.SetStatusBarEvent(new GH_RuntimeMessage("Finding unused shapes...", GH_RuntimeMessageLevel.Blank));
                    }));
                    // Candidates are catalog shapes whose names start with an underscore, keyed by
                    // name; Add throws if two items share a name.
                    var unusedShapeItems = new Dictionary<string, ShapeItem>();
                    var shapeEnumerator = new CatalogHandler().GetShapeItems();
                    while (shapeEnumerator.MoveNext())
                    {
                        if (shapeEnumerator.Current.Name.StartsWith("_"))
                        {
                            unusedShapeItems.Add(shapeEnumerator.Current.Name, shapeEnumerator.Current);
                        }
                    }

                    var teklaModel = ModelInteractor.Model.GetModelObjectSelector();
                    var breps = teklaModel.GetAllObjectsWithType(ModelObjectEnum.BREP);
                    // Any candidate named by a BREP part's profile string is in use and is
                    // dropped; Remove ignores names that are not in the dictionary.
                    foreach (Brep brep in breps)
                    {
                        unusedShapeItems.Remove(((Part)brep).Profile.ProfileString);
                    }

                    // editor.Invoke waits for the UI thread to run the lambda, so the captured i
                    // is read before it is incremented. Example: with 3 candidates the bar shows 1
                    // of 3, 2 of 3, then 3 of 3.
                    var i = 1;
                    var tot = unusedShapeItems.Values.Count;
                    foreach (var unusedShape in unusedShapeItems.Values)
                    {
                        editor.Invoke((Action)(() =>
                        {
                            editor.SetStatusBarEvent(new GH_RuntimeMessage($"Deleting shape {i} of {tot}", GH_RuntimeMessageLevel.Blank));
                        }));
                        unusedShape.Delete();
                        i++;
                    }

                    // tot is counted before any deletion, so this message reports how many
                    // deletions were attempted.
                    editor.Invoke((Action)(() =>
                    {
                        editor.SetStatusBarEvent(new GH_RuntimeMessage($"Deleted {tot} unused shapes from the Shape Catalog", GH_RuntimeMessageLevel.Blank));
                    }));
                }
            });
        }

        public static IEnumerable<IGH_ActiveObject> GetAllComponents()
        {
            return GetDocuments().SelectMany(d => d.ActiveObjects());
        }

        public static IEnumerable<IGH_ActiveObject> GetAllTeklaComponents()
        {
            return GetDocuments().SelectMany(d => d.ActiveObjects().Where(
                c => c is TeklaComponentBase || c.GetType().IsAssignableFromGeneric(typeof(TeklaParamBase<>))));
        }

        public static IEnumerable<T> GetAllComponentsOfType<T>()
        {
            // Unlike the other queries, this one scans d.Objects, so it also returns document
            // objects that are not active objects, provided they are T.
            return GetDocuments().SelectMany(d => d.Objects.Where(o => o is T).Cast<T>() );
        }

        public static IEnumerable<IGH_ActiveObject> GetAllComponentsOfType(params Type[] types)
        {
            // An object matches when its runtime type is, derives from or implements any listed
            // type; an empty type list matches nothing.
            return GetDocuments().SelectMany(d => d.ActiveObjects().Where(o => types.Any(t => t.IsAssignableFrom(o.GetType()))));
        }

        public static GH_Document GetDocument()
        {
            return Instances.ActiveCanvas.Document;
        }

        private static List<GH_Document> GetDocuments()
        {
            return GetDocumentsRecursive(GetDocument());
        }

        /// <summary>
        /// Depth-first: each document is listed before the documents of its clusters. Example: a
        /// root holding cluster A, which holds cluster B, yields [root, A, B]. A null document
        /// yields an empty list.
        /// </summary>
        private static List<GH_Document> GetDocumentsRecursive(GH_Document document)
        {
            var output = new List<GH_Document>();
            if (document == null)
            {
                return output;
            }

            output.Add(document);

            var clusterObjects = document.Objects.Where(o => o is GH_Cluster).Cast<GH_Cluster>();
            foreach (var cluster in clusterObjects)
            {
                var d = cluster.Document(null);
                if (d == null)
                {
                    // When Document(null) returns null, the cluster's private m_internalDocument
                    // field is read through reflection instead; if that is also null, the
                    // recursive call adds nothing.
                    d = typeof(GH_Cluster).GetField("m_internalDocument", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(cluster) as GH_Document;
                }

                output.AddRange(GetDocumentsRecursive(d));
            }

            return output;
        }

        public static void ViewHelp()
        {
            Process.Start(GrasshopperTeklaLinkInfo.HelpUrl);
        }

        public static void VisitForums()
        {
            Process.Start(GrasshopperTeklaLinkInfo.ForumUrl);
        }

        public static void GiveFeedback()
        {
            Process.Start(GrasshopperTeklaLinkInfo.FeedbackUrl);
        }


        /// <summary>
        /// Matches the objects selected in the Tekla model to components by GUID. When any match,
        /// it selects them and zooms to them; either outcome is reported on the Grasshopper status
        /// bar.
        /// </summary>
        public static void FindTeklaComponentsFromSelectedObjects()
        {
            var editor = Instances.DocumentEditor;
            var components = GetComponentsThatCreatedTeklaObjects(GetSelectedTeklaObjects());
            if (components != null && components.Any())
            {
                ZoomToComponents(components);
                editor.Invoke((Action)(() =>
                {
                    editor.SetStatusBarEvent(new GH_RuntimeMessage("Zoomed to Tekla components", GH_RuntimeMessageLevel.Blank));
                }));
            }
            else
            {
                editor.Invoke((Action)(() =>
                {
                    editor.SetStatusBarEvent(new GH_RuntimeMessage("Found no components associated with the selected Tekla object(s)", 
                                                                                       GH_RuntimeMessageLevel.Blank));
                }));
            }
        }

        /// <summary>
        /// Copies the selector's enumerator into a list; a null enumerator yields an empty list.
        /// </summary>
        private static IEnumerable<ModelObject> GetSelectedTeklaObjects()
        {
            var modelObjectSelector = new Tekla.Structures.Model.UI.ModelObjectSelector();
            var modelObjectEnumerator = modelObjectSelector.GetSelectedObjects();
            var modelObjects = new List<ModelObject>();
            if (modelObjectEnumerator != null)
            {
                foreach (ModelObject o in modelObjectEnumerator) modelObjects.Add(o);
            }

            return modelObjects;
        }

        /// <summary>
        /// GUIDs are compared as strings. Create components are listed before deconstruct
        /// components, and each component is added at most once per loop because Any stops at the
        /// first matching GUID.
        /// </summary>
        private static List<IGH_ActiveObject> GetComponentsThatCreatedTeklaObjects(IEnumerable<ModelObject> teklaObjects)
        {
            var teklaObjectGuids = teklaObjects.Select(o => o.Identifier.GUID.ToString()).ToList();
            var components = new List<IGH_ActiveObject>();

            foreach (var createModelObjectComponent in GetAllComponentsOfType<CreateModelObjectComponent>())
            {
                if (createModelObjectComponent.GetObjects().Select(o => o.Identifier.GUID.ToString())
                                                 .Any(g => teklaObjectGuids.Contains(g)))
                {
                    components.Add(createModelObjectComponent as IGH_ActiveObject);
                }
            }
            
            foreach (var deconstructModelObjectComponent in GetAllComponentsOfType<DeconstructModelObjectBaseComponent>())
            {
                if (deconstructModelObjectComponent.GetObjects().Select(o => o.Identifier.GUID.ToString())
                                                 .Any(g => teklaObjectGuids.Contains(g)))
                {
                    components.Add(deconstructModelObjectComponent);
                }
            }

            return components;
        }

        /// <summary>
        /// Clears the current selection, selects the given objects and animates over 0.6 seconds to
        /// the center of their combined bounds. An empty list only deselects and redraws.
        /// </summary>
        public static void ZoomToComponents(IList<IGH_ActiveObject> components)
        {
            var canvas = Instances.ActiveCanvas;
            if (canvas == null)
            {
                return;
            }

            GetDocument().DeselectAll();

            if (components.Count == 0)
            {
                canvas.Refresh();
                return;
            }

            foreach (var component in components)
            {
                if (component.Attributes != null)
                {
                    component.Attributes.Selected = true;
                }
            }

            var bounds = components[0].Attributes.Bounds;
            foreach (var component in components.Skip(1))
            {
                bounds = RectangleF.Union(bounds, component.Attributes.Bounds);
            }

            // Fits the bounds into the viewport with a 10% margin, clamps the result to 0.05..50,
            // then caps it at 1. A zero width or height contributes a factor of 1. Example: a
            // 1000x800 viewport and 4000x1000 bounds give 0.25 and 0.8, so min 0.25, times 0.9 is
            // 0.225; 400x100 bounds give 2.5 and 8, then 2.25, capped to 1.
            var viewport = canvas.Viewport;
            var zoomX = bounds.Width > 0 ? viewport.Width / bounds.Width : 1.0f;
            var zoomY = bounds.Height > 0 ? viewport.Height / bounds.Height : 1.0f;
            var zoom = Math.Min(zoomX, zoomY);
            
            zoom *= 0.9f; 
            zoom = Math.Max(0.05f, Math.Min(50.0f, zoom));
            zoom = Math.Min(1.0f, zoom); 

            ZoomToPointOnCanvas(new PointF(bounds.Left + bounds.Width / 2, bounds.Top + bounds.Height / 2), zoom, 0.6);
        }

        /// <summary>
        /// Shared by all zoom animations so that only one timer tick applies a viewport update at a
        /// time.
        /// </summary>
        private static readonly object _zoomTimerLock = new object();

        /// <summary>
        /// Eases zoom and center from the current view to the target over zoomTimeSeconds at about
        /// 60 steps per second. The steps come from a System.Timers.Timer, whose ticks run on
        /// thread-pool threads.
        /// </summary>
        public static void ZoomToPointOnCanvas(PointF targetCanvasPoint, float targetZoom, double zoomTimeSeconds = 1.0)
        {
            var canvas = Instances.ActiveCanvas;
            if (canvas == null)
            {
                return;
            }

            var viewport = canvas.Viewport;
            var startZoom = viewport.Zoom;
            var visibleRegion = viewport.VisibleRegion;
            
            var startCenter = new PointF(
                visibleRegion.Left + visibleRegion.Width / 2,
                visibleRegion.Top + visibleRegion.Height / 2
            );
            
            var endCenter = targetCanvasPoint;
            
            // Example: 0.6 seconds gives 600 ms, 36 steps and a 16 ms interval after integer
            // division.
            var zoomTimeMs = (int)(zoomTimeSeconds * 1000);
            const int fps = 60;
            var numSteps = (int)(fps * zoomTimeSeconds);
            var stepTimeMs = zoomTimeMs / numSteps;
            var currentStep = 0;

            var timer = new System.Timers.Timer();
            timer.Interval = stepTimeMs;
            timer.Elapsed += (s, e) =>
            {
                // The step counter advances before the lock is tried. A tick that finds the lock
                // held is therefore skipped without pushing back the end of the animation.
                var progress = Math.Min(1.0f, (float)++currentStep / numSteps);
                
                var lockTaken = false;
                try
                {
                    Monitor.TryEnter(_zoomTimerLock, ref lockTaken);
                    if (!lockTaken)
                        return;
                    
                    // Smoothstep easing (3p² − 2p³) starts and ends slowly. Example: p = 0.25
                    // gives 0.15625, p = 0.5 gives 0.5 and p = 1 gives 1.
                    var smoothProgress = progress * progress * (3 - 2 * progress);
                    
                    var zoom = startZoom + (targetZoom - startZoom) * smoothProgress;
                    
                    var centerX = startCenter.X + (endCenter.X - startCenter.X) * smoothProgress;
                    var centerY = startCenter.Y + (endCenter.Y - startCenter.Y) * smoothProgress;

                    // Viewport changes are marshalled to the canvas's UI thread with Invoke when
                    // the tick arrives on another thread; Focus receives the center multiplied by
                    // the current zoom.
                    Action updateAction = () =>
                    {
                        viewport.Zoom = zoom;
                        viewport.Focus(new PointF(centerX * zoom, centerY * zoom));
                        canvas.Refresh();
                    };

                    if (canvas.InvokeRequired)
                    {
                        canvas.Invoke(updateAction);
                    }
                    else
                    {
                        updateAction();
                    }

                    // Once the final step has been applied, the timer stops and disposes of itself
                    // from inside its own handler.
                    if (progress >= 1.0f)
                    {
                        timer.Stop();
                        timer.Dispose();
                    }
                }
                finally
                {
                    if (lockTaken)
                        Monitor.Exit(_zoomTimerLock);
                }
            };
            
            timer.Start();
        }
    }
}
