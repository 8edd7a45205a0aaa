/*
 * Edits a set of lights drawn over a picture: the picture is the background of a 400x300 canvas
 * and each light is a LightingControl placed on it. The image size stored by setImageBuffer is
 * used to turn the content string's relative positions into canvas positions. A mouse press either
 * asks the bridge to add a light or selects one and chooses drag or rotate mode. Later moves
 * report positions, and the Delete key reports removal, all through the bridge. In this class the
 * controls change only when setUIContent brings new content, which updateUI merges by ID.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Cyrofen.Painter.Framework.Win.Assembly.Utility;

namespace Cyrofen.Painter.Framework.Win.Assembly {
    public partial class ApplyLighting : UserControl {

        protected IApplyLightingBridge m_objectBridge;

        private enum ActivityType {
            DEFAULT,
            DRAG,
            ROTATE
        }

        private bool m_isMouseDown;

        private LightingControl m_selectedControl;

        /// <summary>
        /// Degrees per radian, used by calculateRotateAngle.
        /// </summary>
        private static readonly double RAD;
        private readonly double MAX_HEIGTH = 300; 
        private readonly double MAX_WIDTH = 400;
    
        /// <summary>
        /// Size of the last image, or 400x300 when there is none; convertContent reads it.
        /// </summary>
        public double m_heigth = 300;
        public double m_width = 400;
        protected WriteableBitmap mWritableSource;

        public double m_startMouseX;
        public double m_startMouseY;
        public double m_startControlX;
        public double m_startControlY;


        private ActivityType m_activityToPerform;

        static ApplyLighting() {
            RAD = 57.2957795;
        }

        /// <summary>
        /// Parses numbers with '.' as the decimal separator whatever the current culture, so
        /// content strings parse the same on every system.
        /// </summary>
        System.Globalization.NumberFormatInfo doubleFormatter = new System.Globalization.NumberFormatInfo();
        
        public ApplyLighting(IFrameworkObjectBridge inBridge) {
            doubleFormatter.NumberDecimalSeparator = ".";
            m_activityToPerform = ActivityType.DEFAULT;
            m_isMouseDown = false;
            m_objectBridge = inBridge as IApplyLightingBridge;
            
            this.InitializeComponent();

            this.Loaded += new RoutedEventHandler(ApplyLighting_Loaded);
          
        }

        public void setUIContent(string content) {
            Keyboard.Focus(dragCanvas);

            updateUI(content);
        }

        public void selectControl(int id) {
            LightingControl l = dragCanvas.findByID(id);
            // An ID of -1, or one with no matching control, leaves the selection unchanged.
            if (id != -1 && l != null) {
                dragCanvas.deselectAll();
                m_selectedControl = l;
                m_selectedControl.m_path.Stroke = new SolidColorBrush(LightingControl.SELECTION_HIGHLIGHT);
                m_objectBridge.onControlSelected(id);
            }
        }

        public void moveAndSize(long inX, long inY, long inWidth, long inHeight) {
            Canvas.SetLeft(this, inX);
            Canvas.SetTop(this, inY);
            // A negative width or height moves the control without resizing it.
            if (inWidth >= 0 && inHeight >= 0) {
                Width = inWidth;
                Height = inHeight;
                InvalidateVisual();
            }
        }
        
       public void setImageBuffer(System.IntPtr ptr, int x, int y, int width, int height) {
            m_heigth = height;
            m_width = width;
            if (ptr == System.IntPtr.Zero || width == 0 || height == 0) {
            // With no image, a blank 400x300 bitmap fills the whole area, and its size is stored.
            m_heigth = MAX_HEIGTH;
            m_width = MAX_WIDTH;
            mWritableSource = new WriteableBitmap((int)MAX_WIDTH, (int)MAX_HEIGTH, 96, 96, PixelFormats.Bgra32, null);
        }
        else{  if (mWritableSource == null || width != mWritableSource.Width || height != mWritableSource.Height) {
            // Reallocated only on a size change; the frame data is copied in below with a
            // 4-byte-per-pixel stride.
            mWritableSource = new WriteableBitmap(width, height, 96, 96, PixelFormats.Bgra32, null);
            }

            var rect = new System.Windows.Int32Rect(0, 0, width, height);
            int buffer_size = width * height * 4;
            mWritableSource.WritePixels(rect, ptr, buffer_size, width * 4);

        }
            ImageBrush imgBrush = new ImageBrush();
            imgBrush.ImageSource = mWritableSource;
            // With Stretch.None the image keeps its pixel size and the brush centres it in the
            // canvas, which matches the margin that convertContent adds.
            imgBrush.Stretch = Stretch.None;
            dragCanvas.Background = imgBrush;
        }

        


        /// <summary>
        /// Clearing the selection along with the controls stops Delete and mouse moves from naming
        /// a control that is gone.
        /// </summary>
        public void clearUI() {
            dragCanvas.Children.Clear();
            m_selectedControl = null;
        }



        
        protected override void OnMouseMove(MouseEventArgs e) {
            base.OnMouseMove(e);
            
            
            System.Windows.Point position = e.GetPosition(this);
            // Positions are sent only while a press that started on a control is held; the control
            // itself is not moved here.
            if (m_isMouseDown && m_selectedControl != null) {
                switch (m_activityToPerform) {
                    case ActivityType.DEFAULT:
                        break;
                    case ActivityType.DRAG:
                        m_objectBridge.onControlMove(position.X, position.Y, m_selectedControl.m_ID);
                        break;
                    case ActivityType.ROTATE:
                        System.Windows.Point toRotateCenter = this.toRotateCenter(position);
                        m_objectBridge.onControlRotate(position.X, position.Y, m_selectedControl.m_ID);
                        break;
                }
            }
        }

        protected override void OnMouseLeave(MouseEventArgs e) {
            base.OnMouseLeave(e);
            m_isMouseDown = false;
        }

        protected override void OnMouseEnter(MouseEventArgs e) {
            base.OnMouseEnter(e); 
            // Coming back with the left button still held resumes the drag or rotation that
            // leaving interrupted, since leaving does not reset the activity.
            m_isMouseDown = e.LeftButton == MouseButtonState.Pressed;
        }

        protected override void OnPreviewMouseDown(MouseButtonEventArgs e) {
            base.OnPreviewMouseDown(e);
            System.Windows.Point position = e.GetPosition(this);
            m_isMouseDown = true;

            // A press away from every control asks the bridge for a new light at that point;
            // otherwise the first control whose hit area contains it is selected.
            if (!isControlIntersectWithOthers(position)) {
                m_objectBridge.onControlAdd(position.X, position.Y);

            }
            else {
                // Uses the same hit test over the same children as the check above, so a control
                // is found here.
                m_selectedControl = dragCanvas.findByPoint(position);

                dragCanvas.deselectAll();
                m_objectBridge.onControlSelected(m_selectedControl.m_ID);
                m_selectedControl.m_path.Stroke = new SolidColorBrush(LightingControl.SELECTION_HIGHLIGHT);


                // The point is taken relative to the control, so the move and rotate areas are
                // tested in the control's own coordinates.
                System.Windows.Point p = e.GetPosition(m_selectedControl);
                if (m_selectedControl.isPointInMoveRect(p)) {
                    m_activityToPerform = ActivityType.DRAG;

                    m_startMouseX = position.X;
                    m_startMouseY = position.Y;
                    m_startControlX = Canvas.GetLeft(m_selectedControl);
                    m_startControlY = Canvas.GetTop(m_selectedControl);
                    // Converts the control's top-left back to the canvas point of its rotation
                    // pivot, the position the content string describes.
                    LightingControl.fromCenter(ref m_startControlX, ref m_startControlY);

                }
                else if (m_selectedControl.isPointInRotateRect(p)) {
                    m_activityToPerform = ActivityType.ROTATE;
                }
                else {
                    m_activityToPerform = ActivityType.DEFAULT;
                }
            }
        }

        protected override void OnPreviewMouseUp(MouseButtonEventArgs e) {
            base.OnPreviewMouseUp(e);
            // Releasing the button anywhere ends the current drag or rotation.
            m_isMouseDown = false;
            m_activityToPerform = ActivityType.DEFAULT;
        }

       
        #region Private methods

        
        private void ApplyLighting_Loaded(object sender, RoutedEventArgs e) {
           // The handler is attached to the parent so Delete is seen before any child handles it.
           // A reload attaches it once more, so the earlier one is taken off first.
           Keyboard.RemovePreviewKeyDownHandler(this.Parent, KeyDownHandler);
           Keyboard.AddPreviewKeyDownHandler(this.Parent, KeyDownHandler);


            Keyboard.Focus(this.dragCanvas); // set a focus to capture keyboard events
        }

        void KeyDownHandler(object sender, KeyEventArgs e) {
            // Handled stays false, so Delete and every other key still reach the parent's other
            // handlers.
            e.Handled = false;
            if ((e.Key == Key.Delete) && m_selectedControl != null) {
                m_objectBridge.onControlDelete(m_selectedControl.m_ID);
            }
         
        }

        private void updateUI(string content) {

            List<Firefly> fireflys = convertContent(content);

            if(fireflys == null) return;

            // remove
            for (int i = 0; i < dragCanvas.Children.Count; i++) {
                // A control whose ID is missing from the new content is removed. The index becomes
                // 0 after the loop increment, so the scan restarts because removal shifts the
                // indexes.
                Firefly firefly = fireflys.Find(ByUID(dragCanvas.getAt(i).m_ID));
                if (firefly == null) {
                    dragCanvas.Children.RemoveAt(i);
                    i = -1;
                }

            }

            // update
            for (int i = 0; i < fireflys.Count; i++) {
                // Controls present in both the canvas and the new content get the new angle,
                // colour and position.
                LightingControl lighting = dragCanvas.findByID(fireflys[i].m_id);
                if(lighting != null){
                lighting.update(fireflys[i]);
                }
            }

            // add
            for (int i = 0; i < fireflys.Count; i++) {
                // A light with no control yet gets a new one, and the index is reset so the list
                // is scanned again after each addition.
                if (dragCanvas.findByID(fireflys[i].m_id) == null) {
                    dragCanvas.Children.Add(new LightingControl(fireflys[i]));
                    i = 0;
                }
            }
        }

        private bool isControlIntersectWithOthers(System.Windows.Point p) {
            foreach (LightingControl controll in dragCanvas.Children) {
                // Hit areas reach 16 pixels around each control, so a press close to a light
                // selects it rather than adding a new one.
                if (controll.isPointInControllRect(p)) {
                    return true;
                }
            }
            return false;
        }

        private static Predicate<Firefly> ByUID(int id) {
            return delegate(Firefly firefly) {
                return firefly.m_id == id;
            };
        }

        private List<Firefly> convertContent(string content) {
            List<Firefly> list = new List<Firefly>();

            // Entries are separated by '|' and fields by ';'. Fields 0 and 1 are positions
            // relative to the image, fields 3 and 4 a direction vector, field 8 the colour and
            // field 9 the ID; other fields are not read.
            string[] entries = content.Split('|');
            for (int i = 0; i < entries.Length; i++) {
                if (entries[i].Length != 0) {
                    string[] arr = entries[i].Split(';');

                    // An entry with too few fields or a number that will not parse is dropped by
                    // the catch, and the remaining entries still load.
                    try {

                        // Example: a 200x100 image is centred with a 100-pixel left margin, so an
                        // x of 0.5 maps to 100 + 0.5*200 = 200.
                        double x = ((MAX_WIDTH - m_width) / 2 + Convert.ToDouble(arr[0], doubleFormatter) * m_width);
                        double y = ((MAX_HEIGTH - m_heigth) / 2 + Convert.ToDouble(arr[1], doubleFormatter) * m_heigth);

                        double RotateX = Convert.ToDouble(arr[3], doubleFormatter);

                        double RotateY = Convert.ToDouble(arr[4], doubleFormatter);
                        double angle = calculateRotateAngle(RotateX, RotateY);
                        int color = Convert.ToInt32(arr[8]);
                        int uniqueID =  Convert.ToInt32(arr[9]);
                        list.Add(new Firefly(x, y, angle, color, uniqueID));
                    }
                    catch (Exception) {
                    }
                }
            }
            return list;
        }


        private System.Windows.Point toRotateCenter(System.Windows.Point p) {
            System.Windows.Point result = new System.Windows.Point(p.X - Canvas.GetLeft(m_selectedControl) - LightingControl.ROTATION_CENTER_X - 5 + 3.5, p.Y - Canvas.GetTop(m_selectedControl) - LightingControl.ROTATION_CENTER_Y - 11 + 9.5);
            return result;
        }

        private double calculateRotateAngle(double x, double y) {
            // Adds a quarter turn, so a vector pointing up (0,-1) gives 0 degrees and one pointing
            // right (1,0) gives 90.
            return (1.5707963267948966 + Math.Atan2(y, x)) * RAD; 
        }

        #endregion
    }
}
