/*
 * Gradient stop marker: a Square filled with a solid brush whose color is exposed as Color, a
 * focus visual toggled by IsSelected, and a click event raised when the Square is pressed.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Cyrofen.Painter.Framework.Win.Assembly
{
	public partial class EditGradientSlider : UserControl
	{
		readonly Brush brush = new SolidColorBrush();
		public EditGradientSlider()
		{
			InitializeComponent();
			Square.Fill = brush;
			Square.MouseLeftButtonDown += (s, e) => OnMouseLeftButtonDown();
		}

		public Color Color
		{
			get
			{
				if (Square.Fill is SolidColorBrush)
					return (Square.Fill as SolidColorBrush).Color;
				return Colors.Transparent;
			}
			// If the fill was replaced by a non-solid brush, a new solid brush is created instead
			// of recoloring.
			set
			{
				if (Square.Fill is SolidColorBrush)
					(Square.Fill as SolidColorBrush).Color = value;
				else
					Square.Fill = new SolidColorBrush(value);
			}
		}
		public bool IsSelected
		{
			get
			{
				return FocusVisualElement.Visibility == Visibility.Visible;
			}
			set
			{
				FocusVisualElement.Visibility = value ? Visibility.Visible : Visibility.Collapsed;
			}
		}

		public event EventHandler MouseLeftButtonDown;
		void OnMouseLeftButtonDown()
		{
			if (MouseLeftButtonDown != null)
				MouseLeftButtonDown(this, EventArgs.Empty);
		}
	}
}
