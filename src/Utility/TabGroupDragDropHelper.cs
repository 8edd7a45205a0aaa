namespace Cyrofen.Painter.Framework.Win.Assembly.Utility
{
    using Cyrofen.Painter.Framework.Win.Assembly.CustomControls;

    using System.Windows;

    /// <summary>
    /// Drags a whole tab group by the empty part of its tab strip: before or after a tab, onto
    /// another group or a vertical palette, or out where no group is. PanelTabControl installs its
    /// callbacks.
    /// </summary>
    public class TabGroupDragDropHelper : AbstractDragDropHelper<PanelTabControl>
    {
        #region Constructors
        protected static TabGroupDragDropHelper _instance = null;

        public static TabGroupDragDropHelper Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new TabGroupDragDropHelper();
                }

                return _instance;
            }
        }

        protected TabGroupDragDropHelper()
            : base()
        {
        }
        #endregion

        public override DataFormat SupportedDataFormat
        {
            get
            {
                return DataFormats.GetDataFormat("Cyrofen.Painter.FrameworkTabGroup");
            }
        }

        #region DependencyProperties

        /// <summary>
        /// Marks an element, a tab group's tab strip, from which a group drag can start.
        /// </summary>
        public static readonly DependencyProperty IsTabGroupDragSourceProperty =
            DependencyProperty.RegisterAttached("IsTabGroupDragSource", typeof(bool), typeof(TabGroupDragDropHelper),
                new UIPropertyMetadata(false, (sender, e) => Instance.OnIsDragSourceChanged(sender, e)));

        public static bool GetIsTabGroupDragSourceProperty(DependencyObject obj)
        {
            return (bool)obj.GetValue(IsTabGroupDragSourceProperty);
        }

        public static void SetIsTabGroupDragSourceProperty(DependencyObject obj, bool value)
        {
            obj.SetValue(IsTabGroupDragSourceProperty, value);
        }

        /// <summary>
        /// Marks an element on which a dragged tab group can be dropped.
        /// </summary>
        public static readonly DependencyProperty IsTabGroupDropTargetProperty =
            DependencyProperty.RegisterAttached("IsTabGroupDropTarget", typeof(bool), typeof(TabGroupDragDropHelper),
                new UIPropertyMetadata(false, (sender, e) => Instance.OnIsDropTargetChanged(sender, e)));

        public static bool GetIsTabGroupDropTargetProperty(DependencyObject obj)
        {
            return (bool)obj.GetValue(IsTabGroupDropTargetProperty);
        }

        public static void SetIsTabGroupDropTargetProperty(DependencyObject obj, bool value)
        {
            obj.SetValue(IsTabGroupDropTargetProperty, value);
        }
        #endregion

        /// <summary>
        /// A press on a tab belongs to the tab helper, so it starts no group drag; elsewhere in
        /// the strip the enclosing PanelTabControl is dragged.
        /// </summary>
        protected override PanelTabControl ProvideDragDataForDraggedElement(object draggedObject)
        {
            DependencyObject element = draggedObject as DependencyObject;
            if (WindowHelper.FindVisualTreeParent<PanelTabItem>(element) != null)
            {
                return null;
            }
            return WindowHelper.FindVisualTreeParent<PanelTabControl>(element);
        }
    }
}
