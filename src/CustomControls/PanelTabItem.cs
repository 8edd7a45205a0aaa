/*
 * Gives a PanelTabItem its own default style, makes every tab a source of tab drags, and turns the
 * template's close button and a double click into the tab's two bubbling events. When a bridge is
 * set as the content, the tab swaps it for the bridge's element. The tab keeps no state of its own
 * beyond the close button flag.
 */
using Cyrofen.Painter.Framework.Win.Assembly.Utility;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace Cyrofen.Painter.Framework.Win.Assembly.CustomControls
{
    /// <summary>
    /// A tab of a PanelTabControl. The header shows the panel's Caption and the content the
    /// panel's element; the close button raises TabItemClosing and a double click on the tab
    /// TabItemCollapsing, both bubbling to the PanelTabControl with the tab as their source.
    /// </summary>
    [TemplatePart(Name = "PART_CloseButton", Type = typeof(ButtonBase))]
    public class PanelTabItem : TabItem
    {
        #region ---- Constructors ----
        static PanelTabItem()
        {
            // Without this override the tab would keep using TabItem's default style, so the style
            // keyed by PanelTabItem, with its PART_CloseButton, would not apply.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(PanelTabItem), new FrameworkPropertyMetadata(typeof(PanelTabItem)));
        }

        public PanelTabItem()
        {
            // Every tab gets TabDragDropHelper's attached drag source flag, so tabs can be dragged
            // even when no markup sets the flag.
            this.SetValue(TabDragDropHelper.IsTabDragSourceProperty, true);
        }
        #endregion

        #region ---- Routed events ----
        public static readonly RoutedEvent TabItemClosingEvent = EventManager.RegisterRoutedEvent(
            "TabItemClosing", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(PanelTabItem));

        public static readonly RoutedEvent TabItemCollapsingEvent = EventManager.RegisterRoutedEvent(
            "TabItemCollapsing", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(PanelTabItem));

        public event RoutedEventHandler TabItemClosing
        {
            add { AddHandler(TabItemClosingEvent, value); }
            remove { RemoveHandler(TabItemClosingEvent, value); }
        }

        public event RoutedEventHandler TabItemCollapsing
        {
            add { AddHandler(TabItemCollapsingEvent, value); }
            remove { RemoveHandler(TabItemCollapsingEvent, value); }
        }
        #endregion

        #region ---- Dependency Properties ----
        /// <summary>
        /// Defaults to false, so a tab shows no close button unless this is set.
        /// </summary>
        public static readonly DependencyProperty TabItemDisplaysCloseButtonProperty =
            DependencyProperty.Register("TabItemDisplaysCloseButton", typeof(bool), typeof(PanelTabItem), new UIPropertyMetadata(false));

        public bool TabItemDisplaysCloseButton
        {
            get { return (bool)GetValue(TabItemDisplaysCloseButtonProperty); }
            set { SetValue(TabItemDisplaysCloseButtonProperty, value); }
        }
        #endregion

        #region ---- Overrides ----
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // If the template has no PART_CloseButton, or that part is not a ButtonBase, the tab
            // simply never raises TabItemClosing.
            ButtonBase closeButton = Template.FindName("PART_CloseButton", this) as ButtonBase;
            if (closeButton != null)
            {
                // The handler gives this tab as the source, not the button, so handlers see the
                // tab that is closing.
                closeButton.Click += (sender, e) => RaiseEvent(new RoutedEventArgs(TabItemClosingEvent, this));
            }
        }

        protected override void OnMouseDoubleClick(MouseButtonEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            RaiseEvent(new RoutedEventArgs(TabItemCollapsingEvent, this));
        }

        /// <summary>
        /// PanelTabControl hands each panel's bridge on as the content; the tab shows the bridge's
        /// element instead, while DataContext stays the bridge.
        /// </summary>
        protected override void OnContentChanged(Object oldContent, Object newContent)
        {
            IFrameworkObjectBridge bridge = newContent as IFrameworkObjectBridge;
            if (bridge != null)
            {
                // Setting Content runs this method again with the element, which is not a bridge,
                // so it goes to the base. If getElement returns null, the base gets null.
                // Returning here keeps the base from ever handling the bridge itself.
                this.Content = bridge.getElement();
                return;
            }
            base.OnContentChanged(oldContent, newContent);
        }
        #endregion
    }
}
