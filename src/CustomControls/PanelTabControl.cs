/*
 * Hosts a group of panel tabs whose look, items and behaviour come from a bridge object supplied
 * at construction, and sends tab actions and drag-and-drop results back to that bridge. The
 * constructor binds the styling properties and ItemsSource to the bridge. Each PanelTabItem
 * container forwards its collapse and close events to the bridge. Dragging goes through two shared
 * helper singletons: TabDragDropHelper moves single tabs and TabGroupDragDropHelper moves a whole
 * group, and the static constructor wires both to static callbacks here. Because those callbacks
 * are static, each one finds the PanelTabControl involved by walking up the visual tree from a
 * tab, asks that control's bridge whether a drop is allowed, and tells it where the tabs landed.
 */
using Cyrofen.Painter.Framework.Win.Assembly.Utility;
using System;
using System.Collections;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Input;

namespace Cyrofen.Painter.Framework.Win.Assembly.CustomControls
{
    /// <summary>
    /// The template is expected to provide a content host, a host for the context button image and
    /// a Border for the tab strip. OnApplyTemplate looks up the last two by name and skips any that
    /// is missing or of another type.
    /// </summary>
    [TemplatePart(Name = "PART_SelectedContentHost", Type = typeof(ContentPresenter))]
    [TemplatePart(Name = "PART_ContextButtonHost", Type = typeof(ContentControl))]
    [TemplatePart(Name = "PART_TabStripBorder", Type = typeof(Border))]
    public class PanelTabControl : TabControl
    {        
        #region ---- Constructors ----
        /// <summary>
        /// Static constructor.  The Static constructor is called as the type is first referenced, initializes 
        /// DependencyProperties and adds any class event handlers.
        /// </summary>
        static PanelTabControl()
        {
            // Registers the styling properties the template can read. TabHeight and the two corner
            // radius properties get no metadata, so they start at their type defaults (0 and a
            // zero CornerRadius) until the bridge binding supplies a value. The brushes start at
            // the grey and red defaults given here.
            TabHeightProperty = DependencyProperty.Register("TabHeight", typeof(int), typeof(TabControl));
            TabCornerRadiusProperty = DependencyProperty.Register("TabCornerRadius", typeof(CornerRadius), typeof(TabControl));
            PanelTabCornerRadiusProperty = DependencyProperty.Register("PanelTabCornerRadius", typeof(CornerRadius), typeof(PanelTabControl));
            InactiveTabBackgroundBrushProperty = DependencyProperty.Register("InactiveTabBackgroundBrush", typeof(Brush), typeof(TabControl),
                                                    new UIPropertyMetadata(Brushes.DarkGray));
            ActiveTabBackgroundBrushProperty = DependencyProperty.Register("ActiveTabBackgroundBrush", typeof(Brush), typeof(TabControl),
                                                    new UIPropertyMetadata(Brushes.LightGray));
            ActiveTabTextBrushProperty = DependencyProperty.Register("ActiveTabTextBrush", typeof(Brush), typeof(TabControl),
                                                    new UIPropertyMetadata(Brushes.Red));
            InactiveTabTextColorBrushProperty = DependencyProperty.Register("InactiveTabTextColorBrush", typeof(Brush), typeof(TabControl),
                                                    new UIPropertyMetadata(Brushes.Red));
            CloseButtonNormalBrushProperty = DependencyProperty.Register("CloseButtonNormalBrush", typeof(Brush), typeof(TabControl),
                                                    new UIPropertyMetadata(Brushes.Red));
            // Unlike its neighbours, this property holds a Color rather than a Brush.
            CloseButtonOnHoverBrushColorProperty = DependencyProperty.Register("CloseButtonOnHoverBrush", typeof(Color), typeof(TabControl),
                                                    new UIPropertyMetadata(Colors.Red));
            TabControlBackgroundProperty = DependencyProperty.Register("TabControlBackground", typeof(Brush), typeof(TabControl),
                                                    new UIPropertyMetadata(Brushes.Red));

            // Points the default style key at this type, so WPF looks up a PanelTabControl style
            // in the theme resources instead of reusing the plain TabControl style.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(PanelTabControl), new FrameworkPropertyMetadata(typeof(PanelTabControl)));

            // Initialize the static TabDragDropHelper callbacks
            TabDragDropHelper.Instance.DragOperationCanStartCallback = TabItemCanStartDrag;
            // These helper instances are shared, so the callbacks are assigned once for the whole
            // type and serve every PanelTabControl. They run without an instance and must locate
            // the control themselves.
            TabDragDropHelper.Instance.DropActionForItemCallback = DropActionForPanelTabItem;
            TabDragDropHelper.Instance.DropOperationCompletedCallback = TabItemDropCompleted;

            // Initialize the static TabGroupDragDropHelper handler function
            TabGroupDragDropHelper.Instance.DragOperationCanStartCallback = TabGroupCanStartDrag;
            TabGroupDragDropHelper.Instance.DropActionForItemCallback = DropActionForTabGroup;
            TabGroupDragDropHelper.Instance.DropOperationCompletedCallback = TabGroupDropOperationCompleted;
        }

        /// <summary>
        /// The bridge is cast to ITabControlBridge, so an objectBridge of any other type makes
        /// construction throw InvalidCastException. Marking the control as a drop target for both
        /// helpers lets single tabs and whole groups be dropped onto it. The bindings are set last
        /// because they read the stored bridge.
        /// </summary>
        public PanelTabControl(IFrameworkObjectBridge objectBridge)
        {
            this.AllowDrop = true;
            _objectBridge = (ITabControlBridge)objectBridge;
            this.SetValue(TabDragDropHelper.IsTabDropTargetProperty, true);
            this.SetValue(TabGroupDragDropHelper.IsTabGroupDropTargetProperty, true);
            InitializeBindings();
        }
        #endregion

        #region ---- IFrameworkObject properties and methods ----
        /// <summary>
        /// Read-only access to the bridge given to the constructor; the drag-drop callbacks read
        /// the protected field directly instead.
        /// </summary>
        public ITabControlBridge BridgeObject
        {
            get
            {
                return _objectBridge;
            }
        }
        #endregion


        #region ---- Data Bound Properties ----

        /// <summary>
        /// Wrappers over the dependency properties below. In normal use their values arrive through
        /// the bindings to the bridge that InitializeBindings sets, and setting one from code
        /// replaces that binding with a local value.
        /// </summary>
        public int TabHeight
        {
            get { return (int)GetValue(TabHeightProperty); }
            set { SetValue(TabHeightProperty, value); }
        }
        public CornerRadius TabCornerRadius
        {
            get { return (CornerRadius)GetValue(TabCornerRadiusProperty); }
            set { SetValue(TabCornerRadiusProperty, value); }
        }
        public CornerRadius PanelTabCornerRadius
        {
            get { return (CornerRadius)GetValue(PanelTabCornerRadiusProperty); }
            set { SetValue(PanelTabCornerRadiusProperty, value); }
        }
        public Brush InactiveTabBackgroundBrush
        {
            get { return (Brush)GetValue(InactiveTabBackgroundBrushProperty); }
            set { SetValue(InactiveTabBackgroundBrushProperty, value); }
        }
        public Brush ActiveTabBackgroundBrush
        {
            get { return (Brush)GetValue(ActiveTabBackgroundBrushProperty); }
            set { SetValue(ActiveTabBackgroundBrushProperty, value); }
        }
        public Brush ActiveTabTextBrush
        {
            get { return (Brush)GetValue(ActiveTabTextBrushProperty); }
            set { SetValue(ActiveTabTextBrushProperty, value); }
        }
        public Brush InactiveTabTextColorBrush
        {
            get { return (Brush)GetValue(InactiveTabTextColorBrushProperty); }
            set { SetValue(InactiveTabTextColorBrushProperty, value); }
        }
        public Brush CloseButtonNormalBrush
        {
            get { return (Brush)GetValue(CloseButtonNormalBrushProperty); }
            set { SetValue(CloseButtonNormalBrushProperty, value); }
        }
        public Color CloseButtonOnHoverBrushColor
        {
            get { return (Color)GetValue(CloseButtonOnHoverBrushColorProperty); }
            set { SetValue(CloseButtonOnHoverBrushColorProperty, value); }
        }
        public Brush TabControlBackground
        {
            get { return (Brush)GetValue(TabControlBackgroundProperty); }
            set { SetValue(TabControlBackgroundProperty, value); }
        }

        #endregion

        #region ---- Properties ----
        /// <summary>
        /// Set once by the constructor and read by the bindings, the tab event handlers and the
        /// static drag-drop callbacks, which reach it on other instances through the visual tree.
        /// </summary>
        protected ITabControlBridge _objectBridge;
        #endregion

        #region ---- Dependency Properties ----

        /// <summary>
        /// Assigned in the static constructor, so they are ready before any instance or default
        /// style uses them.
        /// </summary>
        public static readonly DependencyProperty TabHeightProperty;
        public static readonly DependencyProperty TabCornerRadiusProperty;
        public static readonly DependencyProperty PanelTabCornerRadiusProperty;
        public static readonly DependencyProperty InactiveTabBackgroundBrushProperty;
        public static readonly DependencyProperty ActiveTabBackgroundBrushProperty;
        public static readonly DependencyProperty ActiveTabTextBrushProperty;
        public static readonly DependencyProperty InactiveTabTextColorBrushProperty;
        public static readonly DependencyProperty CloseButtonNormalBrushProperty;
        public static readonly DependencyProperty CloseButtonOnHoverBrushColorProperty;
        public static readonly DependencyProperty TabControlBackgroundProperty;

        #endregion


        #region ---- Overrides ----

        /// <summary>
        /// A PanelTabItem placed directly in the items is used as its own container; any other item
        /// gets a new PanelTabItem from GetContainerForItemOverride.
        /// </summary>
        protected override bool IsItemItsOwnContainerOverride(Object item)
        {
            return item is PanelTabItem;
        }

        protected override DependencyObject GetContainerForItemOverride()
        {
            return new PanelTabItem();
        }

        /// <summary>
        /// Wires each container's collapse and close events to this control and binds its close
        /// button visibility to the item's isCloseable property. The binding is OneTime, so later
        /// changes to isCloseable do not show or hide the button. If the item has no such property,
        /// the binding fails and the container keeps its property default. Containers of another
        /// type skip the wiring but still get base preparation.
        /// </summary>
        protected override void PrepareContainerForItemOverride(DependencyObject element, Object item)
        {
            PanelTabItem panelItem = element as PanelTabItem;
            if (panelItem != null)
            {
                panelItem.TabItemCollapsing += new RoutedEventHandler(panelItem_TabItemCollapsing);
                panelItem.TabItemClosing += new RoutedEventHandler(panelItem_TabItemClosing);

                // bind the Close 'X' button visibility property
                Binding binding = new Binding();
                binding.Source = item;
                binding.Path = new PropertyPath("isCloseable");
                binding.Mode = BindingMode.OneTime;
                BindingOperations.SetBinding(panelItem, PanelTabItem.TabItemDisplaysCloseButtonProperty, binding);                
            }
            base.PrepareContainerForItemOverride(element, item);
        }

        /// <summary>
        /// Forwards a collapse request to the bridge, naming the tab by the container's
        /// DataContext; events from containers without a DataContext are ignored. Unlike closing,
        /// collapsing leaves both handlers attached.
        /// </summary>
        void panelItem_TabItemCollapsing(object sender, RoutedEventArgs e)
        {
            PanelTabItem panelItem = e.OriginalSource as PanelTabItem;
            if (panelItem != null && panelItem.DataContext != null)
            {
                _objectBridge.CollapseTabItem(panelItem.DataContext);
            }
        }

        void panelItem_TabItemClosing(object sender, RoutedEventArgs e)
        {
            PanelTabItem panelItem = e.OriginalSource as PanelTabItem;
            if (panelItem != null && panelItem.DataContext != null)
            {
                // Both handlers are detached before the bridge is told to close the tab, so the
                // container stops reporting to this control. Removing with a new delegate instance
                // works because delegate equality compares target and method.
                panelItem.TabItemClosing -= new RoutedEventHandler(panelItem_TabItemClosing);
                panelItem.TabItemCollapsing -= new RoutedEventHandler(panelItem_TabItemCollapsing);
                _objectBridge.CloseTabItem(panelItem.DataContext);
            }
        }

        #endregion


        #region ---- Methods ----
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // Set the tab group header attached IsTabGroupDragSource. This attached property is defiend
            // within the TabGroupDragDropHelper class to mark UI elements as just "the Header" area from
            // which an user may initiate a tab group drag and drop. 
            Border header = Template.FindName("PART_TabStripBorder", this) as Border;
            // Marks the tab strip Border as the area from which a whole-group drag may begin. The
            // attached property is only written when it is not already true, so reapplying the
            // template leaves an existing value alone.
            if ((header != null) && !(bool)header.GetValue(TabGroupDragDropHelper.IsTabGroupDragSourceProperty))
            {
                header.SetValue(TabGroupDragDropHelper.IsTabGroupDragSourceProperty, true);                
            }

            ContentControl contextButtonHost = Template.FindName("PART_ContextButtonHost", this) as ContentControl;
            // The context button is placed only here. SetContextButton therefore has to be called
            // before the template is applied; a later call stores the image but does not show it
            // until the template is applied again.
            if (contextButtonHost != null && _contextButton != null)
            {
                contextButtonHost.Content = _contextButton;
            }
        }


        /// <summary>
        /// Because the code check access on a thread, the binding must be set from the creator of the PanelTabControl.
        /// </summary>
        protected void InitializeBindings()
        {
            // Each binding below reads a property of the bridge by name with no explicit mode, so
            // it takes the target property's default mode. A property missing on the bridge leaves
            // the target at its default value rather than throwing.
            FrameworkDataBindingHelper.InitializeBindings(this, _objectBridge);

            Binding binding;

            binding = new Binding();
            binding.Source = _objectBridge;
            binding.Path = new PropertyPath("TabHeight");
            BindingOperations.SetBinding(this, TabHeightProperty, binding);

            binding = new Binding();
            binding.Source = _objectBridge;
            binding.Path = new PropertyPath("TabCornerRadius");
            BindingOperations.SetBinding(this, TabCornerRadiusProperty, binding);

            binding = new Binding();
            binding.Source = _objectBridge;
            binding.Path = new PropertyPath("PanelTabCornerRadius");
            BindingOperations.SetBinding(this, PanelTabCornerRadiusProperty, binding);

            binding = new Binding();
            binding.Source = _objectBridge;
            binding.Path = new PropertyPath("BackgroundBrush");
            // The bridge's BackgroundBrush feeds the custom TabControlBackground, while the
            // inherited Background comes from BackgroundBrushTabItemPart, so the two can differ.
            BindingOperations.SetBinding(this, TabControlBackgroundProperty, binding);

            binding = new Binding();
            binding.Source = _objectBridge;
            binding.Path = new PropertyPath("BackgroundBrushTabItemPart");
            BindingOperations.SetBinding(this, Control.BackgroundProperty, binding);

            binding = new Binding();
            binding.Source = _objectBridge;
            binding.Path = new PropertyPath("InactiveTabBackgroundBrush");
            BindingOperations.SetBinding(this, InactiveTabBackgroundBrushProperty, binding);

            binding = new Binding();
            binding.Source = _objectBridge;
            binding.Path = new PropertyPath("ActiveTabBackgroundBrush");
            BindingOperations.SetBinding(this, ActiveTabBackgroundBrushProperty, binding);

            binding = new Binding();
            binding.Source = _objectBridge;
            binding.Path = new PropertyPath("TabItems");
            // The bridge's TabItems collection supplies the items. Each item becomes a
            // PanelTabItem container through the overrides above, and that container's DataContext
            // is what the bridge later receives to identify a tab.
            BindingOperations.SetBinding(this, TabControl.ItemsSourceProperty, binding);

            binding = new Binding();
            binding.Source = _objectBridge;
            binding.Path = new PropertyPath("ActiveTabTextBrush");
            BindingOperations.SetBinding(this, PanelTabControl.ActiveTabTextBrushProperty, binding);

            binding = new Binding();
            binding.Source = _objectBridge;
            binding.Path = new PropertyPath("InactiveTabTextColorBrush");
            BindingOperations.SetBinding(this, PanelTabControl.InactiveTabTextColorBrushProperty, binding);

            binding = new Binding();
            binding.Source = _objectBridge;
            binding.Path = new PropertyPath("CloseButtonNormalBrush");
            BindingOperations.SetBinding(this, PanelTabControl.CloseButtonNormalBrushProperty, binding);

            binding = new Binding();
            binding.Source = _objectBridge;
            binding.Path = new PropertyPath("CloseButtonOnHoverBrushColor");
            BindingOperations.SetBinding(this, PanelTabControl.CloseButtonOnHoverBrushColorProperty, binding);

        }
        #endregion

        #region ---- TabDragDropHelper callbacks ----

        /// <summary>
        /// A tab may start a drag only inside a PanelTabControl whose bridge reports
        /// SupportsDragDrop; the window and point arguments are not consulted.
        /// </summary>
        protected static bool TabItemCanStartDrag(PanelTabItem item, FrameworkElement dragSourceTopWindow, Point point)
        {
            PanelTabControl tabControl = WindowHelper.FindVisualTreeParent<PanelTabControl>(item);
            return (tabControl != null) && (tabControl._objectBridge.SupportsDragDrop);
        }

        /// <summary>
        /// Decides whether hovering a dragged tab over a target would move it. A null dragged tab
        /// gives None. Otherwise the answer starts as Move and is lowered to None in the cases
        /// below, so a null target or a target of any other type keeps Move.
        /// </summary>
        protected static AbstractDragDropHelper<PanelTabItem>.Action DropActionForPanelTabItem(PanelTabItem dragged, Object dropped, AbstractDragDropHelper<PanelTabItem>.DropInsertionPoint insertionPoint)
        {
            AbstractDragDropHelper<PanelTabItem>.Action action = AbstractDragDropHelper<PanelTabItem>.Action.None;

            if (dragged != null)
            {
                // By default we will move the dragged item.
                action = AbstractDragDropHelper<PanelTabItem>.Action.Move;

                // drop target supports TabItem, DockPalette or TabGroup drop
                if (dropped is PanelTabItem)
                {
                    if (Object.ReferenceEquals(dragged, dropped))
                    {
                        // dragged item == dropped item, there is nothing to do, return None to 
                        // express that there is no drop target.
                        action = AbstractDragDropHelper<PanelTabItem>.Action.None;
                    }
                    else
                    {
                        // Non null dropTargets are where the mouse is hovering.

                        PanelTabItem droppedItem = (PanelTabItem)dropped;
                        // The group is found by walking up from the target tab, so the check uses
                        // the bridge of the group under the mouse, not the group the tab came
                        // from.
                        PanelTabControl droppedPanelTabControl = WindowHelper.FindVisualTreeParent<PanelTabControl>(droppedItem);

                        // we can disable dragging by turning off the drop target 
                        // Horizontal tab groups don't allow dragdrop so don't return a target
                        if (!droppedPanelTabControl._objectBridge.SupportsDragDrop)                            
                        {
                            action = AbstractDragDropHelper<PanelTabItem>.Action.None;
                        }
                        // Return an Action.None if the dragged tab would wind up where it already is to prevent
                        // useless Layout changes.
                        else
                        {
                            PanelTabControl draggedPanelTabControl = WindowHelper.FindVisualTreeParent<PanelTabControl>(dragged);
                            if (draggedPanelTabControl != null && droppedPanelTabControl != null && Object.ReferenceEquals(draggedPanelTabControl, droppedPanelTabControl))
                            {
                                // Indices come from matching the containers' DataContext in Items.
                                // When the two tabs sit side by side in one group, dropping before
                                // the right-hand one or after the left-hand one leaves the order
                                // unchanged. For example, dragged at 2 with the target at 3 and
                                // Before, or the target at 1 and After, gives None, while the
                                // target at 3 with After still moves.
                                int draggedIndex = draggedPanelTabControl.Items.IndexOf(dragged.DataContext);
                                int droppedIndex = droppedPanelTabControl.Items.IndexOf(droppedItem.DataContext);
                                if (Math.Abs(draggedIndex - droppedIndex) == 1)
                                {
                                    if (droppedIndex > draggedIndex && (insertionPoint == AbstractDragDropHelper<PanelTabItem>.DropInsertionPoint.Before))
                                    {
                                        action = AbstractDragDropHelper<PanelTabItem>.Action.None;
                                    }
                                    if (droppedIndex < draggedIndex && (insertionPoint == AbstractDragDropHelper<PanelTabItem>.DropInsertionPoint.After))
                                    {
                                        action = AbstractDragDropHelper<PanelTabItem>.Action.None;
                                    }
                                }
                            }
                        }
                    }
                }
                else if (dropped is DockPalette)
                {
                    // A horizontal DockPalette refuses tabs; a vertical one keeps Move.
                    DockPalette palette = (DockPalette)dropped;
                    if (palette.IsHorizontalOrientation)
                    {
                        action = AbstractDragDropHelper<PanelTabItem>.Action.None;
                    }
                }
                else if (dropped is PanelTabControl)
                {
                    // Dropping onto the body of a group is allowed only when that group's bridge
                    // supports drag and drop.
                    PanelTabControl tabGroup = (PanelTabControl)dropped;
                    if (!tabGroup._objectBridge.SupportsDragDrop)
                    {
                        action = AbstractDragDropHelper<PanelTabItem>.Action.None;                        
                    }
                }
            }

            return action;
        }

        /// <summary>
        /// Applies a finished single-tab drop through the bridge of the group the tab came from,
        /// passing tabs as their DataContext objects. Nothing happens for a null tab, a tab outside
        /// any PanelTabControl, or a target of another type.
        /// </summary>
        protected static void TabItemDropCompleted(PanelTabItem dragging, Object itemDropped, AbstractDragDropHelper<PanelTabItem>.DropResult result)
        {
            if (dragging != null)
            {
                PanelTabControl draggingGroup = WindowHelper.FindVisualTreeParent<PanelTabControl>(dragging);
                if (draggingGroup != null)
                {
                    if (itemDropped != null)
                    {
                        if (itemDropped is PanelTabItem)
                        {
                            PanelTabItem droppedItem = (PanelTabItem)itemDropped;

                            // Dropped on PanelTabItem target
                            //
                            if (draggingGroup._objectBridge.CanDropTab(dragging.DataContext, droppedItem.DataContext))
                            {
                                // The bridge is asked first with CanDropTab. Only Before inserts
                                // ahead of the target tab; any other insertion point is treated as
                                // After.
                                if (result.InsertionPoint == AbstractDragDropHelper<PanelTabItem>.DropInsertionPoint.Before)
                                {
                                    draggingGroup._objectBridge.TabDroppedBeforeTab(dragging.DataContext, droppedItem.DataContext);
                                }
                                else
                                {
                                    draggingGroup._objectBridge.TabDroppedAfterTab(dragging.DataContext, droppedItem.DataContext);
                                }
                            }
                        }
                        else if (itemDropped is PanelTabControl)
                        {
                            PanelTabControl droppedGroup = (PanelTabControl)itemDropped;

                            // Dropped on PanelTabControl target
                            //
                            if (draggingGroup._objectBridge.CanDropTabGroup(dragging.DataContext, droppedGroup._objectBridge))
                            {
                                // Same pattern for a group target: CanDropTabGroup gates the drop,
                                // and Before or otherwise After picks the side of that group.
                                if (result.InsertionPoint == AbstractDragDropHelper<PanelTabItem>.DropInsertionPoint.Before)
                                {
                                    draggingGroup._objectBridge.TabDroppedBeforeTabControl(dragging.DataContext, droppedGroup._objectBridge);
                                }
                                else
                                {
                                    draggingGroup._objectBridge.TabDroppedAfterTabControl(dragging.DataContext, droppedGroup._objectBridge);
                                }
                            }
                        }
                        else if (itemDropped is DockPalette)
                        {
                            // Dropped on an empty PanelTabControl that is a vertical DockPalette
                            //
                            DockPalette palette = (DockPalette)itemDropped;
                            // An empty vertical palette is resolved to its last visual child. The
                            // tab is added after that group, whatever the insertion point, only
                            // when the child is a PanelTabControl whose bridge accepts it.
                            UIElement element = palette.GetLastVisualChild();
                            if (element is PanelTabControl && draggingGroup._objectBridge.CanDropTabGroup(dragging.DataContext, ((PanelTabControl)element)._objectBridge))
                            {
                                draggingGroup._objectBridge.TabDroppedAfterTabControl(dragging.DataContext, ((PanelTabControl)element)._objectBridge);
                            }
                        }
                    }
                    else
                    {
                        // Dropped at a Point with no drop target.
                        //
                        bool isAltKey = Keyboard.IsKeyDown(Key.LeftAlt) || Keyboard.IsKeyDown(Key.RightAlt);
                        // With no target, the bridge gets the mouse point. The Alt state is read
                        // when the drop completes, and either Alt key counts.
                        draggingGroup._objectBridge.TabDroppedAtPoint(dragging.DataContext, result.MousePoint, isAltKey);
                    }
                }
            }
        }

        #endregion

        #region ---- TabGroupDragDropHelper callbacks ----

        /// <summary>
        /// Like TabItemCanStartDrag, but for a whole group: a group may be dragged only when its
        /// own bridge supports drag and drop.
        /// </summary>
        protected static bool TabGroupCanStartDrag(PanelTabControl tabControl, FrameworkElement dragSourceTopWindow, Point point)
        {
            return (tabControl != null) && tabControl._objectBridge.SupportsDragDrop;
        }


        /// <summary>
        /// Same scheme as DropActionForPanelTabItem, applied to a dragged group. A null target
        /// keeps Move, which lets the group be dropped at a bare point; the checks below only ever
        /// lower Move to None.
        /// </summary>
        public static AbstractDragDropHelper<PanelTabControl>.Action DropActionForTabGroup(PanelTabControl itemDragging, Object itemDropping, AbstractDragDropHelper<PanelTabControl>.DropInsertionPoint insertionPoint)
        {
            AbstractDragDropHelper<PanelTabControl>.Action action = AbstractDragDropHelper<PanelTabControl>.Action.None;

            if (itemDragging != null)
            {
                action = AbstractDragDropHelper<PanelTabControl>.Action.Move;

                if (itemDropping != null)
                {
                    if (Object.ReferenceEquals(itemDragging, itemDropping))
                    {
                        // Prevent tab group on self dragdrop - this is turned off when this tab group was
                        // created, because ovisouly the drop operation would always be a move (HIG consistency point)
                        action = AbstractDragDropHelper<PanelTabControl>.Action.None;
                    }
                    else if (itemDropping is PanelTabItem)
                    {
                        PanelTabItem droppedItem = (PanelTabItem)itemDropping;
                        // The tab's owning group is found through the visual tree. The two checks
                        // are independent, so a tab inside the dragged group gives None even if
                        // that group supports drops.
                        PanelTabControl droppedGroup = WindowHelper.FindVisualTreeParent<PanelTabControl>(droppedItem);

                        // Prevent tab groups from being dropped onto their own children items (HIG consistency point)
                        if (Object.ReferenceEquals(droppedGroup, itemDragging))
                        {
                            action = AbstractDragDropHelper<PanelTabControl>.Action.None;
                        }

                        if (!droppedGroup._objectBridge.SupportsDragDrop)
                        {
                            action = AbstractDragDropHelper<PanelTabControl>.Action.None;
                        }
                    }
                    else if (itemDropping is DockPalette)
                    {
                        // Horizontal palettes refuse groups just as they refuse single tabs.
                        DockPalette palette = (DockPalette)itemDropping;
                        if (palette.IsHorizontalOrientation)
                        {
                            action = AbstractDragDropHelper<PanelTabControl>.Action.None;                            
                        }
                    }
                    else if (itemDropping is PanelTabControl)
                    {
                        // A group body accepts another group only when its bridge supports drag
                        // and drop.
                        PanelTabControl droppedGroup = (PanelTabControl)itemDropping;
                        if (!droppedGroup._objectBridge.SupportsDragDrop)
                        {
                            action = AbstractDragDropHelper<PanelTabControl>.Action.None;
                        }
                    }
                }
            }
            return action;
        }

        /// <summary>
        /// Similar to the method above, this checks to make sure none of the PanelTabItems within the
        /// draggging group will accept the dropping target being dragged.
        /// </summary>
        /// <param name="itemDragging"></param>
        /// <param name="itemDropped"></param>
        /// <param name="result"></param>
        /// <returns></returns>
        protected static bool CanDropTabGroup(PanelTabControl itemDragging, Object itemDropped, AbstractDragDropHelper<PanelTabControl>.DropResult result)
        {
            // Checks the group's tabs as a chain: the first tab against the target, and each later
            // tab against the tab before it. This matches the order in which
            // TabGroupDropOperationCompleted places them. The result starts true and is combined
            // with &&, so no bridge calls follow the first refusal. An empty group, a null target
            // or a target of another type returns true.
            bool canDrop = true;

            if (itemDropped is PanelTabItem)
            {
                // Items is copied into an ArrayList so the loop walks a fixed list.
                ArrayList itemsDragging = new ArrayList(itemDragging.Items);

                bool first = true;

                PanelTabItem droppedItem = (PanelTabItem)itemDropped;
                Object droppedObject = droppedItem.DataContext;

                foreach (Object item in itemsDragging)
                {
                    // Both branches make the same CanDropTab call, so the insertion point does not
                    // change this check. For tabs A, B and C dropped on tab T, the calls are
                    // CanDropTab(A, T), then (B, A), then (C, B).
                    if (first && result.InsertionPoint == AbstractDragDropHelper<PanelTabControl>.DropInsertionPoint.Before)
                    {
                        canDrop = canDrop && itemDragging._objectBridge.CanDropTab(item, droppedObject);
                    }
                    else
                    {
                        canDrop = canDrop && itemDragging._objectBridge.CanDropTab(item, droppedObject);
                    }

                    first = false;
                    droppedObject = item;
                }
            }
            else if (itemDropped is PanelTabControl)
            {
                PanelTabControl droppedGroup = (PanelTabControl)itemDropped;
                ArrayList itemsDragging = new ArrayList(itemDragging.Items);

                // For a group target, only the first tab is checked with CanDropTabGroup against
                // that group's bridge; the rest are checked with CanDropTab against their
                // predecessor. Seeding droppedObject with the first item has no effect, because
                // the first pass does not read it.
                if (itemsDragging.Count > 0)
                {
                    bool first = true;
                   
                    Object droppedObject = itemsDragging[0];

                    foreach (Object item in itemsDragging)
                    {
                        if (first)
                        {
                            if (result.InsertionPoint == AbstractDragDropHelper<PanelTabControl>.DropInsertionPoint.Before)
                            {
                                canDrop = canDrop && itemDragging._objectBridge.CanDropTabGroup(item, droppedGroup._objectBridge);
                            }
                            else
                            {
                                canDrop = canDrop && itemDragging._objectBridge.CanDropTabGroup(item, droppedGroup._objectBridge);
                            }
                        }
                        else
                        {
                            canDrop = canDrop && itemDragging._objectBridge.CanDropTab(item, droppedObject);
                        }
                        first = false;
                        droppedObject = item;
                    }
                }
            }
            else if (itemDropped is DockPalette)
            {
                DockPalette palette = (DockPalette)itemDropped;
                // As in TabItemDropCompleted, an empty vertical palette is represented by its last
                // visual child, and nothing is checked unless that child is a PanelTabControl.
                UIElement element = palette.GetLastVisualChild();
                if (element is PanelTabControl)
                {
                    ArrayList itemsDragging = new ArrayList(itemDragging.Items);

                    if (itemsDragging.Count > 0)
                    {
                        bool first = true;

                        Object droppedObject = itemsDragging[0];

                        foreach (Object item in itemsDragging)
                        {
                            if (first)
                            {
                                canDrop = canDrop && itemDragging._objectBridge.CanDropTabGroup(item, ((PanelTabControl)element)._objectBridge);
                                first = false;
                            }
                            else
                            {
                                canDrop = canDrop && itemDragging._objectBridge.CanDropTab(item, droppedObject);
                            }
                            droppedObject = item;
                        }
                    }
                }
            }
            return canDrop;
        }


        /// <summary>
        /// Moves every tab of the dragged group through that group's bridge once CanDropTabGroup
        /// approves. The first tab is placed relative to the target and each later tab right after
        /// the one before it, so the tabs keep their order. It runs only for a non-null group, and
        /// the snapshot of Items keeps each loop on a fixed list even if the bridge calls change
        /// the group's Items.
        /// </summary>
        public static void TabGroupDropOperationCompleted(PanelTabControl itemDragging, Object itemDropped, AbstractDragDropHelper<PanelTabControl>.DropResult result)
        {
            if (itemDragging != null && CanDropTabGroup(itemDragging, itemDropped, result))
            {
                if (itemDropped is PanelTabItem)
                {
                    // Dropped on PanelTabItem target
                    //
                    ArrayList itemsDragging = new ArrayList(itemDragging.Items);
                    bool first = true;
                    PanelTabItem droppedItem = (PanelTabItem)itemDropped;
                    Object droppedObject = droppedItem.DataContext;
                    foreach (Object item in itemsDragging)
                    {
                        // For tabs A, B and C dropped Before tab T, the calls are
                        // TabDroppedBeforeTab(A, T), TabDroppedAfterTab(B, A) and
                        // TabDroppedAfterTab(C, B). With After, the first call becomes
                        // TabDroppedAfterTab(A, T).
                        if (first && result.InsertionPoint == AbstractDragDropHelper<PanelTabControl>.DropInsertionPoint.Before)
                        {
                            itemDragging._objectBridge.TabDroppedBeforeTab(item, droppedObject);
                        }
                        else
                        {
                            itemDragging._objectBridge.TabDroppedAfterTab(item, droppedObject);
                        }
                        first = false;
                        droppedObject = item;
                       
                    }
                }
                else if (itemDropped is PanelTabControl)
                {
                    // Dropped on PanelTabControl target
                    //
                    PanelTabControl droppedGroup = (PanelTabControl)itemDropped;
                    ArrayList itemsDragging = new ArrayList(itemDragging.Items);

                    if (itemsDragging.Count > 0)
                    {
                        bool first = true;                        
                        Object droppedObject = itemsDragging[0];

                        foreach (Object item in itemsDragging)
                        {
                            // Only the first tab is placed relative to the target group, before or
                            // after it; the rest follow it tab by tab.
                            if (first)
                            {
                                if (result.InsertionPoint == AbstractDragDropHelper<PanelTabControl>.DropInsertionPoint.Before)
                                {
                                    itemDragging._objectBridge.TabDroppedBeforeTabControl(item, droppedGroup._objectBridge);

                                }
                                else
                                {
                                    itemDragging._objectBridge.TabDroppedAfterTabControl(item, droppedGroup._objectBridge);
                                }
                            }
                            else
                            {
                                itemDragging._objectBridge.TabDroppedAfterTab(item, droppedObject);
                            }
                            first = false;
                            droppedObject = item;                           
                        }
                    }
                }
                else if (itemDropped is DockPalette)
                {
                    // Dropped on an empty PanelTabControl that is a vertical DockPalette
                    //
                    DockPalette palette = (DockPalette)itemDropped;
                    UIElement element = palette.GetLastVisualChild();
                    if (element is PanelTabControl)
                    {
                        ArrayList itemsDragging = new ArrayList(itemDragging.Items);

                        if (itemsDragging.Count > 0)
                        {
                            bool first = true;                            
                            Object droppedObject = itemsDragging[0];

                            foreach (Object item in itemsDragging)
                            {
                                if (first)
                                {
                                    // The palette case always places the first tab after the group
                                    // the palette holds, whatever the insertion point.
                                    itemDragging._objectBridge.TabDroppedAfterTabControl(item, ((PanelTabControl)element)._objectBridge);
                                    first = false;

                                }
                                else
                                {
                                    itemDragging._objectBridge.TabDroppedAfterTab(item, droppedObject);
                                }
                                droppedObject = item;                                                                
                            }
                        }
                    }
                }
                else
                {
                    // Dropped at a Point with no drop target.
                    //
                    ArrayList itemsDragging = new ArrayList(itemDragging.Items);
                    // The first tab is dropped at the mouse point with the Alt state read during
                    // that first pass only, and each later tab is placed after the one before it.
                    if (itemsDragging.Count > 0)
                    {
                        bool first = true;
                        Object droppedObject = itemsDragging[0];
                        foreach (Object item in itemsDragging)
                        {
                            if (first)
                            {
                                bool isAltKey = Keyboard.IsKeyDown(Key.LeftAlt) || Keyboard.IsKeyDown(Key.RightAlt);
                                itemDragging._objectBridge.TabDroppedAtPoint(item, result.MousePoint, isAltKey);
                            }
                            else
                            {
                                itemDragging._objectBridge.TabDroppedAfterTab(item, droppedObject);
                            }
                            first = false;
                            droppedObject = item;
                        }
                    }
                }
            }
        }
        #endregion
        /// <summary>
        /// Image shown in PART_ContextButtonHost; it stays null until SetContextButton is called.
        /// </summary>
        protected Image _contextButton;

        /// <summary>
        /// Only stores the image; it reaches the template when OnApplyTemplate runs.
        /// </summary>
        public void SetContextButton(Image contextButton)
        {
            _contextButton = contextButton;
        }
        #region ---- TabItem events ----
        /// <summary>
        /// Closes a tab through the bridge like panelItem_TabItemClosing, but leaves the tab's
        /// handlers attached. It takes effect only when subscribed to a tab's closing event.
        /// </summary>
        protected void OnTabItemClosing(object sender, RoutedEventArgs e)
        {
            PanelTabItem item = e.OriginalSource as PanelTabItem;
            if (item != null && item.DataContext != null)
            {
                _objectBridge.CloseTabItem(item.DataContext);
            }
        }
        #endregion

        /// <summary>
        /// Positions the control through the Canvas.Left and Canvas.Top attached properties, which
        /// take effect only when its parent is a Canvas; the Int64 values are converted to double.
        /// The size is applied only when both width and height are zero or more. For example, (10,
        /// 20, -1, -1) moves the control without resizing it, and (10, 20, 300, -1) also leaves the
        /// size alone.
        /// </summary>
        public void moveAndSize(Int64 inX, Int64 inY, Int64 inWidth, Int64 inHeight)
        {
            Canvas.SetLeft(this, inX);
            Canvas.SetTop(this, inY);
            
            if (inWidth >= 0 && inHeight >= 0)
            {
            this.Width = inWidth;
            this.Height = inHeight;
            this.InvalidateVisual();
            }
        }
    }
}
