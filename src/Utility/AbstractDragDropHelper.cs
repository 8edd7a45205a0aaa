namespace Cyrofen.Painter.Framework.Win.Assembly.Utility
{
    using Cyrofen.Painter.Framework.Win.Assembly.CustomControls;
    using Cyrofen.Painter.Framework.Win.Assembly.Utility.Interop;

    using System;

    using System.Windows;
    using System.Windows.Input;
    using System.Windows.Media;

    /// <summary>
    /// Drag-and-drop engine of the tab and tab group helpers. A left press on a registered drag
    /// source that moves past the system's drag distance drags the T that holds the pressed
    /// element; over a registered drop target the callbacks decide whether it may drop there, and
    /// the release reports where it landed.
    /// </summary>
    public abstract class AbstractDragDropHelper<T> where T : FrameworkElement
    {
        public enum DropInsertionPoint
        {
            Before,
            After
        }

        public enum Action
        {
            None,
            Move
        }

        /// <summary>
        /// Where a drop landed: before or after its target, and the cursor position on the screen
        /// in device-independent units.
        /// </summary>
        public class DropResult
        {
            public DropInsertionPoint InsertionPoint { get; set; }
            public Point MousePoint { get; set; }
        }

        #region Callbacks
        /// <summary>
        /// Asked before a drag starts, with the dragged item, the top element of its window and
        /// the press point in that element; false starts no drag.
        /// </summary>
        public Func<T, FrameworkElement, Point, bool> DragOperationCanStartCallback { get; set; }

        /// <summary>
        /// Asked over a drop target: Move lets the item drop there, None refuses it.
        /// </summary>
        public Func<T, object, DropInsertionPoint, Action> DropActionForItemCallback { get; set; }

        /// <summary>
        /// Told of a drop, with its target (null when released where no target of this helper
        /// is). Neither a cancelled drag nor a release over a target that refused is told.
        /// </summary>
        public System.Action<T, object, DropResult> DropOperationCompletedCallback { get; set; }
        #endregion

        #region Drag data and drop targets
        /// <summary>
        /// The drag data travels under this format, so a target takes only its own helper's drags.
        /// </summary>
        public abstract DataFormat SupportedDataFormat { get; }

        /// <summary>
        /// The item dragged when the given element is pressed, or null for no drag.
        /// </summary>
        protected abstract T ProvideDragDataForDraggedElement(object draggedObject);

        /// <summary>
        /// The nearest PanelTabItem, else PanelTabControl, else DockPalette around the element
        /// under the pointer.
        /// </summary>
        protected object ProvideDropTargetForDropCandidate(object dropCandidate)
        {
            DependencyObject element = dropCandidate as DependencyObject;
            object target = WindowHelper.FindVisualTreeParent<PanelTabItem>(element);
            if (target == null)
            {
                target = WindowHelper.FindVisualTreeParent<PanelTabControl>(element);
            }
            if (target == null)
            {
                target = WindowHelper.FindVisualTreeParent<DockPalette>(element);
            }
            return target;
        }

        /// <summary>
        /// Tabs sit side by side and are split at half their width; other targets are split at
        /// half their height.
        /// </summary>
        protected bool IsPointInFirstHalfOf(FrameworkElement element, Point localMousePoint)
        {
            if (element is PanelTabItem)
            {
                return localMousePoint.X < (element.ActualWidth / 2);
            }
            return localMousePoint.Y < (element.ActualHeight / 2);
        }
        #endregion

        #region Registration
        /// <summary>
        /// Changed callback of a helper's attached drag source flag: true registers the element's
        /// events, anything else unregisters them.
        /// </summary>
        protected void OnIsDragSourceChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            UIElement element = sender as UIElement;
            if (element != null)
            {
                if (Object.Equals(e.NewValue, true))
                {
                    RegisterDragSourceEvents(element);
                }
                else
                {
                    UnregisterDragSourceEvents(element);
                }
            }
        }

        /// <summary>
        /// Changed callback of a helper's attached drop target flag, as OnIsDragSourceChanged.
        /// </summary>
        protected void OnIsDropTargetChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            UIElement element = sender as UIElement;
            if (element != null)
            {
                if (Object.Equals(e.NewValue, true))
                {
                    RegisterDropTargetEvents(element);
                }
                else
                {
                    UnregisterDropTargetEvents(element);
                }
            }
        }

        protected void RegisterDragSourceEvents(UIElement obj)
        {
            obj.PreviewMouseLeftButtonDown += DragSource_PreviewMouseLeftButtonDown;
            obj.PreviewMouseMove += DragSource_PreviewMouseMove;
            obj.QueryContinueDrag += DragSource_QueryContinueDrag;
        }

        protected void UnregisterDragSourceEvents(UIElement obj)
        {
            obj.PreviewMouseLeftButtonDown -= DragSource_PreviewMouseLeftButtonDown;
            obj.PreviewMouseMove -= DragSource_PreviewMouseMove;
            obj.QueryContinueDrag -= DragSource_QueryContinueDrag;
        }

        protected void RegisterDropTargetEvents(UIElement obj)
        {
            obj.DragEnter += DropTarget_DragOver;
            obj.DragOver += DropTarget_DragOver;
            obj.DragLeave += DropTarget_DragLeave;
        }

        protected void UnregisterDropTargetEvents(UIElement obj)
        {
            obj.DragEnter -= DropTarget_DragOver;
            obj.DragOver -= DropTarget_DragOver;
            obj.DragLeave -= DropTarget_DragLeave;
        }
        #endregion

        #region Drag source events
        private void DragSource_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Positions are taken in the root of the source's window, which the press point is
            // handed on in.
            _dragSourceTopWindow = PresentationSource.FromVisual((Visual)sender).RootVisual as FrameworkElement;
            _dragStartPoint = e.GetPosition(_dragSourceTopWindow);
            _pressedElement = e.OriginalSource;
        }

        private void DragSource_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            if (_pressedElement == null)
            {
                return;
            }
            if (e.LeftButton != MouseButtonState.Pressed)
            {
                _pressedElement = null;
                return;
            }

            Vector moved = e.GetPosition(_dragSourceTopWindow) - _dragStartPoint;
            if (Math.Abs(moved.X) < SystemParameters.MinimumHorizontalDragDistance && Math.Abs(moved.Y) < SystemParameters.MinimumVerticalDragDistance)
            {
                return;
            }

            // One press is asked for one drag at most.
            object pressedElement = _pressedElement;
            _pressedElement = null;
            _draggingData = ProvideDragDataForDraggedElement(pressedElement);
            if (_draggingData == null || !DragOperationCanStartCallback(_draggingData, _dragSourceTopWindow, _dragStartPoint))
            {
                return;
            }

            _dropTarget = null;
            _released = false;
            _operationCancelled = false;
            DragDrop.DoDragDrop((DependencyObject)sender, new DataObject(SupportedDataFormat.Name, _draggingData), DragDropEffects.Move);

            if (!_operationCancelled && (_dropTarget == null || _currentAction == Action.Move))
            {
                DropResult result = new DropResult { InsertionPoint = _currentInsertionPoint, MousePoint = DPI.instance.GetCursorPos() };
                DropOperationCompletedCallback(_draggingData, _dropTarget, result);
            }
            _draggingData = null;
            _dropTarget = null;
        }

        /// <summary>
        /// Asked by the drag loop before each step; the default handling still cancels on Escape
        /// and drops on the release.
        /// </summary>
        private void DragSource_QueryContinueDrag(object sender, QueryContinueDragEventArgs e)
        {
            _operationCancelled = e.EscapePressed;
            _released = (e.KeyStates & DragDropKeyStates.LeftMouseButton) == 0;
        }
        #endregion

        #region Drop target events
        private void DropTarget_DragOver(object sender, DragEventArgs e)
        {
            if (!e.Data.GetDataPresent(SupportedDataFormat.Name))
            {
                return;
            }

            _dropTarget = ProvideDropTargetForDropCandidate(e.OriginalSource);
            FrameworkElement target = (FrameworkElement)_dropTarget;
            _currentInsertionPoint = IsPointInFirstHalfOf(target, e.GetPosition(target)) ? DropInsertionPoint.Before : DropInsertionPoint.After;
            _currentAction = DropActionForItemCallback(_draggingData, _dropTarget, _currentInsertionPoint);
            e.Effects = (_currentAction == Action.Move) ? DragDropEffects.Move : DragDropEffects.None;
            e.Handled = true;
        }

        private void DropTarget_DragLeave(object sender, DragEventArgs e)
        {
            // A target that refused the item is left at the release too; the target under the
            // pointer then is kept, so that such a release reports nothing.
            if (!_released && e.Data.GetDataPresent(SupportedDataFormat.Name))
            {
                _dropTarget = null;
            }
        }
        #endregion

        #region Members
        protected object _pressedElement;
        protected FrameworkElement _dragSourceTopWindow;
        protected Point _dragStartPoint;
        protected T _draggingData;
        protected object _dropTarget;
        protected DropInsertionPoint _currentInsertionPoint;
        protected Action _currentAction;
        protected bool _released;
        protected bool _operationCancelled;
        #endregion
    }
}
