/*
 * Intercepts left double-clicks on the active Grasshopper canvas by subclassing its window, and
 * when the click lands on an IDoubleClickParam of a component that has no wires on that side, it
 * emits the param's default source or recipient object, wires it up and places it beside the
 * param. HookIfNeeded must run once to hook the current canvas and every canvas created later; the
 * context-menu item built by AppendInsertDefaultSourceMenuItem reaches the same placement path.
 * PlaceAndConnect records the addition and the wire in one undo record, lays the new object out to
 * measure its margins, then ResolveOverlaps pushes it down past overlapping components and
 * floating params. Only one hook lives at a time in the static _hook field, so hooking a new
 * canvas releases the previous one.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Grasshopper;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Undo;
using Grasshopper.Kernel.Undo.Actions;
using GTLink.Components;
using GTLink.Tools;

namespace GTLink.Types
{
    public static class DoubleClickParamHelper
    {
        /// <summary>
        /// Left puts the new object to the left of an input as its source; Right puts it to the
        /// right of an output as its recipient.
        /// </summary>
        private enum PlacementSide
        {
            Left,
            Right
        }

        /// <summary>
        /// Sits in the canvas window's message loop so a double-click can be consumed before the
        /// canvas processes it.
        /// </summary>
        private class CanvasHook : NativeWindow
        {
            private const int WM_LBUTTONDBLCLK = 0x0203;

            protected override void WndProc(ref Message m)
            {
                // A true result swallows the message so the canvas's own double-click handling
                // never runs; anything else passes through unchanged.
                if (m.Msg == WM_LBUTTONDBLCLK && TryHandle(ref m)) return;
                base.WndProc(ref m);
            }

            protected override void OnHandleChange()
            {
                base.OnHandleChange();
            }

            /// <summary>
            /// Returns true only when an object was actually placed, which is the only case where
            /// the message is consumed.
            /// </summary>
            private static bool TryHandle(ref Message m)
            {
                var canvas = Instances.ActiveCanvas;
                if (canvas?.Document == null) return false;

                // LParam packs client coordinates as x in the low word and y in the high word; the
                // short cast sign-extends them, so 0x0064 gives 100.
                var canvasX = (short)(m.LParam.ToInt32() & 0xFFFF);
                var canvasY = (short)((m.LParam.ToInt32() >> 16) & 0xFFFF);
                // Converts control pixels to canvas space, the space that attribute bounds use, so
                // pan and zoom are accounted for.
                var canvasPt = canvas.Viewport.UnprojectPoint(new Point(canvasX, canvasY));

                var param = FindDoubleClickParamAt(canvas, canvasPt);
                if (param == null) return false;
                // FindDoubleClickParamAt returns only IDoubleClickParam instances, so this cast
                // succeeds.
                var dcParam = (IDoubleClickParam)param;

                if (param.Kind == GH_ParamKind.input)
                {
                    // An input that is already wired, or that has no default source type, is left
                    // to the canvas's normal handling.
                    if (dcParam.DefaultSourceType == null || param.SourceCount > 0) return false;
                    PlaceAndConnectSource(param, dcParam.DefaultSourceType);
                    return true;
                }

                if (param.Kind == GH_ParamKind.output)
                {
                    // The same rule for outputs: existing recipients or no default recipient type
                    // means no placement.
                    if (dcParam.DefaultRecipientType == null || param.Recipients.Count > 0) return false;
                    PlaceAndConnectRecipient(param, dcParam.DefaultRecipientType);
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Makes HookIfNeeded run its body once, so the CanvasCreated handler is never attached
        /// twice.
        /// </summary>
        private static bool _subscribed;
        private static CanvasHook _hook;

        /// <summary>
        /// Gap left below an obstacle each time ResolveOverlaps pushes the new object down.
        /// </summary>
        private const float OverlapPadding = 4f;
        private const float OverlapTolerance = 4f;

        /// <summary>
        /// Calls after the first do nothing; the first hooks the active canvas now and any canvas
        /// created afterwards.
        /// </summary>
        public static void HookIfNeeded()
        {
            if (_subscribed) return;
            _subscribed = true;
            HookCanvas(Instances.ActiveCanvas);
            Instances.CanvasCreated += OnCanvasCreated;
        }

        private static void OnCanvasCreated(GH_Canvas canvas)
        {
            HookCanvas(canvas);
        }

        private static void HookCanvas(GH_Canvas canvas)
        {
            // AssignHandle needs a live window handle, so a canvas without one is skipped and not
            // retried here.
            if (canvas == null || !canvas.IsHandleCreated) return;

            // Releasing first means only the most recently hooked canvas receives the double-click
            // handling.
            _hook?.ReleaseHandle();
            _hook = new CanvasHook();
            _hook.AssignHandle(canvas.Handle);
        }

        /// <summary>
        /// Returns the first matching param in document order, testing inputs before outputs;
        /// floating params are never considered.
        /// </summary>
        private static IGH_Param FindDoubleClickParamAt(GH_Canvas canvas, PointF canvasPt)
        {
            if (canvas?.Document == null) return null;

            // Testing the component bounds first skips the param loops for components away from
            // the click.
            foreach (var component in canvas.Document.Objects.Where(o => o is IGH_Component))
            {
                var bounds = component.Attributes.Bounds;
                if (!bounds.Contains(canvasPt)) continue;

                foreach (var input in ((IGH_Component)component).Params.Input)
                    if (input is IDoubleClickParam && input.Attributes.Bounds.Contains(canvasPt))
                        return input;

                foreach (var output in ((IGH_Component)component).Params.Output)
                    if (output is IDoubleClickParam && output.Attributes.Bounds.Contains(canvasPt))
                        return output;
            }

            return null;
        }

        /// <summary>
        /// Adds one item for an input with a default source or an output with a default recipient,
        /// and nothing for other params.
        /// </summary>
        public static void AppendInsertDefaultSourceMenuItem(ToolStripDropDown menu, IGH_Param param)
        {
            if (!(param is IDoubleClickParam dcParam)) return;

            if (param.Kind == GH_ParamKind.input && dcParam.DefaultSourceType != null)
            {
                GH_DocumentObject.Menu_AppendSeparator(menu);

                // Uses the registered proxy's display name, falling back to the type's short name
                // when the component server has no proxy for that GUID.
                var typeName = Instances.ComponentServer
                                   .EmitObjectProxy(VersionSpecificConstants.GetGuid(dcParam.DefaultSourceType))?.Desc
                                   ?.Name
                               ?? dcParam.DefaultSourceType.ToShortString();
                var item = GH_DocumentObject.Menu_AppendItem(
                    menu,
                    ParamInfos.InsertDefaultSource.Name + " (" + typeName + ")",
                    (s, args) => PlaceAndConnectSource(param, dcParam.DefaultSourceType),
                    Properties.Resources.Menu_EmitDefaultSource);
                // The item is shown but disabled once wires exist, matching the rule that
                // double-click applies only to unwired params.
                item.Enabled = param.SourceCount == 0;
                item.ToolTipText = ParamInfos.InsertDefaultSource.Description;
            }
            else if (param.Kind == GH_ParamKind.output && dcParam.DefaultRecipientType != null)
            {
                GH_DocumentObject.Menu_AppendSeparator(menu);

                var typeName = Instances.ComponentServer
                                   .EmitObjectProxy(VersionSpecificConstants.GetGuid(dcParam.DefaultRecipientType))?.Desc
                                   ?.Name
                               ?? dcParam.DefaultRecipientType.ToShortString();
                var item = GH_DocumentObject.Menu_AppendItem(
                    menu,
                    ParamInfos.InsertDefaultRecipient.Name + " (" + typeName + ")",
                    (s, args) => PlaceAndConnectRecipient(param, dcParam.DefaultRecipientType),
                    Properties.Resources.Menu_EmitDefaultRecipient);
                item.Enabled = param.Recipients.Count == 0;
                item.ToolTipText = ParamInfos.InsertDefaultRecipient.Description;
            }
        }

        private static void PlaceAndConnectSource(IGH_Param targetInput, Type componentType)
        {
            PlaceAndConnect(targetInput, componentType, PlacementSide.Left);
        }

        private static void PlaceAndConnectRecipient(IGH_Param targetOutput, Type componentType)
        {
            PlaceAndConnect(targetOutput, componentType, PlacementSide.Right);
        }

        /// <summary>
        /// Emits componentType, wires it to targetParam, records undo, then positions it; any
        /// exception aborts the rest silently.
        /// </summary>
        private static void PlaceAndConnect(IGH_Param targetParam, Type componentType, PlacementSide side)
        {
            // A param not in a document has nowhere to place the new object.
            var document = targetParam.OnPingDocument();
            if (document == null) return;

            try
            {
                var componentGuid = VersionSpecificConstants.GetGuid(componentType);
                // Returns null when no object is registered under that GUID, in which case nothing
                // is added.
                var instance = Instances.ComponentServer.EmitObject(componentGuid);
                if (instance == null) return;

                // Keeps the new object's label consistent with a canvas set to show full names.
                if (CentralSettings.CanvasFullNames) instance.NickName = instance.Name;

                var paramBounds = targetParam.Attributes.Bounds;
                // The new object is first aimed at the vertical centre of the target param.
                var targetCenterY = paramBounds.Top + paramBounds.Height / 2f;

                // Add to document with undo record
                var record = new GH_UndoRecord(side == PlacementSide.Left ? "Insert Default Source" : "Insert Default Recipient");
                document.AddObject(instance, false, int.MaxValue);
                // Document addition and wiring share this one record, so a single undo removes
                // both.
                record.AddAction(new GH_AddObjectAction(instance));

                // Set full names on internal params and connect
                if (instance is IGH_Component comp && CentralSettings.CanvasFullNames)
                    foreach (var p in comp.Params)
                        p.NickName = p.Name;

                // For a component the first output (left side) or first input (right side) is
                // wired; a standalone param is wired directly.
                IGH_Param connectionParam = null;
                if (side == PlacementSide.Left)
                {
                    // Find output param to connect from
                    if (instance is IGH_Component sourceComp)
                        connectionParam = sourceComp.Params.Output.FirstOrDefault();
                    else if (instance is IGH_Param sourceParam)
                        connectionParam = sourceParam;

                    if (connectionParam != null)
                    {
                        // The target input takes the new object's output as its source.
                        targetParam.AddSource(connectionParam);
                        record.AddAction(new GH_WireAction(targetParam));
                    }
                }
                else
                {
                    // Find input param to connect to
                    if (instance is IGH_Component recipientComp)
                        connectionParam = recipientComp.Params.Input.FirstOrDefault();
                    else if (instance is IGH_Param recipientParam)
                        connectionParam = recipientParam;

                    if (connectionParam != null)
                    {
                        // On the right side the new object's input takes the target output as its
                        // source.
                        connectionParam.AddSource(targetParam);
                        record.AddAction(new GH_WireAction(connectionParam));
                    }
                }

                // Recorded after wiring so the wire action is part of the same undo step.
                document.UndoUtil.RecordEvent(record);

                // Refresh newly placed AutoValueListComponents so they display the current
                // valid list for the (now-known) source.
                if (instance is AutoValueListComponent autoList)
                    autoList.RefreshListInternal(true);

                // Position before computing connected offset
                var offsetX = side == PlacementSide.Left
                    ? paramBounds.Left - 200f
                    : paramBounds.Right + 200f;
                // A provisional placement 200 units away, laid out so Bounds reflects the object's
                // real size before margins are measured.
                instance.Attributes.Pivot = new PointF(offsetX, targetCenterY);
                instance.Attributes.ExpireLayout();
                instance.Attributes.PerformLayout();

                // Post-layout adjustment to align connection parameter with target
                float finalX;
                var newBounds = instance.Attributes.Bounds;
                if (side == PlacementSide.Left)
                {
                    var rightMargin = newBounds.Right - instance.Attributes.Pivot.X;
                    // Puts the right edge 80 units left of the param: param left 500 and a right
                    // margin of 30 give finalX 390, right edge 420.
                    finalX = paramBounds.Left - 80f - rightMargin;
                }
                else
                {
                    var leftMargin = instance.Attributes.Pivot.X - newBounds.Left;
                    // Mirror case: param right 300 and a left margin of 25 give finalX 405, left
                    // edge 380.
                    finalX = paramBounds.Right + 80f + leftMargin;
                }

                // Standalone params are shifted so their grip, not their pivot, lines up with the
                // target centre; a grip 6 units below the pivot lowers targetCenterY by 6.
                if (connectionParam != null && !(instance is IGH_Component))
                {
                    var gripY = side == PlacementSide.Left
                        ? connectionParam.Attributes.OutputGrip.Y
                        : connectionParam.Attributes.InputGrip.Y;
                    var offsetFromCenter = gripY - instance.Attributes.Pivot.Y;
                    targetCenterY -= offsetFromCenter;
                }

                // Resolve overlaps against the other components and floating params on the canvas.
                targetCenterY = ResolveOverlaps(document, instance, finalX, targetCenterY);

                instance.Attributes.Pivot = new PointF(finalX, targetCenterY);
                instance.Attributes.ExpireLayout();
                // Triggers a new solution so the inserted object computes with its new wire.
                instance.ExpireSolution(true);
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Returns a Y pivot that doesn't sit on top of any other component or standalone param
        /// in the document. Pushes down by the worst overlap until everything clears.
        /// </summary>
        private static float ResolveOverlaps(
            GH_Document document,
            IGH_DocumentObject emitted,
            float pivotX,
            float pivotY)
        {
            // Obstacles are every component and every floating param other than the new object.
            var others = document.Objects
                .Where(obj => !ReferenceEquals(obj, emitted)
                              && (obj is IGH_Component
                                  || (obj is IGH_Param p && p.Kind == GH_ParamKind.floating)))
                .ToList();
            if (others.Count == 0) return pivotY;

            // Reposition the emitted component first so its bounds are correct.
            emitted.Attributes.Pivot = new PointF(pivotX, pivotY);
            emitted.Attributes.ExpireLayout();
            emitted.Attributes.PerformLayout();

            var newBounds = emitted.Attributes.Bounds;

            // How much vertical overlap with already-placed objects counts as a problem.
            // Anything ≤ a few px of edge contact is fine — could happen on touching edges.
            const float edgeTolerance = 4f;

            float maxOverlap = 0f;
            foreach (var o in others)
            {
                var b = o.Attributes.Bounds;
                // Objects with empty or zero-width bounds have no layout yet and are ignored.
                if (b.IsEmpty || b.Width == 0) continue;
                if (!newBounds.IntersectsWith(b)) continue;

                // Y-axis overlap only; X overlap doesn't matter because we move the new
                // component down, not over.
                var ovTop = Math.Max(newBounds.Top, b.Top);
                var ovBottom = Math.Min(newBounds.Bottom, b.Bottom);
                var dy = ovBottom - ovTop;
                if (dy > maxOverlap) maxOverlap = dy;
            }

            // Overlap up to edgeTolerance counts as touching: a 3-unit overlap returns pivotY
            // unchanged.
            if (maxOverlap <= edgeTolerance) return pivotY;

            // Move down in steps of (overlap + padding) until clear. Loop because new positions
            // might intersect a different component.
            const int maxIterations = 50;
            var bounds = newBounds;
            // Inflating by 2 on every side keeps the final position from exactly touching an
            // obstacle.
            bounds.Inflate(2f, 2f); // small buffer so we don't end up exactly touching

            // Each pass moves below the first obstacle hit in list order, then rescans from the
            // start; after 50 passes the last Y is returned even if overlap remains.
            for (var iter = 0; iter < maxIterations; iter++)
            {
                bool stillOverlap = false;
                foreach (var o in others)
                {
                    var b = o.Attributes.Bounds;
                    if (b.IsEmpty || b.Width == 0) continue;
                    if (!bounds.IntersectsWith(b)) continue;

                    // Moves the inflated top to the obstacle bottom plus padding: obstacle bottom
                    // 150 and top 120 give moveDown 34 and a new top of 154.
                    var moveDown = b.Bottom + OverlapPadding - bounds.Top;
                    pivotY += moveDown;
                    bounds.Y += moveDown;
                    stillOverlap = true;
                    break;
                }

                if (!stillOverlap) break;
            }

            return pivotY;
        }
    }
}
