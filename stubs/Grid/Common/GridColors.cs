// Stand-in for the vendor's shared grid colour table: a small working replacement written from
// its callers.

namespace Vector.Common
{
    using System.Drawing;

    /// <summary>Colours shared by the vendor's grids.</summary>
    public static class GridColors
    {
        /// <summary>Background of even (alternate) rows.</summary>
        public static Color EvenRows => Color.FromArgb(249, 249, 249);

        /// <summary>Colour of the grid lines.</summary>
        public static Color GridLines => Color.FromArgb(222, 222, 222);
    }
}
