/*
 * Draws one light as a filled outline of two circles joined by a bar. The shape is rotated about a
 * fixed pivot near the lower circle and placed so that the pivot sits at its Firefly's canvas
 * position. The constructor builds the shape once, and update later changes the angle, colour and
 * position in place. The hit tests give ApplyLighting a wide selection area plus small move and
 * rotate areas in the control's own coordinates.
 */
using System;
using System.Linq;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using System.Windows.Controls;
using System.Windows;

namespace Cyrofen.Painter.Framework.Win.Assembly
{
    public class LightingControl : ContentControl
    {

        /// <summary>
        /// The moving area covers the lower circle and the rotating area lies around the small
        /// upper circle, in the path's drawing coordinates.
        /// </summary>
        public Rect m_movingRect;
        public Rect m_rotatingRect;

        public double m_angle;
        public Path m_path;

        /// <summary>
        /// Pivot of the rotation, and also the offset between a light's position and the control's
        /// top-left; it lies near the centre of the lower circle.
        /// </summary>
        public static readonly double ROTATION_CENTER_X = 5.5;
        public static readonly double ROTATION_CENTER_Y = 23.5;

        public static readonly Color DEFAULT_HIGHLIGHT = Color.FromRgb(0, 0, 0);
        public static readonly Color SELECTION_HIGHLIGHT = Color.FromRgb(58, 100, 153);

        public int m_ID;

        public double m_x;
        public double m_y;

        public int m_color;

        public LightingControl(Firefly firefly)
        {
            this.m_rotatingRect = new Rect(2, -1, 5, 8);
            this.m_movingRect = new Rect(0, 18, 12, 12);

            m_ID = firefly.m_id;
            m_x = firefly.m_x;
            m_y = firefly.m_y;
            m_angle = firefly.m_angle;
            m_color = firefly.m_color;

            m_path = buildUIContent(m_color, m_angle);

            this.AddChild(m_path);

            RenderTransform = new RotateTransform(m_angle, ROTATION_CENTER_X, ROTATION_CENTER_Y);

            toCenter(ref m_x, ref m_y);
            Canvas.SetLeft(this, m_x);
            Canvas.SetTop(this, m_y);

        }

        private Path buildUIContent(int color, double angle)
        {
            Path path = new System.Windows.Shapes.Path();
            EllipseGeometry ellipse_1 = new EllipseGeometry();
            ellipse_1.RadiusX = 3;
            ellipse_1.RadiusY = 3;
            ellipse_1.Center = new System.Windows.Point(5 + 2, 2 + 2);

            EllipseGeometry ellipse_2 = new EllipseGeometry();
            ellipse_2.RadiusX = 5;
            ellipse_2.RadiusY = 5;
            ellipse_2.Center = new System.Windows.Point(5 + 2, 22 + 2);

            RectangleGeometry rectangle = new RectangleGeometry();
            rectangle.Rect = new Rect(4 + 2, 5 + 2, 2, 11);

            path.Stretch = Stretch.Fill;
            path.StrokeLineJoin = PenLineJoin.Round;
            path.Stroke = new SolidColorBrush(DEFAULT_HIGHLIGHT);
            path.StrokeThickness = 1;
            CombinedGeometry combine1 = new CombinedGeometry(GeometryCombineMode.Union, ellipse_1, ellipse_2);
            combine1 = new CombinedGeometry(GeometryCombineMode.Union, combine1, rectangle);
            path.Data = combine1;

            // The int is read as 0xRRGGBB at full opacity, so 0xFF8000 gives (255, 128, 0); the
            // top byte is ignored.
            path.Fill = new SolidColorBrush(Color.FromRgb((byte)((m_color >> 16) & 0xFF), (byte)((m_color >> 8) & 0xFF), (byte)(m_color & 0xFF)));

            return path;
        }

        public void update(Firefly proto)
        {
             // new angle
            RenderTransform = new RotateTransform(proto.m_angle, ROTATION_CENTER_X, ROTATION_CENTER_Y);
            // new color
            m_path.Fill = new SolidColorBrush(Color.FromRgb((byte)((proto.m_color >> 16) & 0xFF), (byte)((proto.m_color >> 8) & 0xFF), (byte)(proto.m_color & 0xFF)));
            // new position
            toCenter(ref proto.m_x, ref proto.m_y);
            // toCenter above shifted the Firefly's own coordinates, so the object that was passed
            // in now holds the top-left.
            Canvas.SetLeft(this, proto.m_x);
            Canvas.SetTop(this, proto.m_y);
        }


        public bool isPointInControllRect(System.Windows.Point p)
        {
            double m_left = Canvas.GetLeft(this);
            double m_top = Canvas.GetTop(this);
            Size size = RenderSize;
            Rect rr = new Rect(m_left, m_top, size.Width, size.Height);
            // Example: a 12x30 control at (194.5, 126.5) is hit anywhere from (178.5, 110.5) to
            // (222.5, 172.5), and its rotation is not taken into account.
            rr.Inflate(16, 16);

            return rr.Contains(p);
        }

        public bool isPointInMoveRect(System.Windows.Point p)
        {
            return m_movingRect.Contains(p);
        }

        public bool isPointInRotateRect(System.Windows.Point p)
        {
            return m_rotatingRect.Contains(p);
        }


        public static void toCenter(ref double x, ref double y)
        {
            // Example: a light at (200, 150) gets its top-left at (194.5, 126.5), which puts the
            // rotation pivot on (200, 150).
            x -= ROTATION_CENTER_X;
            y -= ROTATION_CENTER_Y;
        }

        public static void fromCenter(ref double x, ref double y)
        {
            // Reverses toCenter, turning a top-left back into the canvas position of the pivot.
            x += ROTATION_CENTER_X;
            y += ROTATION_CENTER_Y;
        }
    }
}
