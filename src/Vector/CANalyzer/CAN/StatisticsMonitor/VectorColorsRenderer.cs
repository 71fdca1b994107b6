/*
 * Grid renderer that draws alternating rows and grid lines in the shared grid colors.
 */
using System.Drawing;
using Divelements.SandGrid.Rendering;
using Vector.CANalyzer.ExtendedSandGrid;
using Vector.Common;

namespace Vector.CANalyzer.CAN.StatisticsMonitor
{
	internal class VectorColorsRenderer : GridExtendedRenderer, ISandGridRenderer
	{
        // --------------------------------------------------------------------
        // Construction and finalization
        // --------------------------------------------------------------------
        public VectorColorsRenderer()
		{
			// Alternate background color is light grey and on top of background
			AlternateRowBackgroundColor = GridColors.EvenRows;
			// 255 is the top of the opacity range, so the alternate row color is drawn fully
			// opaque.
			AlternateRowOpacity = 255;
		}

		// --------------------------------------------------------------------
		// Drawing
		// --------------------------------------------------------------------
		public override Pen CreateGridLinePen()
		{
			// A new pen is created on each call, in the shared grid line color.
			return new Pen(GridColors.GridLines);
		}
    }
}
