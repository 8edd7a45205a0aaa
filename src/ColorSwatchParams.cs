using System.Windows.Media;

namespace Cyrofen.Painter.Framework.Win.Assembly
{
	/// <summary>
	/// One colour of a ColorSwatchStrip: the colour shown, its index in the core's list (reported
	/// back on a click) and its tooltip.
	/// </summary>
	public class ColorSwatchParams
	{
		public Color color;
		public int index;
		public string tooltip;

		public ColorSwatchParams(Color inColor, int inIndex, string inTooltip)
		{
			color = inColor;
			index = inIndex;
			tooltip = inTooltip;
		}
	}
}
