/*
 * Runs drag and drop of panel tabs as a single shared helper on top of a generic base class.
 * Elements opt in through two attached properties, whose change callbacks register or remove the
 * drag-source or drop-target handlers on the shared instance. During a drag, ShowDragVisual
 * renders the tab and its panel into a translucent custom cursor. GiveFeedback shows that cursor
 * and updates the dock indicator with the sides the panel accepts, and QueryContinueDrag records
 * whether Escape was pressed. At the end, ProcessDragDropResult either passes a move onto a target
 * to the base class or, unless the drag was cancelled, sends the tab to the desktop at the cursor.
 */
namespace Cyrofen.Painter.Framework.Win.Assembly.Utility
{
    using Cyrofen.Painter.Framework.Win.Assembly.CustomControls;
    using Cyrofen.Painter.Framework.Win.Assembly.Utility.Interop;

    using Controls.Floating;

    using System;

    using System.Windows;
    using System.Windows.Input;
    using System.Windows.Media;
    using System.Windows.Documents;

    using System.Drawing;
    using System.Drawing.Imaging;

    public class PanelDragDropHelper : AbstractDragDropHelper<PanelTabItem>
    {
        #region Constructors
        /// <summary>
        /// The instance is created on first access to Instance. The property callbacks only reach
        /// the helper through Instance, so every registered element shares this object and its drag
        /// state.
        /// </summary>
        protected static PanelDragDropHelper _instance = null;

        public static PanelDragDropHelper Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new PanelDragDropHelper();
                }

                return _instance;
            }
        }

        /// <summary>
        /// The constructor is protected so that instances are only obtained through Instance or
        /// from subclasses.
        /// </summary>
        protected PanelDragDropHelper()
            : base()
        {            
        }
        #endregion

        public override DataFormat SupportedDataFormat
        {
            get
            {
                // The custom format name keeps panel drags apart from other drag data, and
                // GetDataFormat returns the same format for the same name on each call.
                return DataFormats.GetDataFormat("Cyrofen.Painter.FrameworkPanel");
            }
        }

        #region DependencyProperties

        /// <summary>
        /// This is a DependencyProperty. IsPanelDragSource controls whether
        /// the given UIElement can start a panel drag operation.
        /// </summary>
        public static readonly DependencyProperty IsPanelDragSourceProperty =
            DependencyProperty.RegisterAttached("IsPanelDragSource", typeof(bool), typeof(PanelDragDropHelper),
                new UIPropertyMetadata(false, OnIsPanelDragSourcePropertyChanged));

        public static bool GetIsPanelDragSourceProperty(DependencyObject obj)
        {
            return (bool)obj.GetValue(IsPanelDragSourceProperty);
        }
        public static void SetIsPanelDragSourceProperty(DependencyObject obj, bool value)
        {
            obj.SetValue(IsPanelDragSourceProperty, value);
        }

        /// <summary>
        /// Only UIElements are handled. True registers the handlers and any other value removes
        /// them. WPF calls this only when the value actually changes, so repeated true assignments
        /// never register twice.
        /// </summary>
        protected static void OnIsPanelDragSourcePropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            UIElement element = sender as UIElement;
            if (element != null)
            {
                if (Object.Equals(e.NewValue, true))
                {
                    Instance.RegisterDragSourceEvents(element);
                }
                else
                {
                    Instance.UnregisterDragSourceEvents(element);
                }
            }
        }

        protected override void RegisterDragSourceEvents(UIElement obj)
        {            
            // The two source-side handlers are added on top of whatever the base class registers.
            base.RegisterDragSourceEvents(obj);

            if (obj != null)
            {
                obj.GiveFeedback += GiveFeedback;
                obj.QueryContinueDrag += QueryContinueDrag;
            }
        }

        protected override void UnregisterDragSourceEvents(UIElement obj)
        {
            // These removals must name the same handlers that RegisterDragSourceEvents added, or
            // they stay attached.
            base.UnregisterDragSourceEvents(obj);

            if (obj != null)
            {
                obj.GiveFeedback -= GiveFeedback;
                obj.QueryContinueDrag -= QueryContinueDrag;
            }
        }

        /// <summary>
        /// This is a DependencyProperty. IsPanelDropTarget controls whether
        /// the given UIElement is a valid drop location for drop events.
        /// </summary>
        public static readonly DependencyProperty IsPanelDropTargetProperty =
            DependencyProperty.RegisterAttached("IsPanelDropTarget", typeof(bool), typeof(PanelDragDropHelper),
                new UIPropertyMetadata(false, OnIsPanelDropTargetChanged));

        public static bool GetIsPanelDropTargetProperty(DependencyObject obj)
        {
            return (bool)obj.GetValue(IsPanelDropTargetProperty);
        }

        public static void SetIsPanelDropTargetProperty(DependencyObject obj, bool value)
        {
            obj.SetValue(IsPanelDropTargetProperty, value);
        }

        /// <summary>
        /// The same true and false logic is used for drop targets, and only the base class's drop
        /// handlers are involved.
        /// </summary>
        protected static void OnIsPanelDropTargetChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            UIElement element = sender as UIElement;
            if (element != null)
            {
                if (Object.Equals(e.NewValue, true))
                {
                    Instance.RegisterDropTargetEvents(element);
                }
                else
                {
                    Instance.UnregisterDropTargetEvents(element);
                }
            }
        }        
        #endregion

        #region DragDropEventHandlers

        private void QueryContinueDrag(object sender, QueryContinueDragEventArgs e)
        {
            // The flag is overwritten on each query, so it holds the Escape state of the last one.
            // ProcessDragDropResult reads it to tell a cancel from a drop outside any target.
            _operationCancelled = e.EscapePressed;

            if (e.EscapePressed)
            {
                e.Action = DragAction.Cancel;
            }
        }

        private void GiveFeedback(object sender, GiveFeedbackEventArgs e)
        {
            // When no panel tab is being dragged, system cursors are used and the dock indicator
            // is left untouched.
            if (_draggingData == null || !(_draggingData.Content is Panel))
            {
                e.Handled = true;
                e.UseDefaultCursors = true;
                return;
            }

            // Handled with UseDefaultCursors set to false makes the cursor built in ShowDragVisual
            // the one shown.
            e.Handled = true;
            e.UseDefaultCursors = false;

            Mouse.SetCursor(Cursor);

            System.Windows.Point cursorAbsPoint = DPI.instance.GetCursorPos();

            Panel panel = _draggingData.Content as Panel;
            {
                // Each side the panel accepts is ORed into the flags. For example, a panel valid
                // only at Left and Right gives Left | Right.
                DockingArea dockingAreas = DockingArea.None;
                if (panel.isValidDockArea(DockingArea.Top))
                {
                    dockingAreas |= DockingArea.Top;
                }
                if (panel.isValidDockArea(DockingArea.Bottom))
                {
                    dockingAreas |= DockingArea.Bottom;
                }
                if (panel.isValidDockArea(DockingArea.Left))
                {
                    dockingAreas |= DockingArea.Left;
                }
                if (panel.isValidDockArea(DockingArea.Right))
                {
                    dockingAreas |= DockingArea.Right;
                }

                // Kept so that DisposeDragVisual closes it when the drag ends.
                mDockIndicator = DockIndicator.Instance;
                // This runs on every feedback event, so the indicator tracks the cursor's screen
                // position.
                mDockIndicator.Update(cursorAbsPoint, dockingAreas);
            }
        }
        #endregion

        #region Overriden Methods

        /// <summary>
        /// Provide the data that will be exchanged during drag and drop operation
        /// for the given element.
        /// </summary>
        /// <param name="draggedObject"></param>
        /// <returns></returns>
        protected override PanelTabItem ProvideDragDataForDraggedElement(object draggedObject)
        {            
            // The pressed element may be any visual inside the tab, so walking up to the enclosing
            // PanelTabItem makes the whole tab the dragged data.
            return WindowHelper.FindVisualTreeParent<PanelTabItem>(draggedObject as DependencyObject);
        }

        /// <summary>
        /// For a given drop candidate, process the potential drop target of a 
        /// drag-and-drop operation.
        /// </summary>
        /// <param name="dropCandidate">
        /// An element that the pointer location is hovering above. 
        /// </param>
        /// <returns></returns>
        protected override object ProvideDropTargetForDropCandidate(object dropCandidate)
        {         
            // The nearest enclosing tab wins, then the tab control, then a Palette. The result is
            // null when none is found or the candidate is null. For example, hovering over a tab
            // inside a tab control yields the tab, not the control.
            object returnTarget = null; 
            
            if (dropCandidate != null)
            {
                
                PanelTabItem tabItem = WindowHelper.FindVisualTreeParent<PanelTabItem>(dropCandidate as DependencyObject);            
                if (tabItem != null)
                {
                    returnTarget = tabItem;
                }
                
                if (returnTarget == null)
                {
                    PanelTabControl tabControl = WindowHelper.FindVisualTreeParent<PanelTabControl>(dropCandidate as DependencyObject);
                    if (tabControl != null)
                    {
                        returnTarget = tabControl;
                    }
                }

                if (returnTarget == null)
                {
                    Palette panel = WindowHelper.FindVisualTreeParent<Palette>(dropCandidate as DependencyObject);                
                    if (panel != null)
                    {
                        returnTarget = panel;
                    }
                }
            }

            return returnTarget;
        }

        protected override void ProcessDragDropResult(DragDropEffects result, PanelTabItem draggedObject, object dropTarget, DropInsertionPoint insertionPoint, System.Windows.Point location)
        {
            // Only a completed move onto a real target goes through normal handling; anything
            // else but a cancel is treated as a drop on the desktop at the cursor, and a cancel
            // leaves the tab where it was.
            if (result == DragDropEffects.Move && dropTarget != null)
            {
                base.ProcessDragDropResult(result, draggedObject, dropTarget, insertionPoint, location);
            }                
            else if (!_operationCancelled)
            {
                // The cursor is read again here instead of using the location argument, so the
                // desktop position matches where the pointer is now.
                System.Windows.Point cursorIndep = DPI.instance.GetCursorPos();

                PanelTabControl tabControl = WindowHelper.FindVisualTreeParent<PanelTabControl>(draggedObject);
                if (tabControl != null)
                {
                    System.Windows.Point cursorCorner = cursorIndep;
                    //We want to the corner of the palette to align with the cursor
                    cursorCorner.Offset(-mCursorOffset.X, -mCursorOffset.Y);

                    // For example, a cursor at (500, 300) and a grab offset of (40, 10) store
                    // (460, 290) on the tab control's bridge.
                    tabControl.BridgeObject.CursorOffset = cursorCorner;
                }

                // A null target with the Desktop insertion point asks the base class to complete
                // the drop as a move to the desktop.
                DropOperationCompletedFor(draggedObject, null, DropInsertionPoint.Desktop, cursorIndep);
            }
        }

        protected override void ShowInsertionVisual()
        {
            // Only one adorner is made per target. Repeated calls do nothing until
            // DisposeInsertionVisual clears it.
            if (_dropTarget != null && _insertionAdorner == null)
            {
                Visual dropTargetAsVisual = _dropTarget as Visual;

                if (dropTargetAsVisual != null)
                {
                    // GetAdornerLayer returns null when the target has no adorner layer above it,
                    // and then no marker is shown.
                    AdornerLayer layer = AdornerLayer.GetAdornerLayer(dropTargetAsVisual);

                    if (layer != null)
                    {
                        // This is the same test IsPointInFirstHalfOf uses, so the marker's axis
                        // matches the axis that decides before or after.
                        bool horizontalOrientation = _dropTarget is PanelTabItem;
                        _insertionAdorner =
                            new InsertionPointAdorner(_dropTarget as UIElement, layer,
                                horizontalOrientation ? InsertionPointAdorner.InsertionPointOrientation.Horizontal : InsertionPointAdorner.InsertionPointOrientation.Vertical,
                                _currentInsertionPoint == DropInsertionPoint.BeforeTargetVisual ? InsertionPointAdorner.InsertionPointPlacement.Before : InsertionPointAdorner.InsertionPointPlacement.After);
                    }
                }
            }
        }

        protected override void UpdateInsertionVisual()
        {
            if (_insertionAdorner != null)
            {
                // Any insertion point other than BeforeTargetVisual is drawn as After.
                _insertionAdorner.Placement =
                    _currentInsertionPoint == DropInsertionPoint.BeforeTargetVisual ? InsertionPointAdorner.InsertionPointPlacement.Before : InsertionPointAdorner.InsertionPointPlacement.After;
                // The redraw makes the adorner render with its new placement.
                _insertionAdorner.InvalidateVisual();
            }
        }

        protected override void DisposeInsertionVisual()
        {
            if (_insertionAdorner != null)
            {
                // Clearing the field lets ShowInsertionVisual create a fresh adorner for the next
                // target.
                _insertionAdorner.Detach();
                _insertionAdorner = null;
            }
        }

        protected override bool IsPointInFirstHalfOf(FrameworkElement element, System.Windows.Point localMousePoint)
        {
            // For example, a tab 120 wide with the mouse at X 50 gives 50 < 60, which is the first
            // half. A palette 400 high with the mouse at Y 250 gives the second half.
            bool IsVerticalOrientation = !(element is PanelTabItem);

            if (IsVerticalOrientation)
            {
                return localMousePoint.Y < (element.ActualHeight / 2);
            }
            else
            {
                return localMousePoint.X < (element.ActualWidth / 2);
            }
        }

        public override string ToString()
        {
            return "PanelDragDropHelper";
        }
        #endregion
        #region Members
        /// <summary>
        /// This is the grab point inside the dragged tab, in tab coordinates. It sets the cursor
        /// hotspot and the desktop placement.
        /// </summary>
        protected System.Windows.Point mCursorOffset = new System.Windows.Point(0,0);
        protected InsertionPointAdorner _insertionAdorner;

        /// <summary>
        /// The cursor is built once per drag. Null means it has not been built yet.
        /// </summary>
        private System.Windows.Input.Cursor mCursor;        
        protected System.Windows.Input.Cursor Cursor
        {
            get { return mCursor; }
        }

        protected override void ShowDragVisual(System.Windows.Point atPoint)
        {
            // This check builds the cursor only once per drag. Later calls return early until
            // DisposeDragVisual clears mCursor.
            if (mCursor == null && _draggingData != null )
            {                
                PanelTabItem source = _draggingData;
                Panel panel = _draggingData.Content as Panel;

                // atPoint is relative to the source's top window, so it is converted to screen
                // coordinates and then into the tab's own coordinates.
                mCursorOffset = _dragSourceTopWindow.PointToScreen(atPoint);
                mCursorOffset = source.PointFromScreen(mCursorOffset);

                // The panel size is scaled by the DPI helper, so the bitmap is sized in the same
                // units the rendered content uses.
                int scaledStackHeight = (int)DPI.instance.ScaleY(panel.ActualHeight);
                int scaledStackWidth = (int)DPI.instance.ScaleX(panel.ActualWidth);

                using (Bitmap panelBitmap = CursorUtility.RenderVisual(source))
                using (Bitmap contentBitmap = CursorUtility.RenderVisual(panel))
                {
                    // The height is the tab height plus the panel height plus 3 for the border.
                    // For example, a 200 by 300 panel under a tab 24 high gives a 200 by 327
                    // bitmap.
                    using (Bitmap combinedBitmap = new Bitmap(scaledStackWidth,
                                                              3 + scaledStackHeight + (int)source.ActualHeight, System.Drawing.Imaging.PixelFormat.Format32bppArgb))
                    {
                        using (Graphics combinedGraphics = Graphics.FromImage(combinedBitmap))
                        {
                            using (SolidBrush backfillBrush = new SolidBrush(System.Drawing.Color.FromArgb(199, 200, 202)))
                            {
                                // The grey fill starts below the tab image and covers the panel
                                // area and the extra 3 rows.
                                combinedGraphics.FillRectangle(backfillBrush, 0, panelBitmap.Height, 
                                    scaledStackWidth, scaledStackHeight + 3);
                            }

                            // Content and border start one row up so they overlap the tab's bottom
                            // row. The tab is drawn last so it stays on top.
                            combinedGraphics.DrawImage(contentBitmap, new PointF(0, panelBitmap.Height - 1));
                            combinedGraphics.DrawRectangle(System.Drawing.Pens.Black, 0, panelBitmap.Height - 1, scaledStackWidth - 1, scaledStackHeight + 3);
                            combinedGraphics.DrawImage(panelBitmap, new PointF(0, 0));
                        }

                        using (Bitmap opaqued = CursorUtility.SetBitmapOpacity(combinedBitmap, 0.85f))
                        {
                            using (Graphics opaquedGraphics = Graphics.FromImage(opaqued))
                            {
                                using (Bitmap cursorImage = CursorUtility.BitmapFromCursor())
                                {
                                    if (cursorImage != null)
                                    {
                                        // The pointer image goes at the grab offset, so the arrow
                                        // sits where the user grabbed the tab.
                                        opaquedGraphics.DrawImage(cursorImage, (float)mCursorOffset.X, (float)mCursorOffset.Y);
                                    }
                                }
                            }

                            // The hotspot at the grab offset keeps the image in the same place
                            // relative to the pointer as the tab was. DisposeDragVisual releases
                            // this cursor.
                            mCursor = CursorUtility.CreateCursor(opaqued, (int)mCursorOffset.X, (int)mCursorOffset.Y);
                        }
                    }
                }                
            }
        }

        protected override void DisposeDragVisual()
        {
            // Both fields are cleared, so the next drag builds a new cursor past the guard in
            // ShowDragVisual and takes a new indicator.
            if (mCursor != null)
            {
                mCursor.Dispose();
                mCursor = null;
            }

            if (mDockIndicator != null)
            {
                mDockIndicator.Close();
                mDockIndicator = null;
            }
        }

        /// <summary>
        /// This is set from DockIndicator.Instance in GiveFeedback during a panel drag.
        /// </summary>
        private DockIndicator mDockIndicator;
        #endregion
    }
}
