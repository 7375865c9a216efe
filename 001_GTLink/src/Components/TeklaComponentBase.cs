/*
 * Shared base for the Tekla-linked Grasshopper components. It keeps two settings per component, a
 * tolerance in millimetres and a maximum control point count. Subclasses can expose both through
 * digit scrollers in the context menu, and both are saved to and read from the document. Each
 * change to a setting rebuilds the message shown under the component, listing only the values that
 * differ from their defaults of 0.6 mm and 99. The class also mirrors the component's hidden state
 * onto its previewable parameters, offers a connection check against Tekla and derives each
 * component's GUID from its concrete type.
 */
using Grasshopper.GUI;
using Grasshopper.GUI.Base;
using Grasshopper.Kernel;
using GH_IO.Serialization;
using GTLink.Tools;
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Linq;
using Tekla.Structures.Model;

namespace GTLink.Components
{
    public abstract class TeklaComponentBase : GH_Component
    {
        /// <summary>
        /// Runs once before the first component is created, so every Tekla enumeration made by
        /// these components uses auto-fetch.
        /// </summary>
        static TeklaComponentBase()
        {
            ModelObjectEnumerator.AutoFetch = true;
        }
        public bool MaxControlPointCountVisible
        {
            get { return _maxControlPointCountVisible; }
            protected set
            {
                _maxControlPointCountVisible = value;
            }
        }
        /// <summary>
        /// Maximum control point count to create or modify.
        /// </summary>
        public int MaxControlPointCount
        {
            get { return _maxControlPointCount; }
            protected set
            {
                _maxControlPointCount = value;
                // Both setters rebuild the message from the current pair of values.
                SetMessage(_toleranceMm, value);
            }
        }

        private bool _maxControlPointCountVisible;
        private int _maxControlPointCount;
        private decimal _toleranceMm;

        /// <summary>
        /// Tolerance in mm.
        /// </summary>
        public decimal ToleranceMm
        {
            get { return _toleranceMm; }
            protected set
            {
                _toleranceMm = value;
                SetMessage(value, _maxControlPointCount);
            }
        }
        private void SetMessage(decimal toleranceMm, int maxControlPointCount)
        {
            string messageText = "";
            // Only non-default values are listed, joined by new lines. Dividing by one written
            // with a long scale is the decimal idiom for dropping trailing zeros, so 1.500 prints
            // as 1.5.
            if (ToleranceMm != 0.6m)
                messageText += $"{(string.IsNullOrWhiteSpace(messageText) ? "" : "\n")}Tolerance: : {toleranceMm / 1.0000000000000000000000000000m} mm";
            if (MaxControlPointCount != 99)
                messageText += $"{(string.IsNullOrWhiteSpace(messageText) ? "" : "\n")}{ParamInfos.MaxControlPoints.Name}: {maxControlPointCount}";
            // A null message hides the text when both values are at their defaults.
            Message = !string.IsNullOrWhiteSpace(messageText) ? messageText : null;
        }

        protected TeklaComponentBase(GH_InstanceDescription info) : base(info.Name, info.NickName, info.Description, info.Category, info.SubCategory)
        {
            // The order of these assignments matters for the message. While MaxControlPointCount
            // is set, the tolerance is still 0, so a tolerance line appears briefly; setting
            // ToleranceMm to 0.6 afterwards clears it again.
            MaxControlPointCountVisible = false;
            MaxControlPointCount = 99;
            ToleranceMm = 0.6m;
            // Keeps the parameter previews in step with the component when it is hidden or shown.
            base.ObjectChanged += TeklaComponentBase_ObjectChanged;
        }

        private void TeklaComponentBase_ObjectChanged(IGH_DocumentObject sender, GH_ObjectChangedEventArgs e)
        {
            // Only the Hidden event is handled; all other object changes are ignored.
            if (e.Type == GH_ObjectEventType.Hidden)
                foreach (var p in Params.Where(p => p is IGH_PreviewObject))
                    ((IGH_PreviewObject)p).Hidden = Hidden;
        }

        #region UI
        protected override void AppendAdditionalComponentMenuItems(ToolStripDropDown menu)
        {
            base.AppendAdditionalComponentMenuItems(menu);
            // The scrollers appear only if a subclass makes them visible.
            if (_maxControlPointCountVisible)
            {
                ToolTip toolTip = new ToolTip(){
                    AutoPopDelay = 32767
                };
                Menu_AppendSeparator(menu);

                // The tolerance range is 0.001 to 100 mm, with three decimal places.
                GH_DigitScroller digitScrollerTol = new GH_DigitScroller()
                {
                    Bounds = new Rectangle(0, 0, 300, 35),
                    Prefix = ParamInfos.ToleranceMm.Name,
                    DigitAlign = GH_DigitAlign.Whole,
                    Digits = 6,
                    DecimalPlaces = 3,
                    MinimumValue = 0.001m,
                    MaximumValue = 100,
                    Value = ToleranceMm,
                };
                digitScrollerTol.ValueChanged += DigitScrollerTol_ValueChanged;
                digitScrollerTol.LostFocus += DigitScrollerTol_LostFocus;
                Menu_AppendCustomItem(menu, digitScrollerTol);
                menu.Items[menu.Items.Count - 1].ToolTipText = ParamInfos.ToleranceMm.Description;
                toolTip.SetToolTip(digitScrollerTol, ParamInfos.ToleranceMm.Description);

                // The control point range is 3 to 999, in whole counts.
                GH_DigitScroller digitScrollerCP = new GH_DigitScroller()
                {
                    Bounds = new Rectangle(0, 0, 300, 35),
                    Prefix = ParamInfos.MaxControlPoints.Name,
                    DigitAlign = GH_DigitAlign.Whole,
                    Digits = 3,
                    DecimalPlaces = 0,
                    MinimumValue = 3m,
                    MaximumValue = 999,
                    Value = MaxControlPointCount,
                };
                digitScrollerCP.ValueChanged += DigitScrollerCP_ValueChanged;
                digitScrollerCP.LostFocus += DigitScrollerCP_LostFocus;
                Menu_AppendCustomItem(menu, digitScrollerCP);
                toolTip.SetToolTip(digitScrollerCP, ParamInfos.MaxControlPoints.Description);
            }
        }
        /// <summary>
        /// Each scroll step updates the setting and expires the solution at once, while the undo
        /// record is taken only when the scroller loses focus.
        /// </summary>
        private void DigitScrollerCP_ValueChanged(object sender, GH_DigitScrollerEventArgs e)
        {
            int newValue = (int)e.Value;
            MaxControlPointCount = newValue;
            ExpireSolution(true);
        }
        private void DigitScrollerCP_LostFocus(object sender, EventArgs e)
        {
            RecordUndoEvent(ParamInfos.MaxControlPoints.Name + " Changed");
        }

        private void DigitScrollerTol_ValueChanged(object sender, GH_DigitScrollerEventArgs e)
        {
            decimal newTol = e.Value;
            // Setting the property refreshes the message before the solution is expired.
            ToleranceMm = newTol;
            ExpireSolution(true);
        }

        private void DigitScrollerTol_LostFocus(object sender, EventArgs e)
        {
            RecordUndoEvent(ParamInfos.ToleranceMm.Name + " Changed");
        }
        #endregion
        #region Serialisation
        public override bool Write(GH_IWriter writer)
        {
            // The values are saved under fixed keys. Read restores them only when the keys are
            // present, so documents without them keep the constructor defaults.
            writer.SetInt32("MaxControlPointCount", MaxControlPointCount);
            writer.SetDecimal("ToleranceMm", ToleranceMm);
            return base.Write(writer);
        }
        public override bool Read(GH_IReader reader)
        {
            int maxControlPointCount = 99;
            if (reader.TryGetInt32("MaxControlPointCount", ref maxControlPointCount))
                MaxControlPointCount = maxControlPointCount;

            decimal tol = 0.6m;
            if (reader.TryGetDecimal("ToleranceMm", ref tol))
                ToleranceMm = tol;

            return base.Read(reader);
        }
        #endregion
        /// <summary>
        /// Check if the plugin is connected to an instance of Tekla
        /// </summary>
        public bool IsConnectedToTekla(bool showErrorMessage = true)
        {
            string error = "";
            // The helper fills error with the reason when there is no connection. That reason
            // becomes an Error message only when showErrorMessage is true.
            if (GrasshopperTeklaLinkInfo.IsConnectedToTekla(ref error))
                return true;
            else if (showErrorMessage)
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, error);
            return false;
        }

        /// <summary>
        /// The GUID is computed from the runtime type, so each concrete subclass gets its own GUID.
        /// </summary>
        public override Guid ComponentGuid => VersionSpecificConstants.GetGuid(GetType());
    }
}
