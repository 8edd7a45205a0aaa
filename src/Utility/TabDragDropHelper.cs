namespace Cyrofen.Painter.Framework.Win.Assembly.Utility
{
    using Cyrofen.Painter.Framework.Win.Assembly.CustomControls;

    using System.Windows;

    /// <summary>
    /// Drags one panel tab: before or after another tab, onto a tab group or a vertical palette,
    /// or out where no group is. PanelTabControl installs its callbacks.
    /// </summary>
    public class TabDragDropHelper : AbstractDragDropHelper<PanelTabItem>
    {
        #region Constructors
        protected static TabDragDropHelper _instance = null;

        public static TabDragDropHelper Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new TabDragDropHelper();
                }

                return _instance;
            }
        }

        protected TabDragDropHelper()
            : base()
        {
        }
        #endregion

        public override DataFormat SupportedDataFormat
        {
            get
            {
                return DataFormats.GetDataFormat("Cyrofen.Painter.FrameworkTab");
            }
        }

        #region DependencyProperties

        /// <summary>
        /// Marks an element, a PanelTabItem, from which a tab drag can start.
        /// </summary>
        public static readonly DependencyProperty IsTabDragSourceProperty =
            DependencyProperty.RegisterAttached("IsTabDragSource", typeof(bool), typeof(TabDragDropHelper),
                new UIPropertyMetadata(false, (sender, e) => Instance.OnIsDragSourceChanged(sender, e)));

        public static bool GetIsTabDragSourceProperty(DependencyObject obj)
        {
            return (bool)obj.GetValue(IsTabDragSourceProperty);
        }

        public static void SetIsTabDragSourceProperty(DependencyObject obj, bool value)
        {
            obj.SetValue(IsTabDragSourceProperty, value);
        }

        /// <summary>
        /// Marks an element on which a dragged tab can be dropped.
        /// </summary>
        public static readonly DependencyProperty IsTabDropTargetProperty =
            DependencyProperty.RegisterAttached("IsTabDropTarget", typeof(bool), typeof(TabDragDropHelper),
                new UIPropertyMetadata(false, (sender, e) => Instance.OnIsDropTargetChanged(sender, e)));

        public static bool GetIsTabDropTargetProperty(DependencyObject obj)
        {
            return (bool)obj.GetValue(IsTabDropTargetProperty);
        }

        public static void SetIsTabDropTargetProperty(DependencyObject obj, bool value)
        {
            obj.SetValue(IsTabDropTargetProperty, value);
        }
        #endregion

        /// <summary>
        /// The pressed element may be a child inside the tab, so the enclosing PanelTabItem is
        /// dragged.
        /// </summary>
        protected override PanelTabItem ProvideDragDataForDraggedElement(object draggedObject)
        {
            return WindowHelper.FindVisualTreeParent<PanelTabItem>(draggedObject as DependencyObject);
        }
    }
}
