using Cyrofen.Painter.Framework.Win.Assembly.Utility.Interop;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;

namespace Cyrofen.Painter.Framework.Win.Assembly
{
    /// <summary>
    /// Recent Item View (The UI class for recent items)
    /// A derived class from UserControl
    /// </summary>
    public partial class RecentItemView : UserControl, IDisposable
    {
        protected IRecentItemViewBridge mBridge;
        protected Point mOriginalPoint;
        protected bool mDragStarted = false;
        protected Cursor mCursor;

        /// <summary>
        /// Initializes a new instance of the <see cref="RecentItemView"/> class.
        /// </summary>
        /// <param name="inBridge">The in bridge.</param>
        public RecentItemView(IFrameworkObjectBridge inBridge)
        {
            InitializeComponent();

            // The bridge must implement IRecentItemViewBridge; otherwise mBridge is null and the
            // next lines throw.
            mBridge = inBridge as IRecentItemViewBridge;
            // Written to application-wide resources, so it affects every consumer of this key, not
            // only this view.
            Application.Current.Resources["ImageBackgroundColor"] = mBridge.ImageBackgroundColor;
            this.Background = new SolidColorBrush(mBridge.PaletteBackgroundColor);

            Utility.FrameworkDataBindingHelper.InitializeBindings(this, mBridge);

            // The list shows the bridge's Items, RecentItems that the core fills.
            this.recentItemListView.SetBinding(ItemsControl.ItemsSourceProperty, new Binding { Source = mBridge, Path = new PropertyPath("Items"), Mode = BindingMode.OneWay });

            // Attach callback for list selection change event
            this.recentItemListView.SelectionChanged += this.onSelectionChanged; 
            // Preview events are used so the press is seen before the ListView handles it for
            // selection.
            this.recentItemListView.PreviewMouseDown += this.onPreviewMouseDown;
            this.recentItemListView.MouseMove += this.onMouseMove;
            this.recentItemListView.PreviewMouseUp += this.onPreviewMouseUp;

            // Preview feedback lets this view replace the system drag cursor for the whole drag.
            this.PreviewGiveFeedback += this.OnGiveFeedback;
        }

        /// <summary>
        /// Gets the cursor.
        /// </summary>
        /// <returns>
        /// The drag drop cursor
        /// </returns>
        protected Cursor GetCursor()
        {
            // The cursor is built once per drag from the selected item and cached until
            // CleanupCursor; with no selection this returns null.
            if (this.mCursor == null)
            {
                var libraryItem = this.recentItemListView.SelectedItem as LibraryItem;
                if (libraryItem != null)
                {
                    var image = mBridge.GetSecondaryImage(libraryItem.UniqueID) as System.Windows.Media.Imaging.BitmapFrame;
                    // The cursor is built only when the secondary image is a BitmapFrame; another
                    // image type passes null to the cursor helper.
                    mCursor = CursorUtility.CreateCustomPaletteCursor(image, 32, 1, CursorUtility.Badge.CustomPalette);
                }
            }

            return this.mCursor;
        }

        /// <summary>
        /// Cleanups the cursor.
        /// </summary>
        protected void CleanupCursor()
        {
            if (this.mCursor != null)
            {
                // Cursors hold native handles, so the cached one is disposed rather than dropped.
                this.mCursor.Dispose();
                this.mCursor = null;
            }
        }

        /// <summary>
        /// Event handler for GiveFeedback event. It sets the mouse cursor
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="GiveFeedbackEventArgs"/> instance containing the event data.</param>
        private void OnGiveFeedback(object sender, GiveFeedbackEventArgs e)
        {
            // Marking the event handled stops the default drag cursors from overriding the custom
            // one.
            e.UseDefaultCursors = false;
            e.Handled = true;

            Mouse.SetCursor(this.GetCursor());
        }


        //------------------------------ 
        // 
        //  onSelectionChanged
        // 
        //------------------------------ 
        /// <summary> 
        ///  Callback , responding to onSelectionChanged event. 
        /// </summary>
        /// <date>   2015-07-31 </date> 
        /// <param name="sender">   Reference to sender. </param> 
        /// <param name="e">        Reference to event arg of EventArgs </param> 
        private void onSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            this.mBridge.notifySelectionChanged(this.recentItemListView.SelectedIndex, true);
        }

        private void onPreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            mOriginalPoint = e.GetPosition(this);

            // A drag can only start with Shift held on a press over a list item; other presses
            // only record the start point.
            if (Keyboard.Modifiers.HasFlag(ModifierKeys.Shift))
            {
                // Find out if it's a item from recentItemListViewand 
                HitTestResult hitResult = VisualTreeHelper.HitTest(this, mOriginalPoint);
                if (hitResult != null)
                {
                    ListViewItem listViewItem = Utility.WindowHelper.FindVisualTreeParent<ListViewItem>(hitResult.VisualHit);
                    if (listViewItem != null)
                    {
                        this.mDragStarted = true;
                    }
                }
            }
        }

        private void onPreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            // Releasing the mouse before moving far enough cancels the pending drag.
            this.mDragStarted = false;
        }

        private void onMouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (mDragStarted && e.LeftButton == MouseButtonState.Pressed)
            {
                // Calculate the distance that the mouse moved from current position to original position
                Point mousePoint = e.GetPosition(this);                
                // Straight-line distance, for example a move of (3, 4) gives 5.
                var mouseMovedDistance = Math.Sqrt(Math.Pow(mousePoint.X - this.mOriginalPoint.X, 2.0) + Math.Pow(mousePoint.Y - this.mOriginalPoint.Y, 2.0));
                
                // If it less than the horizontal and vertical drag distance, means user doesn't want to drag
                var dragDistance = (SystemParameters.MinimumHorizontalDragDistance + SystemParameters.MinimumVerticalDragDistance) / 2.0;
                if (mouseMovedDistance > dragDistance)
                {
                    // Read before the blocking drag so the ID matches the item the drag began on.
                    string uID = this.mBridge.getLibraryItemUniqueId(this.recentItemListView.SelectedIndex);

                    // Note: DoDragDrop is a blocking function, will wait until drag and drop finished 
                    DragDrop.DoDragDrop(this, this, DragDropEffects.All);
                    // The cursor is dropped after each drag so the next drag builds one for its
                    // own selection.
                    this.CleanupCursor();

                    var pt = DPI.instance.GetCursorPos();

                    // If the ending point out of the palette, use the ending point to drag
                    Point endPt = this.PointFromScreen(new Point(pt.X, pt.Y));
                    // Drops inside the list bounds are ignored; only an end point outside the list
                    // is handed to the bridge.
                    if (endPt.X < 0 || endPt.Y < 0 || endPt.X > this.recentItemListView.ActualWidth || endPt.Y > this.recentItemListView.ActualHeight)
                    {
                        this.mBridge.DragItem(uID, pt);
                    }

                    // Cleared after the drag so further moves with the button still down do not
                    // start another drag.
                    this.mDragStarted = false;
                }
            }
        }

        public void moveAndSize(long inX, long inY, long inWidth, long inHeight)
        {
            System.Windows.Controls.Canvas.SetLeft(this, inX);
            System.Windows.Controls.Canvas.SetTop(this, inY);

            // if negative is passed it means that we don't need to resize 
            if (inWidth > 0 && inHeight > 0)
            {
                this.Width = inWidth;
                this.Height = inHeight;
            }
        }

        public void Dispose()
        {
            this.CleanupCursor();
        }
    }
}
