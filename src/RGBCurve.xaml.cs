/*
 * Draws editable color curves on a canvas and forwards mouse picks and drags to a bridge object.
 * On load, the red, green, blue and gray curve properties and the selected color are bound two-way
 * to the bridge. Every binding update fires TargetUpdated, which redraws the named curve as a
 * chain of small diamonds and then redraws the larger handles for the selected curve. Curve data
 * is a comma-separated number string read straight from the bridge, one value per x position,
 * flipped so that larger values sit higher. Polygons are kept per curve and reused while the point
 * count stays the same.
 */
namespace Cyrofen.Painter.Framework.Win.Assembly
{
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Input;
    using System.Windows.Media;
    using System.Windows.Shapes;
    using System.Windows.Controls;
    using System.Windows.Data;

    /// <summary>
    /// A UI for RGBCurve
    /// </summary>
    /// <Date>2016-12-05</Date>
    public partial class RGBCurve : UserControl
    {
        /// <summary>
        /// Spacing in samples between handles on the selected curve; PaintTouchPoints draws one at
        /// every index that is a multiple of this value.
        /// </summary>
        private const int TOUCH_POINT_INTERVAL = 64;
        /// <summary>
        /// Handle polygons of the selected curve, shared by PaintTouchPoints and
        /// doColorSelectChanged, which clears them when no known color is selected.
        /// </summary>
        private List<Polygon> touchPoints = new List<Polygon>();
        /// <summary>
        /// Diamond polygons of each curve, keyed by the property name that TargetUpdated reports,
        /// so DrawLine can reuse them on the next update.
        /// </summary>
        private Dictionary<string, List<Polygon>> lines = new Dictionary<string, List<Polygon>>();
        /// <summary>
        /// Holds both the property names and the lowercase names, so one lookup serves DrawLine,
        /// which gets names such as RedLine, and doColorSelectChanged, which matches the
        /// ColorSelect value against these keys; any other key is treated as no curve.
        /// </summary>
        private Dictionary<string, Color> colors = new Dictionary<string, Color>();
        /// <summary>
        /// Set by OnMouseDown and cleared by OnMouseUp; OnMouseMove forwards positions only while
        /// it is set.
        /// </summary>
        private bool isMouseDown;

        /// <summary>
        /// Supplies the curve strings and receives pick and drag positions.
        /// </summary>
        protected IRGBCurveBridge _objectBridge;

        /// <summary>
        /// The default none matches no key in colors, so doColorSelectChanged treats it as no
        /// selection and removes the handles.
        /// </summary>
        public static readonly DependencyProperty ColorSelectProperty = DependencyProperty.Register(
            "ColorSelect", typeof(string), typeof(RGBCurve),
            new FrameworkPropertyMetadata("none", FrameworkPropertyMetadataOptions.AffectsArrange | FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        /// <summary>
        /// DrawLine reads each curve from the bridge rather than from these properties, so they act
        /// through the TargetUpdated event their bindings raise.
        /// </summary>
        public static readonly DependencyProperty RedLineProperty = DependencyProperty.Register(
            "RedLine", typeof(string), typeof(RGBCurve),
            new FrameworkPropertyMetadata("none", FrameworkPropertyMetadataOptions.AffectsArrange | FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public static readonly DependencyProperty GreenLineProperty = DependencyProperty.Register(
            "GreenLine", typeof(string), typeof(RGBCurve),
            new FrameworkPropertyMetadata("none", FrameworkPropertyMetadataOptions.AffectsArrange | FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public static readonly DependencyProperty BlueLineProperty = DependencyProperty.Register(
            "BlueLine", typeof(string), typeof(RGBCurve),
            new FrameworkPropertyMetadata("none", FrameworkPropertyMetadataOptions.AffectsArrange | FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public static readonly DependencyProperty GrayLineProperty = DependencyProperty.Register(
            "GrayLine", typeof(string), typeof(RGBCurve),
            new FrameworkPropertyMetadata("none", FrameworkPropertyMetadataOptions.AffectsArrange | FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        /// <summary>
        /// Gets or sets the selected color.
        /// </summary>
        public string ColorSelect
        {
            get { return (string)this.GetValue(ColorSelectProperty); }
            set { this.SetValue(ColorSelectProperty, value); }
        }
        
        /// <summary>
        /// Initializes a new instance of the <see cref="RGBCurve"/> class.
        /// </summary>
        /// <param name="inBridge">The in bridge.</param>
        public RGBCurve(IFrameworkObjectBridge inBridge)
        {
            // A bridge that does not implement IRGBCurveBridge leaves this null.
            this._objectBridge = inBridge as IRGBCurveBridge;
            this.InitializeComponent();
            // Fills the lookup tables before Loaded, whose binding updates rely on them.
            this.InitColorLines();
            this.Loaded += this.RGBCurve_Loaded;
        }

        private void InitColorLines()
        {
            this.lines.Add("RedLine", new List<Polygon>());
            this.lines.Add("BlueLine", new List<Polygon>());
            this.lines.Add("GrayLine", new List<Polygon>());
            this.lines.Add("GreenLine", new List<Polygon>());

            this.colors.Add("RedLine", Colors.Red);
            this.colors.Add("red", Colors.Red);
            this.colors.Add("BlueLine", Colors.Blue);
            this.colors.Add("blue", Colors.Blue);
            this.colors.Add("GrayLine", Colors.Gray);
            this.colors.Add("gray", Colors.Gray);
            this.colors.Add("GreenLine", Colors.Green);
            this.colors.Add("green", Colors.Green);
        }

        /// <summary>
        /// Handles the Loaded event of the RGBCurve control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void RGBCurve_Loaded(object sender, RoutedEventArgs e)
        {
            // Bindings are set on Loaded; each curve binding uses PointsToCurveLineConvert and
            // NotifyOnTargetUpdated so that every transfer raises TargetUpdated.
            BindingOperations.SetBinding(this, RGBCurve.RedLineProperty, new Binding()
            {
                Source = this._objectBridge,
                Path = new PropertyPath("RedLine"),
                Mode = BindingMode.TwoWay,
                NotifyOnTargetUpdated = true,
                Converter = new PointsToCurveLineConvert()
            });

            BindingOperations.SetBinding(this, RGBCurve.GreenLineProperty, new Binding()
            {
                Source = this._objectBridge,
                Path = new PropertyPath("GreenLine"),
                Mode = BindingMode.TwoWay,
                NotifyOnTargetUpdated = true,
                Converter = new PointsToCurveLineConvert()
            });

            BindingOperations.SetBinding(this, RGBCurve.BlueLineProperty, new Binding()
            {
                Source = this._objectBridge,
                Path = new PropertyPath("BlueLine"),
                Mode = BindingMode.TwoWay,
                NotifyOnTargetUpdated = true,
                Converter = new PointsToCurveLineConvert()
            });

            BindingOperations.SetBinding(this, RGBCurve.GrayLineProperty, new Binding()
            {
                Source = this._objectBridge,
                Path = new PropertyPath("GrayLine"),
                Mode = BindingMode.TwoWay,
                NotifyOnTargetUpdated = true,
                Converter = new PointsToCurveLineConvert()
            });

            // No converter here, so the selected color passes through as is.
            BindingOperations.SetBinding(this, RGBCurve.ColorSelectProperty, new Binding()
            {
                Source = this._objectBridge,
                Path = new PropertyPath("ColorSelect"),
                Mode = BindingMode.TwoWay,
                NotifyOnTargetUpdated = true
            });

            // Fires for any of the bindings above, so each update redraws that curve and refreshes
            // the handles. A reload hooks it once more, so the earlier hook is taken off first.
            this.TargetUpdated -= this.TargetUpdatedEvent;
            this.TargetUpdated += this.TargetUpdatedEvent;
        }

        private void TargetUpdatedEvent(object sender, DataTransferEventArgs e)
        {
            RGBCurve TheCurve = sender as RGBCurve;
            // e.Property.Name is the bound property's name; for ColorSelect it finds no entry in
            // colors, so DrawLine does nothing and only the handles are refreshed.
            this.DrawLine(e.Property.Name);
            // Handles are redrawn after any curve update, so a change to the selected curve also
            // moves its handles.
            this.doColorSelectChanged(TheCurve.ColorSelect);
        }

        public void moveAndSize(long inX, long inY, long inWidth, long inHeight)
        {
            // Positions the curve area by its top-left margin.
            this.RGBCurveLine.Margin = new System.Windows.Thickness(inX, inY, 0, 0);

            // If negative is passed it means that we don't need to resize 
            if (inWidth >= 0 && inHeight >= 0)
            {
                this.RGBCurveLine.Width = inWidth;
                this.RGBCurveLine.Height = inHeight;
            }

            // Uses the current Height and Width, so when a negative size skips the resize the
            // diagonal keeps the old size; a zero size is still applied.
            PointCollection blackLinePointColl = new PointCollection();
            // A diagonal from bottom-left to top-right across the control's size, the identity
            // reference line.
            blackLinePointColl.Add(new Point(0, this.RGBCurveLine.Height));
            blackLinePointColl.Add(new Point(this.RGBCurveLine.Width, 0));
            this.Name_BlackLine.Points = blackLinePointColl;
        }

        /// <summary>
        /// Called when [pick curve].
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="MouseButtonEventArgs"/> instance containing the event data.</param>
        private void OnPick_Curve(object sender, MouseButtonEventArgs e)
        {
            if (sender is Polygon)
            {
                Point position = e.GetPosition(this);
                // The position is relative to the whole control, not to the curve area, and is
                // truncated to whole pixels.
                this._objectBridge.PickCurveLine((int)position.X, (int)position.Y);
            }
        }

        /// <summary>
        /// Gets the color of the line points.
        /// </summary>
        /// <param name="color">The color.</param>
        /// <returns></returns>
        private List<double> GetLinePoints(Color color)
        {
            // Compares the color value rather than the key, so red and RedLine both lead here.
            if (color == Colors.Red)
            {
                return this.ConvertString2DoubleList(this._objectBridge.RedLine);
            }

            if (color == Colors.Green)
            {
                return this.ConvertString2DoubleList(this._objectBridge.GreenLine);
            }

            if (color == Colors.Gray)
            {
                return this.ConvertString2DoubleList(this._objectBridge.GrayLine);
            }

            if (color == Colors.Blue)
            {
                return this.ConvertString2DoubleList(this._objectBridge.BlueLine);
            }

            // Any other color gives an empty list.
            return new List<double>();
        }

        /// <summary>
        /// Draws the line.
        /// </summary>
        /// <param name="color">color type</param>
        private void DrawLine(string color)
        {
            // Names not in colors, such as ColorSelect, are ignored.
            if (colors.ContainsKey(color))
            {
                var linePointerList = this.GetLinePoints(colors[color]);
                var brush = new SolidColorBrush(colors[color]);

                var touchPointList = new List<PointCollection>();
                // Runs Count + 1 times; the extra pass reuses the last sample, so 256 samples give
                // 257 diamonds, the last two both at x 255. Each sample's index is its x position.
                for (int i = 0; i <= linePointerList.Count; ++i)
                {
                    int fixIndex = i;
                    if (fixIndex == linePointerList.Count)
                    {
                        fixIndex--;
                    }

                    // FixPoints turns the value into a canvas y measured from the top.
                    var fixPointerItem = this.FixPoints(new Point(fixIndex, linePointerList[fixIndex]));
                    var touchPoint = new PointCollection();
                    // A diamond with half-width 1 around the point; the chain of these forms the
                    // visible curve.
                    touchPoint.Add(new Point(fixPointerItem.X, fixPointerItem.Y - 1));
                    touchPoint.Add(new Point(fixPointerItem.X - 1, fixPointerItem.Y));
                    touchPoint.Add(new Point(fixPointerItem.X, fixPointerItem.Y + 1));
                    touchPoint.Add(new Point(fixPointerItem.X + 1, fixPointerItem.Y));
                    touchPointList.Add(touchPoint);
                }

                // Passing the curve's own list lets DrawingPoints update it in place.
                this.DrawingPoints(touchPointList, brush, this.lines[color]);
            }
        }

        private void doColorSelectChanged(string color)
        {
            // ColorSelect values outside colors remove every handle from the canvas and empty the
            // list.
            if (!colors.ContainsKey(color))
            {
                foreach (Polygon polygon in this.touchPoints)
                {
                    this.LineCanvas.Children.Remove(polygon);
                }

                this.touchPoints.Clear();
            }
            else
            {
                var brush = new SolidColorBrush(colors[color]);
                // Handles take the curve's color and are placed on its current samples from the
                // bridge.
                this.PaintTouchPoints(this.GetLinePoints(colors[color]), brush);
            }
        }

        /// <summary>
        /// Paints the touch points.
        /// </summary>
        /// <param name="points">The points.</param>
        /// <param name="brush">The brush.</param>
        private void PaintTouchPoints(List<double> points, Brush brush)
        {
            var touchPointList = new List<PointCollection>();
            // Goes up to Count inclusive, so an index equal to Count, reached only when Count is a
            // multiple of 64, places a handle on the last sample. For 256 samples handles fall at
            // 0, 64, 128, 192 and 255; for 200 samples at 0, 64, 128 and 192, and the last sample
            // gets none.
            for (int i = 0; i <= points.Count; ++i)
            {
                if (i % TOUCH_POINT_INTERVAL == 0)
                {
                    int fixIndex = i;
                    if (fixIndex == points.Count)
                    {
                        fixIndex--;
                    }

                    var fixPointerItem = this.FixPoints(new Point(fixIndex, points[fixIndex]));
                    var touchPoint = new PointCollection();
                    // Handle diamonds have half-width 4, four times that of the curve diamonds.
                    touchPoint.Add(new Point(fixPointerItem.X, fixPointerItem.Y - 4));
                    touchPoint.Add(new Point(fixPointerItem.X - 4, fixPointerItem.Y));
                    touchPoint.Add(new Point(fixPointerItem.X, fixPointerItem.Y + 4));
                    touchPoint.Add(new Point(fixPointerItem.X + 4, fixPointerItem.Y));
                    touchPointList.Add(touchPoint);
                }
            }

            this.DrawingPoints(touchPointList, brush, this.touchPoints);
        }

        private List<double> ConvertString2DoubleList(string value)
        {
            // Values are comma-separated and parsed with the current culture; a blank or malformed
            // entry makes double.Parse throw FormatException.
            var stringArray = value.Split(',');
            var listDouble = new List<double>();
            for (int i = 0; i < stringArray.Length; ++i)
            {
                listDouble.Add(double.Parse(stringArray[i]));
            }

            return listDouble;
        }

        /// <summary>
        /// Drawings the points.
        /// </summary>
        /// <param name="touchPoints">The touch points.</param>
        /// <param name="brush">The brush.</param>
        /// <param name="polygons">The polygons.</param>
        private void DrawingPoints(List<PointCollection> touchPoints, Brush brush, List<Polygon> polygons)
        {
            // When the count changes, every old polygon is taken off the canvas and new ones are
            // built, each wired to OnPick_Curve; when it matches, the existing polygons only get
            // new points and fill, so canvas children are not recreated on each update.
            if (polygons.Count != touchPoints.Count)
            {
                foreach (Polygon polygon in polygons)
                {
                    this.LineCanvas.Children.Remove(polygon);
                }

                // Clears the caller's list in place, so the field it came from stays in step with
                // the canvas.
                polygons.Clear();
                foreach (var touchPoint in touchPoints)
                {
                    var polygon = new Polygon();
                    polygon.Points = touchPoint;
                    polygon.Fill = brush;
                    polygon.MouseDown += this.OnPick_Curve;
                    this.LineCanvas.Children.Add(polygon);
                    polygons.Add(polygon);
                }
            }
            else
            {
                for (int i = 0; i < touchPoints.Count; ++i)
                {
                    var polygon = polygons[i];
                    polygon.Points = touchPoints[i];
                    polygon.Fill = brush;
                }
            }
        }

        /// <summary>
        /// Flips y so that larger values sit higher: y = Height - value, clamped to 0..Height. With
        /// a height of 256, a value of 10 gives 246 and a value of 300 gives 0. X stays the sample
        /// index with no scaling.
        /// </summary>
        private Point FixPoints(Point p)
        {
            var linePoint = new Point();
            linePoint.X = p.X;
            linePoint.Y = RGBCurveLine.Height - p.Y;
            if (linePoint.Y < 0)
            {
                linePoint.Y = 0;
            }
            else if (linePoint.Y > RGBCurveLine.Height)
            {
                linePoint.Y = RGBCurveLine.Height;
            }

            return linePoint;
        }

        private void OnMouseDown(object sender, MouseButtonEventArgs e)
        {
            this.isMouseDown = true;
            // Capture keeps move and up events coming while the pointer is outside the control.
            Mouse.Capture(this);
        }

        private void OnMouseUp(object sender, MouseButtonEventArgs e)
        {
            this.isMouseDown = false;
            Mouse.Capture(null);
            // After release the bridge is sent the fixed pair -1000, -1000 rather than a pointer
            // position.
            this._objectBridge.OnMouseDrag(-1000, -1000);
        }

        private void OnMouseMove(object sender, MouseEventArgs e)
        {
            if (this.isMouseDown)
            {
                var linePoint = e.GetPosition(this);
                // Positions are relative to the whole control and truncated to int.
                this._objectBridge.OnMouseDrag((int)linePoint.X, (int)linePoint.Y);
            }
        }
    }
}
