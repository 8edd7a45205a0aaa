namespace Cyrofen.Painter.Framework.Win.Assembly
{
    using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Media;
    using Cyrofen.Painter.Framework.Win.Assembly.Utility;

    /// <summary>
    /// Text label whose bindings are set up on Loaded and whose colour follows IsEnabled.
    /// </summary>
    public class Label : TextBlock 
    {
        
        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public Label(IFrameworkObjectBridge inBridge)
        {        
            mBridge = inBridge;
            
            //Add an event handler to initialize the binding
            this.Loaded += new RoutedEventHandler(onLoaded);
            this.IsEnabledChanged += OnEnabledChanged;
        }

        private void OnEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Enabled text is black; disabled text uses the system grey text brush.
            if (IsEnabled)
            {
                this.Foreground = Brushes.Black;
            }
            else
            {
                this.Foreground = SystemColors.GrayTextBrush;
            }
        }
        #endregion
        #region Methods

        /// <summary>
        /// onLoaded call back method
        /// </summary>
        public void onLoaded(object sender, RoutedEventArgs e)
        {
            // Bindings are set up on Loaded rather than in the constructor.
            FrameworkDataBindingHelper.InitializeBindings(this, mBridge);
        }

		/// <summary>
		/// Zero is a valid size here, so only a negative width or height leaves the size unchanged.
		/// </summary>
		public void moveAndSize(long inX, long inY, long inWidth, long inHeight)
		{
			//Set the position of the control
			Canvas.SetLeft(this, inX);
			Canvas.SetTop(this, inY);

			//If the width and height are larger than -1, set the size
			if (inWidth >= 0 && inHeight >= 0)
			{
				this.Width = inWidth;
				this.Height = inHeight;
			}//if
		}//moveAndSize
        #endregion

        #region Members
        protected IFrameworkObjectBridge mBridge;
        #endregion
    }
}
