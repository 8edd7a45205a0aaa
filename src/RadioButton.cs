namespace Cyrofen.Painter.Framework.Win.Assembly
{
    using System.Windows;
    using Utility;

    /// <summary>
    /// A WPF custom RadioButton class
    /// Used for dynamically created custom RadioButton.
    /// </summary>
    public class RadioButton : System.Windows.Controls.RadioButton
    {
        /// <summary>
        /// Shared counter giving each instance a unique group name, so no two buttons exclude each
        /// other unless GroupName is reassigned.
        /// </summary>
        private static long sRadioButtonGroup;
        protected IFrameworkObjectBridge mBridge;

        public RadioButton(IFrameworkObjectBridge inBridge)
        {
            this.mBridge = inBridge;

            // Bindings are set up on Loaded rather than here because the element is not yet in a
            // tree during construction.
            this.Loaded += this.onLoaded;
            this.GroupName = (sRadioButtonGroup++).ToString();
        }

        //------------------------------
        //
        //  onLoaded()
        //
        //------------------------------
        /// <summary>
        /// OnLoaded implementation
        /// </summary>
        /// <date>   2015-07-29 </date>
        /// <param name="sender">   Reference to sender. </param>
        /// <param name="e">        Reference to event arg of RoutedEventArgs </param>
        public void onLoaded(object sender, RoutedEventArgs e)
        {
            // Initialize any bindings declared through XAML
            FrameworkDataBindingHelper.InitializeBindings(this, mBridge);
        }

        public void moveAndSize(long inX, long inY, long inWidth, long inHeight)
        {
            System.Windows.Controls.Canvas.SetLeft(this, inX);
            System.Windows.Controls.Canvas.SetTop(this, inY);
            // A negative width or height means position only; zero is still applied as a size.
            if (inWidth >= 0 && inHeight >= 0)
            {
                this.Width = inWidth;
                this.Height = inHeight;

            }
        }

    }
}
