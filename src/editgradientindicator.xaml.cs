/*
 * Marker placed between two gradient sliders; clicking its Square raises its own
 * MouseLeftButtonDown event, and IsSelected shows or hides three focus visuals together.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Cyrofen.Painter.Framework.Win.Assembly
{
	public partial class EditGradientIndicator : UserControl
	{
		public EditGradientIndicator()
		{
			InitializeComponent();
			Square.MouseLeftButtonDown += (s, e) => OnMouseLeftButtonDown();
		}

		/// <summary>
		/// Reads only the main visual, which the setter keeps in step with the other two.
		/// </summary>
		public bool IsSelected
		{
			get
			{
				return FocusVisualElementMain.Visibility == Visibility.Visible;
			}
			set
			{
				Visibility visibility = value ? Visibility.Visible : Visibility.Collapsed;
				FocusVisualElementLeft.Visibility = visibility;
				FocusVisualElementMain.Visibility = visibility;
				FocusVisualElementRight.Visibility = visibility;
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
