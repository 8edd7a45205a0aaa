/*
 * Draws a single row of square, rounded colour swatches sized to the control's height, as many as
 * fit both the width and the colour list, with the bridge choosing which list entries appear.
 * Setting a new list, or a change of width, rebuilds every swatch. A mouse press on a swatch
 * reports that entry's index to the bridge, along with whether either Ctrl key is held.
 */
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Input;
using Cyrofen.Painter.Framework.Win.Assembly.Utility;
using System.Collections.Generic;

namespace Cyrofen.Painter.Framework.Win.Assembly
{
	public class ColorSwatchStrip : UniformGrid
	{
		protected IColorSwatchStripBridge mBridge = null;

		public ColorSwatchStrip(IFrameworkObjectBridge inBridge)
			: base()
		{
			mBridge = inBridge as IColorSwatchStripBridge;

			Rows = 1;
		}

		public void moveAndSize(long inX, long inY, long inWidth, long inHeight)
		{
			Canvas.SetLeft(this, inX);
			Canvas.SetTop(this, inY);

			bool lShouldRecreate = false;
			// Only a new positive width triggers a rebuild; a change of height alone keeps the
			// existing swatches, even though their side length comes from Height.
			if (inWidth > 0 && inWidth != Width)
			{
				lShouldRecreate = true;
			}
			if (inWidth >= 0 && inHeight >= 0)
			{
				Width = inWidth;
				Height = inHeight;
			}
			if (lShouldRecreate)
			{
				createSwatches();
			}
		}

		public void createSwatches()
		{
			Children.Clear();

			if (Width > 0)
			{
				double lSwatchSideLength = Height;
				// Swatches are square with side Height, so width 200 and height 20 give 10
				// swatches, and that count is then capped at the list length.
				int lNumSwatches = (int)(Width / lSwatchSideLength);
				if (lNumSwatches > ColorList.Count)
				{
					lNumSwatches = ColorList.Count;
				}

				//get which swatches are to draw
				List<int> lFilteredListIndex = mBridge.filterSwatches(lNumSwatches);

				Columns = lNumSwatches;
				for (int i = 0; i < lNumSwatches; i++)
				{
					Rectangle lRectangle = new Rectangle();
					// The rectangle is two units smaller than its cell, which leaves room for the
					// one-unit margin on each side.
					lRectangle.Width = lRectangle.Height = lSwatchSideLength - 2;
					lRectangle.Fill = new SolidColorBrush(ColorList[lFilteredListIndex[i]].color);
					lRectangle.Margin = new Thickness(1);
					lRectangle.Stroke = new SolidColorBrush(System.Windows.Media.Color.FromRgb(163, 163, 163));
					lRectangle.StrokeThickness = 1;
					lRectangle.RadiusY = lRectangle.RadiusX = 3;
					// The Tag carries the entry's own index value rather than its position in the
					// list, and that value is what the click handler passes to the bridge.
					lRectangle.Tag = new SwatchIndex(ColorList[lFilteredListIndex[i]].index);
					lRectangle.ToolTip = ColorList[lFilteredListIndex[i]].tooltip;
					lRectangle.MouseDown += swatch_MouseDown;

					Children.Add(lRectangle);
				}
				Arrange(new Rect(0, 0, Width, Height));
			}
		}

		public void SetColorList(List<ColorSwatchParams> list)
		{
			ColorList = list; 
			createSwatches();
		}

		#region Events

		protected class SwatchIndex
		{
			public int index = -1;
			public SwatchIndex(int i)
			{
				index = i;
			}
		}

		private void swatch_MouseDown(object sender, MouseButtonEventArgs e)
		{
			Rectangle lRectangle = sender as Rectangle;
			if (lRectangle != null)
			{
				SwatchIndex lSwatchIndex = lRectangle.Tag as SwatchIndex;
				if (lSwatchIndex != null)
				{
					mBridge.onSwatchMouseDown(lSwatchIndex.index, Keyboard.IsKeyDown(Key.RightCtrl) || Keyboard.IsKeyDown(Key.LeftCtrl));
				}
			}
		}
		#endregion

		#region Properties, attributes
		private List<ColorSwatchParams> ColorList;
		#endregion

	}
}
