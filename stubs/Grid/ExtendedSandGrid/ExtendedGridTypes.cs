// Stand-in for the vendor's extension of the tree-grid library (extended columns, double cell,
// renderer, edit mode): a small working replacement written from its callers.

namespace Vector.CANalyzer.ExtendedSandGrid
{
    // Usings inside the namespace so that no type of an enclosing Vector namespace captures them.
    using System.Drawing;
    using System.Globalization;
    using Divelements.SandGrid;
    using Divelements.SandGrid.Rendering;

    /// <summary>A plain column of the extended grid.</summary>
    public class GridExtendedColumn : GridColumn
    {
        /// <summary>Creates a column without header text.</summary>
        public GridExtendedColumn() : base(string.Empty)
        {
        }
    }

    /// <summary>A column meant for double values.</summary>
    public class GridExtendedDoubleColumn : GridColumn
    {
        /// <summary>Creates a column without header text.</summary>
        public GridExtendedDoubleColumn() : base(string.Empty)
        {
        }

        /// <summary>Composite format of the values; not used by this grid.</summary>
        public string DataFormatString { get; set; }
    }

    /// <summary>A cell holding a double.</summary>
    public class GridExtendedDoubleCell : GridCell
    {
        private double mdValue;

        /// <summary>Creates a cell showing value.</summary>
        public GridExtendedDoubleCell(double value) : base(value.ToString(CultureInfo.CurrentCulture))
        {
            mdValue = value;
        }

        /// <summary>The value.</summary>
        public double Value => mdValue;

        /// <summary>Sets the value (converted to double) and its text.</summary>
        public override void SetValue(object value)
        {
            mdValue = System.Convert.ToDouble(value, CultureInfo.CurrentCulture);
            Text = mdValue.ToString(CultureInfo.CurrentCulture);
        }

        /// <summary>The value as a boxed double.</summary>
        public override object GetValue() => mdValue;
    }

    /// <summary>Colours and pens of the extended grid.</summary>
    public class GridExtendedRenderer : ISandGridRenderer
    {
        /// <summary>Background of every second row when the grid shades alternate rows.</summary>
        public Color AlternateRowBackgroundColor { get; set; } = SystemColors.ControlLight;

        /// <summary>Alpha of AlternateRowBackgroundColor over the row background (255 = solid).</summary>
        public byte AlternateRowOpacity { get; set; } = 255;

        /// <summary>A new pen for the grid lines; the caller disposes it.</summary>
        public virtual Pen CreateGridLinePen() => new Pen(SystemColors.ControlLight);
    }

    /// <summary>How the mouse starts editing.</summary>
    public enum ExtendedMouseEditMode
    {
        /// <summary>Never.</summary>
        None
    }
}
