// Stand-in for Grasshopper's GH_DigitScroller: a control for picking a number digit by digit (nothing is drawn here).
using System;
using System.Windows.Forms;

namespace Grasshopper.GUI.Base
{
    public enum GH_DigitAlign
    {
        Whole
    }

    public class GH_DigitScrollerEventArgs : EventArgs
    {
        public GH_DigitScrollerEventArgs(decimal value)
        {
            Value = value;
        }

        public decimal Value { get; }
    }

    public class GH_DigitScroller : UserControl
    {
        private decimal m_value;

        public int Digits { get; set; }
        public int DecimalPlaces { get; set; }
        public GH_DigitAlign DigitAlign { get; set; }
        public decimal MinimumValue { get; set; }
        public decimal MaximumValue { get; set; }
        public string Prefix { get; set; }

        /// <summary>A changed value raises ValueChanged.</summary>
        public decimal Value
        {
            get => m_value;
            set
            {
                if (m_value == value)
                    return;
                m_value = value;
                ValueChanged?.Invoke(this, new GH_DigitScrollerEventArgs(value));
            }
        }

        public event EventHandler<GH_DigitScrollerEventArgs> ValueChanged;
    }
}
