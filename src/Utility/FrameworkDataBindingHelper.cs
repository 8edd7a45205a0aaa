namespace Cyrofen.Painter.Framework.Win.Assembly.Utility
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Data;

    /// <summary>
    /// Binds the properties that every view shares to its bridge: IsEnabled, ToolTip and, where the
    /// element has a text of its own, Caption.
    /// </summary>
    public static class FrameworkDataBindingHelper
    {
        /// <summary>
        /// Caption goes into the Text of a TextBlock, the Title of a Window and the Content of a
        /// button, never into the Content of a UserControl or Window, which hold the view itself.
        /// A null bridge binds nothing.
        /// </summary>
        public static void InitializeBindings(FrameworkElement element, IFrameworkObjectBridge bridge)
        {
            if (bridge == null)
            {
                return;
            }

            Bind(element, UIElement.IsEnabledProperty, bridge, "Enabled");
            Bind(element, FrameworkElement.ToolTipProperty, bridge, "ToolTip");

            if (element is TextBlock)
            {
                Bind(element, TextBlock.TextProperty, bridge, "Caption");
            }
            else if (element is Window)
            {
                Bind(element, Window.TitleProperty, bridge, "Caption");
            }
            else if (element is ButtonBase)
            {
                Bind(element, ContentControl.ContentProperty, bridge, "Caption");
            }
        }

        private static void Bind(FrameworkElement element, DependencyProperty property, IFrameworkObjectBridge bridge, string path)
        {
            element.SetBinding(property, new Binding { Source = bridge, Path = new PropertyPath(path), Mode = BindingMode.OneWay });
        }
    }
}
