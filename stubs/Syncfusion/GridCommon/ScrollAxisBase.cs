// Stands in for Syncfusion.Maui.GridCommon.ScrollAxis: the line positions of a scrolled list (all lines are in view on the console).
namespace Syncfusion.Maui.GridCommon.ScrollAxis
{
    public class ScrollAxisBase
    {
        /// <summary>Number of lines (header, items, footer) the axis holds.</summary>
        public int LineCount { get; set; }

        /// <summary>First line shown at the top.</summary>
        public int ScrollLineIndex { get; set; }

        /// <summary>Last line shown; the console shows every line from the scroll line on.</summary>
        public int LastBodyVisibleLineIndex => LineCount - 1;
    }
}
