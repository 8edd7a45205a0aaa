/*
 * Shows a 360-column color strip with draggable stop markers (sliders) and markers between them
 * (indicators), and forwards key presses, clicks and drags to the bridge given to the constructor.
 * The constructor builds one 1-pixel line per column and wires the input handlers, which report to
 * the bridge rather than changing the display. Render takes a pipe-separated state string,
 * recolors the columns, resizes the slider and indicator pools to match, and repositions them.
 * Slider indices sent to the bridge are ranks in position order, computed from the layout the last
 * Render produced.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;

namespace Cyrofen.Painter.Framework.Win.Assembly
{
	public partial class EditGradient : UserControl
	{
		const char PIPE = '|';
		const int LEFT = 15;
		const int TOP = 17;
		readonly char[] semicolon = new char[] { ';' };

		readonly List<Line> gradient = new List<Line>();
		readonly List<EditGradientSlider> sliders = new List<EditGradientSlider>();
		readonly List<EditGradientIndicator> indicators = new List<EditGradientIndicator>();

		/// <summary>
		/// Rank, in position order, of the slider being dragged; updated as the drag passes other
		/// sliders.
		/// </summary>
		int movingSliderIndex;
		bool isMouseCaptured;
		/// <summary>
		/// Target column of the dragged slider, accumulated from mouse deltas.
		/// </summary>
		int sliderX;
		/// <summary>
		/// Last mouse X seen, used to compute the next delta.
		/// </summary>
		int mouseX;

		/// <summary>
		/// Converts a slider's canvas left back to its column: Render places column p at p + LEFT -
		/// 5, so column 100 sits at 110 and reads back as 100. A slider not yet positioned has a
		/// NaN left, which Convert.ToInt32 rejects, so it reads as 0.
		/// </summary>
		int GetSliderPosition(UIElement slider)
		{
			try
			{
				return Convert.ToInt32(Canvas.GetLeft(slider) - LEFT + 5);
			}
			catch (Exception)
			{
				return 0; // Exception
			}
		}
		/// <summary>
		/// X relative to GradientCanvas, which is itself offset by LEFT, so it uses the same column
		/// scale as slider positions.
		/// </summary>
		int GetMousePosition()
		{
			try
			{
				return Convert.ToInt32(Mouse.GetPosition(GradientCanvas).X);
			}
			catch (Exception)
			{
				return 0; // Exception
			}
		}
		/// <summary>
		/// Rank of the slider among all sliders sorted by position; this is the index the bridge
		/// receives.
		/// </summary>
		int GetSliderIndex(EditGradientSlider slider)
		{
			return sliders.OrderBy(GetSliderPosition).ToList().IndexOf(slider);
		}
		/// <summary>
		/// Hides UIElement.Focus; making the control focusable first lets it take keyboard focus so
		/// KeyDown reaches it.
		/// </summary>
		void Focus()
		{
			Focusable = true;
			Keyboard.Focus(this);
		}

		public EditGradient(IFrameworkObjectBridge inBridge)
		{
			m_objectBridge = inBridge as IEditGradientBridge;
			InitializeComponent();
			// One vertical line per column; Render recolors these brushes in place rather than
			// replacing them.
			for (int i = 0; i < 360; i++)
			{
				Line line = new Line()
				{
					X1 = i,
					X2 = i,
					Y1 = 0,
					Y2 = 30,
					StrokeThickness = 1,
					Stroke = new SolidColorBrush(Colors.Transparent)
				};
				gradient.Add(line);
				GradientCanvas.Children.Add(line);
			}
			GradientCanvas.SetValue(Canvas.LeftProperty, (double)LEFT);
			GradientCanvas.SetValue(Canvas.TopProperty, (double)TOP);
			Loaded += (s, e) => Focus();
			// Every key is marked handled, including keys the switch ignores.
			KeyDown += (s, e) =>
			{
				e.Handled = true;
				switch (e.Key)
				{
					case Key.Delete:
						OnDeleteButtonDown();
						break;
					case Key.Left:
						OnLeftArrowButtonDown();
						break;
					case Key.Right:
						OnRightArrowButtonDown();
						break;
					case Key.Home:
						OnHomeButtonDown();
						break;
					case Key.End:
						OnEndButtonDown();
						break;
					case Key.Tab:
						OnTabButtonDown();
						break;
				}
			};
			// Acts only while a slider drag holds mouse capture, so moves are seen even outside
			// the control.
			MouseMove += (s, e) =>
			{
				if (!isMouseCaptured)
					return;
				// The drag follows mouse deltas rather than absolute X, keeping the grab offset;
				// the result is clamped to 1..358, leaving columns 0 and 359 to the end sliders.
				int position = GetMousePosition();
				sliderX += position - mouseX;
				mouseX = position;
				// clamp sliderX
				if (sliderX < 1)
					sliderX = 1;
				else if (sliderX > 358)
					sliderX = 358;
				// clamp mouseX
				if (mouseX < 1)
					mouseX = 1;
				else if (mouseX > 358)
					mouseX = 358;
				// Looks the slider up by rank, since its visual position only changes when Render
				// runs after the bridge handles the move.
				EditGradientSlider movingSlider = sliders.OrderBy(GetSliderPosition).Skip(movingSliderIndex).FirstOrDefault();
				if (movingSlider == null)
					return;
				// No movement or position already taken, skip the rest of routine
				if (GetSliderPosition(movingSlider) == sliderX || sliders.Any(x => GetSliderPosition(x) == sliderX))
					return;
				// Case: dragging right
				int direction = 0;
				// Counts sliders strictly between the old and new columns; the rank shifts by that
				// many. Example: sliders at 0, 50, 100, 359, dragging rank 1 from 50 to 120 passes
				// 100, so the rank becomes 2.
				if (GetSliderPosition(movingSlider) < sliderX)
					direction = sliders.Count(x => GetSliderPosition(x) > GetSliderPosition(movingSlider) && GetSliderPosition(x) < sliderX);
				else // Case: dragging left
					direction = -sliders.Count(x => GetSliderPosition(x) < GetSliderPosition(movingSlider) && GetSliderPosition(x) > sliderX);
				// notify the bridge
				OnSliderMoved(movingSliderIndex, sliderX);
				// The move is reported under the old rank, then the new rank is selected and kept
				// for the next move.
				movingSliderIndex += direction;
				OnSliderSelected(movingSliderIndex);
			};
			// Releasing capture ends the drag, so later moves are ignored.
			MouseLeftButtonUp += (s, e) =>
			{
				Mouse.Capture(null);
				isMouseCaptured = false;
			};
			// A click on the strip asks the bridge for a new slider at that column; holding either
			// Alt key sets the option flag.
			GradientCanvas.MouseLeftButtonDown += (s, e) =>
			{
				Focus();
				OnSliderAdded(GetMousePosition(), Keyboard.IsKeyDown(Key.LeftAlt) || Keyboard.IsKeyDown(Key.RightAlt));
			};
		}
		/// <summary>
		/// Positions the control on its parent Canvas.
		/// </summary>
		public void moveAndSize(long inX, long inY, long inWidth, long inHeight)
		{
			Canvas.SetLeft(this, inX);
			Canvas.SetTop(this, inY);
		}
		/// <summary>
		/// Expects five pipe-separated fields: column colors, slider positions, slider colors,
		/// selected slider, selected indicator. Lists are semicolon-separated ints; any other field
		/// count is ignored, and a parse or indexing failure is shown in a message box.
		/// </summary>
		public void Render(string input)
		{
			try
			{
				List<string> fields = input.Split(PIPE).ToList();
				if (fields.Count != 5)
					return; // Exception
				// Each int packs a color as 0xRRGGBB, e.g. 16744448 gives (255, 128, 0); the loop
				// below needs at least 360 entries.
				List<Color> colors = fields[0].Split(semicolon, StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).Select(x => Color.FromRgb((byte)((x & 16711680) >> 16), (byte)((x & 65280) >> 8), (byte)((x & 255)))).ToList();
				List<int> positions = fields[1].Split(semicolon, StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).ToList();
				// Needs one color per position, indexed alongside positions below.
				List<Color> sliderColors = fields[2].Split(semicolon, StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).Select(x => Color.FromRgb((byte)((x & 16711680) >> 16), (byte)((x & 65280) >> 8), (byte)((x & 255)))).ToList();
				int selectedSlider = int.Parse(fields[3].Trim(semicolon));
				int selectedIndicator = int.Parse(fields[4].Trim(semicolon));

				// Update the gradient
				for (int i = 0; i < 360; i++)
				{
					if (gradient[i].Stroke is SolidColorBrush)
						(gradient[i].Stroke as SolidColorBrush).Color = colors[i];
				}
				// The pool only has to match the position count; which objects are added or
				// dropped does not matter because every slider is repositioned by index below.
				if (positions.Count > sliders.Count) // Slider(s) is/are added
				{
					int diff = positions.Count - sliders.Count;
					for (int i = 0; i < diff; ++i)
					{
						EditGradientSlider slider = new EditGradientSlider();
						sliders.Add(slider);
						slider.MouseLeftButtonDown += (s, e) =>
						{
							Focus();
							EditGradientSlider slider2 = s as EditGradientSlider;
							if (slider2 == null)
								return;
							OnSliderSelected(GetSliderIndex(slider2));
							// Sliders at columns 0 and 359 can be selected but not dragged.
							if (GetSliderPosition(slider2) == 0 || GetSliderPosition(slider2) == 359)
								return;

							// Drag state starts from the slider's current column and mouse X;
							// capturing on this control routes further moves to its MouseMove
							// handler.
							movingSliderIndex = GetSliderIndex(slider);
							Mouse.Capture(this);
							isMouseCaptured = true;
							sliderX = GetSliderPosition(slider);
							mouseX = GetMousePosition();
						};
						MainCanvas.Children.Add(slider);
					}
				}
				if (positions.Count < sliders.Count) // Slider(s) is/are removed
				{
					int diff = sliders.Count - positions.Count;
					for (int i = 0; i < diff; ++i)
					{
						EditGradientSlider slider = sliders.Last();
						sliders.Remove(slider);
						MainCanvas.Children.Remove(slider);
					}
				}
				// One indicator sits between each pair of neighboring sliders, so the pool holds
				// one fewer than the position count.
				if (positions.Count - 1 > indicators.Count) // Indicator(s) is/are added
				{
					int diff = positions.Count - 1 - indicators.Count;
					for (int i = 0; i < diff; ++i)
					{
						EditGradientIndicator indicator = new EditGradientIndicator();
						indicator.SetValue(Canvas.TopProperty, 3.0);
						indicators.Add(indicator);
						indicator.MouseLeftButtonDown += (s, e) =>
						{
							Focus();
							// The reported index is the indicator's rank by left edge.
							OnIndicatorSelected(indicators.OrderBy(Canvas.GetLeft).ToList().IndexOf(s as EditGradientIndicator));
						};
						MainCanvas.Children.Add(indicator);
					}
				}
				if (positions.Count - 1 < indicators.Count) // Indicator(s) is/are removed
				{
					int diff = indicators.Count - positions.Count + 1;
					for (int i = 0; i < diff; ++i)
					{
						EditGradientIndicator indicator = indicators.Last();
						indicators.Remove(indicator);
						MainCanvas.Children.Remove(indicator);
					}
				}
				// Update the Sliders
				for (int i = 0; i < sliders.Count; ++i)
				{
					EditGradientSlider slider = sliders[i];
					slider.Color = sliderColors[i];
					slider.SetValue(Canvas.LeftProperty, (double)(positions[i] + LEFT - 5));
					// Interior sliders stack above the endpoint sliders (z 1 and 2), and
					// indicators (z from 100) above all sliders.
					switch (positions[i])
					{
						case 0:
							slider.SetValue(Panel.ZIndexProperty, 1);
							break;
						case 359:
							slider.SetValue(Panel.ZIndexProperty, 2);
							break;
						default:
							slider.SetValue(Panel.ZIndexProperty, i + 3);
							break;
					}
					// Selection is cleared for all here; only an in-range selected index gets it
					// back below, so any other value leaves none selected.
					slider.IsSelected = false;
				}
				// Update the Indicators
				for (int i = 0; i < indicators.Count; ++i)
				{
					EditGradientIndicator indicator = indicators[i];
					// Placed from the midpoint of its two neighboring positions: for 0 and 100 the
					// left is 50 + 15 - 11 = 54.
					indicator.SetValue(Canvas.LeftProperty, (positions[i] + positions[i + 1]) / 2d + LEFT - 11);
					indicator.SetValue(Panel.ZIndexProperty, i + 100);
					indicator.IsSelected = false;
				}
				// Make the select elements visible
				if (selectedSlider >= 0 && selectedSlider < sliders.Count)
				{
					EditGradientSlider slider = sliders[selectedSlider];
					if (slider != null)
						slider.IsSelected = true;
				}
				if (selectedIndicator >= 0 && selectedIndicator < indicators.Count)
				{
					EditGradientIndicator indicator = indicators[selectedIndicator];
					if (indicator != null)
						indicator.IsSelected = true;
				}
			}
			catch (Exception e)
			{
				MessageBox.Show(e.Message);
			}
		}

		/// <summary>
		/// Each handler below passes its arguments to the bridge unchanged.
		/// </summary>
		protected void OnDeleteButtonDown()
		{
			m_objectBridge.OnDeleteButtonDown();
		}
		protected void OnLeftArrowButtonDown()
		{
			m_objectBridge.OnLeftArrowButtonDown();
		}
		protected void OnRightArrowButtonDown()
		{
			m_objectBridge.OnRightArrowButtonDown();
		}
		protected void OnHomeButtonDown()
		{
			m_objectBridge.OnHomeButtonDown();
		}
		protected void OnEndButtonDown()
		{
			m_objectBridge.OnEndButtonDown();
		}
		protected void OnTabButtonDown()
		{
			m_objectBridge.OnTabButtonDown();
		}
		protected void OnSliderSelected(int sliderIndex)
		{
			m_objectBridge.OnSliderSelected(sliderIndex);
		}
		protected void OnSliderMoved(int sliderIndex, int sliderPosition)
		{
			m_objectBridge.OnSliderMoved(sliderIndex, sliderPosition);
		}
		protected void OnSliderAdded(int sliderPosition, bool optionKeyPressed)
		{
			m_objectBridge.OnSliderAdded(sliderPosition, optionKeyPressed);
		}
		protected void OnIndicatorSelected(int indicatorIndex)
		{
			m_objectBridge.OnIndicatorSelected(indicatorIndex);
		}

		/// <summary>
		/// Set from the constructor argument; the as-cast leaves it null if that object is not an
		/// IEditGradientBridge.
		/// </summary>
		protected IEditGradientBridge m_objectBridge;
	}
}
