// Stand-in for the third-party tree-grid library's integer cell: a small working replacement
// written from its callers.
using System;
using System.Globalization;

namespace Divelements.SandGrid.Specialized
{
    /// <summary>A cell holding an int; GetValue returns it boxed as int.</summary>
    public class GridIntegerCell : GridCell
    {
        private int mnValue;

        /// <summary>Creates a cell showing value.</summary>
        public GridIntegerCell(int value) : base(value.ToString(CultureInfo.CurrentCulture))
        {
            mnValue = value;
        }

        /// <summary>The value.</summary>
        public int Value => mnValue;

        /// <summary>Sets the value (converted to int) and its text.</summary>
        public override void SetValue(object value)
        {
            mnValue = Convert.ToInt32(value, CultureInfo.CurrentCulture);
            Text = mnValue.ToString(CultureInfo.CurrentCulture);
        }

        /// <summary>The value as a boxed int.</summary>
        public override object GetValue() => mnValue;
    }
}
