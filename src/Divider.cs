/*
 * Draws a divider on a canvas in one of three styles, a single line, a three-line bracket or four
 * grip dots, in horizontal or vertical orientation, using the bridge's colours, stroke width and
 * style. The Loaded handler builds the brushes and shapes, and alignShapes places the shapes from
 * the current size. moveAndSize repositions and resizes the divider and then realigns the shapes.
 * show and hide toggle visibility and add the built shapes to, or remove them from, the canvas.
 */
using System.Windows.Controls;
using System.Windows.Shapes;
using System.Windows;
using System.Windows.Media;
using System;

using Cyrofen.Painter.Framework.Win.Assembly.Utility;

namespace Cyrofen.Painter.Framework.Win.Assembly
{
	public class Divider : Canvas {

		protected IDividerBridge mThis = null;
		
		protected SolidColorBrush mLineBrush;
		protected SolidColorBrush mGripBrush;
		/// <summary>
		/// Holds up to four shapes: the line style fills slot 0, the connector fills slots 0 to 2
		/// and the gripper fills all four, while unused slots stay null.
		/// </summary>
		protected Shape[] mShapes = new Shape[4];
		
		public Divider(IFrameworkObjectBridge inBridge)
		{
			mThis = inBridge as IDividerBridge;
			Loaded += new RoutedEventHandler(Divider_Loaded);
			
			FrameworkDataBindingHelper.InitializeBindings( this, mThis );
		}
		
		public void show()
		{
			Visibility = Visibility.Visible;

			for(ushort i = 0; i < 4; ++i)
			{
				// Only shapes that are not already children are added, so calling show twice adds
				// nothing twice.
				if(mShapes[i] != null && !(Children.Contains(mShapes[i])))
					Children.Add(mShapes[i]);
			}
		}
		
		public void hide()
		{
			Visibility = Visibility.Hidden;

			for(ushort i = 0; i < 4; ++i)
			{
				if(mShapes[i] != null && Children.Contains(mShapes[i]))
					Children.Remove(mShapes[i]);
			}
		}
		
		void Divider_Loaded(object sender, RoutedEventArgs e)
		{
			// A reload builds the shapes anew, so those of an earlier load are taken off first.
			for(ushort i = 0; i < 4; ++i)
			{
				if(mShapes[i] != null)
					Children.Remove(mShapes[i]);
				mShapes[i] = null;
			}

			// A zero stroke width hides the divider, although its shapes are still built.
			Visibility = mThis.StrokeWidth > 0 ? Visibility.Visible : Visibility.Hidden;
			
			// The brushes are made before the shapes because createLine and createEllipse read
			// them.
			mLineBrush = new SolidColorBrush( mThis.LineColor );
			mGripBrush = new SolidColorBrush( mThis.GripColor );
			
			switch(mThis.StyleType)
			{
			case DividerStyleType.eLine:
				mShapes[0] = createLine();
				break;
			case DividerStyleType.eConnector:
				for(ushort i = 0; i < 3; ++i)
					mShapes[i] = createLine();
				break;
			case DividerStyleType.eGripper:
				for(ushort i = 0; i < 4; ++i)
					mShapes[i] = createEllipse();
				break;
			default: break;
			}
			// A size that was never set is NaN; setting it to zero keeps the placement arithmetic
			// in alignShapes producing numbers.
			if(double.IsNaN(Height))
				Height = 0;
			if(double.IsNaN(Width))
				Width = 0;
			
			//make sure shapes are positioned
			alignShapes();
		}
		
		/// <summary>
		/// Before the first load every slot is null, so each cast yields null and nothing is moved.
		/// </summary>
		protected void alignShapes()
		{
			double lOffset = mThis.StrokeWidth/2;
			
			switch(mThis.StyleType)
			{
			case DividerStyleType.eLine:
			{
				Line lLine = mShapes[0] as Line;
				if(lLine != null)
				{
					switch(mThis.OrientationType)
					{
					case DividerOrientationType.eHorizontal:
						lLine.X1 = lOffset;
						lLine.Y1 = Height/2; 
						// Both ends are inset by half the stroke, so with width 100 and stroke 4
						// the line runs from 2 to 98.
						lLine.X2 = Width - lOffset;
						lLine.Y2 = Height/2;
						break;
					case DividerOrientationType.eVertical:
						lLine.X1 = Width/2; 
						lLine.Y1 = lOffset;
						lLine.X2 = Width/2;
						lLine.Y2 = Height - lOffset;
						break;
					}
				}
			}
				break;
				
			// The connector draws a bracket: a top line at a quarter of the height, a vertical
			// line at the right edge and a bottom line at three quarters, so height 40 puts the
			// arms at 10 and 30. Orientation is not consulted for this style.
			case DividerStyleType.eConnector:
			{
				Line lLine = mShapes[0] as Line;
				if(lLine != null)
				{
					lLine.X1 = 0;
					lLine.Y1 = Height/4; 
					lLine.X2 = Width - 1;
					lLine.Y2 = Height/4;
				}

				lLine = mShapes[1] as Line;
				if(lLine != null)
				{
					lLine.X1 = Width - 1;
					lLine.Y1 = Height/4; 
					lLine.X2 = Width - 1;
					lLine.Y2 = Height - Height/4;
				}

				lLine = mShapes[2] as Line;
				if(lLine != null)
				{
					lLine.X1 = 0; 
					lLine.Y1 = Height - Height/4;
					lLine.X2 = Width - 1;
					lLine.Y2 = Height - Height/4;
				}
			}
				break;
				
			case DividerStyleType.eGripper:
			{
				double lLeftBase;
				double lTopBase;
				Ellipse lEllipse;
				switch(mThis.OrientationType)
				{
				case DividerOrientationType.eHorizontal:
					lLeftBase = Width/2;
					// Each dot is StrokeWidth across and the dots sit two strokes apart, at
					// offsets of -3.5, -1.5, +0.5 and +2.5 strokes from the centre; with width 100
					// and stroke 4 their left edges fall at 36, 44, 52 and 60, spanning 36 to 64
					// around the centre at 50.
					lTopBase = (Height - mThis.StrokeWidth)/2;
					
					lEllipse = mShapes[0] as Ellipse;
					if(lEllipse != null)
					{
						Canvas.SetLeft(lEllipse, lLeftBase - mThis.StrokeWidth*3.5);
						Canvas.SetTop(lEllipse, lTopBase);
					}
					
					lEllipse = mShapes[1] as Ellipse;
					if(lEllipse != null)
					{
						Canvas.SetLeft(lEllipse, lLeftBase - mThis.StrokeWidth*1.5);
						Canvas.SetTop(lEllipse, lTopBase);
					}
					
					lEllipse = mShapes[2] as Ellipse;
					if(lEllipse != null)
					{
						Canvas.SetLeft(lEllipse, lLeftBase + mThis.StrokeWidth*0.5);
						Canvas.SetTop(lEllipse, lTopBase);
					}
					
					lEllipse = mShapes[3] as Ellipse;
					if(lEllipse != null)
					{
						Canvas.SetLeft(lEllipse, lLeftBase + mThis.StrokeWidth*2.5);
						Canvas.SetTop(lEllipse, lTopBase);
					}
					break;
					
				case DividerOrientationType.eVertical:
					// The vertical case mirrors the horizontal one, applying the same offsets down
					// the height and centring each dot across the width.
					lLeftBase = (Width - mThis.StrokeWidth)/2;
					lTopBase = Height/2;
					
					lEllipse = mShapes[0] as Ellipse;
					if(lEllipse != null)
					{
						Canvas.SetLeft(lEllipse, lLeftBase);
						Canvas.SetTop(lEllipse, lTopBase - mThis.StrokeWidth*3.5);
					}
					
					lEllipse = mShapes[1] as Ellipse;
					if(lEllipse != null)
					{
						Canvas.SetLeft(lEllipse, lLeftBase);
						Canvas.SetTop(lEllipse, lTopBase - mThis.StrokeWidth*1.5);
					}
					
					lEllipse = mShapes[2] as Ellipse;
					if(lEllipse != null)
					{
						Canvas.SetLeft(lEllipse, lLeftBase);
						Canvas.SetTop(lEllipse, lTopBase + mThis.StrokeWidth*0.5);
					}
					
					lEllipse = mShapes[3] as Ellipse;
					if(lEllipse != null)
					{
						Canvas.SetLeft(lEllipse, lLeftBase);
						Canvas.SetTop(lEllipse, lTopBase + mThis.StrokeWidth*2.5);
					}
					break;
				}
			}
				break;
			}
		}
		
		protected Shape createLine()
		{
			Line lLine = new Line();
			lLine.StrokeStartLineCap = PenLineCap.Round;
			lLine.StrokeEndLineCap = PenLineCap.Round;
			lLine.StrokeThickness = mThis.StrokeWidth;
			lLine.Stroke = mLineBrush;
			
			// Each call puts another shape on the canvas, which is why the Loaded handler removes
			// the shapes of an earlier load before building new ones.
			Children.Add( lLine );
			
			return lLine;
		}
		
		protected Shape createEllipse()
		{
			Ellipse lEllipse = new Ellipse();
			lEllipse.Fill = mGripBrush;
			lEllipse.Width = mThis.StrokeWidth;
			lEllipse.Height = mThis.StrokeWidth;
			lEllipse.StrokeThickness = 0;
			
			Children.Add( lEllipse );
			
			return lEllipse;
		}
		
		public void moveAndSize(long inX, long inY, long inWidth, long inHeight)
		{
			Canvas.SetLeft(this, inX);
			Canvas.SetTop(this, inY);
			
			// Negative sizes are clamped to zero, and realigning afterwards keeps the shapes
			// fitted to the new size.
			if(inWidth >= 0)
				Width = inWidth;
			else
				Width = 0;
			if(inHeight >= 0)
				Height = inHeight;
			else
				Height = 0;
			
			alignShapes();
		}
	}
}
