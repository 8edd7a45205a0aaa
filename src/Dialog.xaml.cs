/*
 * Hosts bridge-driven content in a dialog window with OK, Cancel and an optional third button,
 * whose captions, visibility and content size are bound to the bridge. When the bridge reports
 * that the dialog cannot be closed by the system, a window hook swallows close messages and greys
 * the system menu's Close item until OK or Cancel clears the flag that blocks them. Key presses
 * that are not repeats and not aimed at a text box go to the bridge, and each button click calls
 * the bridge's matching action. Disposing releases the hooked window source.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Runtime.InteropServices;
using System.Windows.Data;

using Cyrofen.Painter.Framework.Win.Assembly.Utility;

namespace Cyrofen.Painter.Framework.Win.Assembly
{
    /// <summary>
    /// Interaction logic for Dialog.xaml
    /// </summary>
    public partial class Dialog : Window, IChildContainer, IDisposable, IAdornerDragSource
    {
    	private bool _disposed;
    	protected HwndSource _hwndSource;
    	/// <summary>
    	/// Starts true and is cleared only by OK or Cancel; while it is true, the hook swallows
    	/// WM_CLOSE and the close button is routed to the cancel path.
    	/// </summary>
    	protected bool _systemClosed;

    	protected IDialogBridge mBridge;

    	const uint MF_BYCOMMAND = 0x00000000;
    	const uint MF_GRAYED = 0x00000001;
    	const uint MF_ENABLED = 0x00000000;

    	const uint SC_CLOSE = 0xF060;

    	const int WM_SHOWWINDOW = 0x00000018;
        const int WM_CLOSE = 0x0010;

        [DllImport("user32.dll")]
    	private static extern IntPtr GetSystemMenu(IntPtr hWnd, bool bRevert);

    	[DllImport("user32.dll")]
    	private static extern bool EnableMenuItem(IntPtr hMenu, uint uIDEnableItem, uint uEnable);

        public Dialog(IFrameworkObjectBridge inBridge)
        {
        	//Mark the default is to not be able to close
        	_systemClosed = true;

        	mBridge = inBridge as IDialogBridge;
            DataContext = mBridge;
       		
            InitializeComponent();
            
            //initialize data binding.
            FrameworkDataBindingHelper.InitializeBindings(this, mBridge);
            
            okButton.SetBinding(ContentControl.ContentProperty, new Binding { Source = mBridge, Path = new PropertyPath( "OkCaption" ), Mode = BindingMode.OneWay });
            cancelButton.SetBinding(ContentControl.ContentProperty, new Binding { Source = mBridge, Path = new PropertyPath("CancelCaption"), Mode = BindingMode.OneWay });
            // BooleanToVisibilityConverter maps false to Collapsed, so a hidden Cancel or Other
            // button takes no space in the layout.
            cancelButton.SetBinding(Button.VisibilityProperty, new Binding { Source = mBridge, Path = new PropertyPath("IsCancelButtonVisible"), Mode = BindingMode.OneWay, 
                                                                             Converter = new System.Windows.Controls.BooleanToVisibilityConverter() });
            otherButton.SetBinding(ContentControl.ContentProperty, new Binding { Source = mBridge, Path = new PropertyPath("OtherCaption"), Mode = BindingMode.OneWay });
            otherButton.SetBinding(Button.VisibilityProperty, new Binding { Source = mBridge, Path = new PropertyPath("IsOtherButtonVisible"), Mode = BindingMode.OneWay,
                Converter = new System.Windows.Controls.BooleanToVisibilityConverter()});

            contentArea.SetBinding(Canvas.WidthProperty, new Binding { Source = mBridge, Path = new PropertyPath("FrameworkWidth"), Mode = BindingMode.OneWay });
            contentArea.SetBinding(Canvas.HeightProperty, new Binding { Source = mBridge, Path = new PropertyPath("FrameworkHeight"), Mode = BindingMode.OneWay });

            AddHandler(Keyboard.KeyDownEvent, new System.Windows.Input.KeyEventHandler(KeyDownHandler));

			// Clearing the bindings on Closing detaches the window from the bridge's properties as
			// the window goes away.
			Closing += (sender, e) =>
			{
				BindingOperations.ClearAllBindings(this);
			};
        }

        #region IDisposable implementation

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize( this );
        }

        /// <summary>
        /// The disposed flag makes repeat calls do nothing, and the window source is released only
        /// when disposing is true, meaning an explicit Dispose call.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    if(_hwndSource != null)
                    {
                        _hwndSource.Dispose();
                    	_hwndSource = null;
                    }
                }

                _disposed = true;
            }
        }
        
        #endregion

        #region Overrides

        protected override void OnSourceInitialized(EventArgs e)
        {
        	base.OnSourceInitialized(e);
        	
        	//add our hook to restrict our close actions
        	if(mBridge != null && !mBridge.IsSystemCloseable)
        	{
        		// The hook is installed here because the native window handle exists only once the
        		// source is initialized; a closeable dialog gets no hook and closes normally.
        		_hwndSource = PresentationSource.FromVisual(this) as HwndSource;
        		if(_hwndSource != null)
        			_hwndSource.AddHook(new HwndSourceHook(hwndSourceHook));
        	}
         }

        private IntPtr hwndSourceHook(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            switch (msg)
            {
            case WM_CLOSE:
            	// Setting handled stops WM_CLOSE from reaching default processing, so the window
            	// stays open; once OK or Cancel has cleared the flag, the message passes through.
            	if(_systemClosed)	//mark it handled and don't close if system closed
            		handled = true;
                break;
            case WM_SHOWWINDOW:
            	{
            		// Greying SC_CLOSE each time the window is shown disables the Close entry of
            		// the system menu.
            		IntPtr hMenu = GetSystemMenu(hwnd, false);
            		if(hMenu != IntPtr.Zero)
            		{
            			EnableMenuItem(hMenu, SC_CLOSE, MF_GRAYED);
            		}
            	}
            	break;
            }
            return IntPtr.Zero;
        }
        #endregion
        
		private void KeyDownHandler(object sender, KeyEventArgs e)
		{
			// Repeats are dropped so that a held key reaches the bridge only once.
			if(e.IsRepeat)
				return;
			
			//ignore key events raised by text controls
			if(System.Windows.Input.Keyboard.FocusedElement as System.Windows.Controls.TextBox != null)
			{
				return;
			}
			
			Key lKey = e.Key;
			mBridge.DoKeyDown(ref lKey);
		}
		
		#region Interface methods

		public void setDefaultOk()
		{
			okButton.IsDefault = true;
			cancelButton.IsDefault = false;
		}

		public void setDefaultCancel()
		{
			okButton.IsDefault = false;
			cancelButton.IsDefault = true;
		}

		public void enableOKButton()
		{
			okButton.IsEnabled = true;
		}

		public void disableOKButton()
		{
			okButton.IsEnabled = false;
		}

		public bool isOKButtonEnabled()
		{
			return okButton.IsEnabled;
		}

		#endregion

		#region IChildContainer implementation

        public void AddChild(UIElement child)
        {
        	contentArea.Children.Add( child );
        }
        
        public void RemoveChild( UIElement child )
        {
        	contentArea.Children.Remove( child );
        }
        
        public int ChildCount
        {
        	get { return contentArea.Children.Count; }
        }
        
        public UIElement GetChild( int index )
        {
        	return contentArea.Children[index];
        }

		#endregion
		
		#region IFrameworkObject implementation

		public void moveAndSize(long inX, long inY, long inWidth, long inHeight)
		{
			// The position arguments leave the window where it is; only the content area takes the
			// new size.
			contentArea.Width = inWidth;
			contentArea.Height = inHeight;
		} 
		#endregion

		#region Event handlers

		private void okButton_Click(object sender, RoutedEventArgs e)
		{
			// The flag is cleared first so that any close message that follows gets past the hook.
			_systemClosed = false;
			
			// DialogResult may only be set while the window runs modally under ShowDialog, which
			// is when the dispatcher reports the thread as modal; setting it there also closes the
			// window.
			if (System.Windows.Interop.ComponentDispatcher.IsThreadModal)
			{
				DialogResult = true;
			}

            mBridge.DoOkAction();
		}

		private void cancelButton_Click(object sender, RoutedEventArgs e)
		{
			_systemClosed = false;
			mBridge.DoCancelAction();
		}

		private void otherButton_Click(object sender, RoutedEventArgs e)
		{
			mBridge.DoOtherAction();
		}
		
		/// <summary>
		/// A close press counts as Cancel only while the flag is still set, that is, before OK or
		/// Cancel has run; the cancel handler does not read the null arguments.
		/// </summary>
		private void closeButton_Click( object sender, EventArgs e )
		{
			if(_systemClosed)
			{
				cancelButton_Click( null, null );
			}
		}

		#endregion
    }
}
