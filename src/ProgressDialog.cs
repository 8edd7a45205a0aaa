namespace Cyrofen.Painter.Framework.Win.Assembly
{
    using System;
    using System.Threading;
    using System.Windows;
    using System.Windows.Interop;
    using System.Windows.Threading;

    /// <summary>
    /// Owns a progress window that lives on its own STA thread and dispatcher; every access to the
    /// window is marshalled through that dispatcher.
    /// </summary>
    public class ProgressDialog : IDisposable
    {
        private ProgressWindow progressWnd;
        private bool _disposed = false;

        /// <summary>
        /// Releases the resources
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases the unmanaged resources allocated and optionally the managed resources.
        /// </summary>
        /// <param name="disposing">if set to <c>true</c> [disposing].</param>
        protected virtual void Dispose(bool disposing)
        {
            if(!this._disposed)
            {
                // Closing must run on the window's own thread; the Closed handler then shuts down
                // that dispatcher, which ends the thread.
                if (disposing && this.progressWnd != null)
                {
                    // Captures the window in a local so the lambda does not read the field after
                    // it is set to null.
                    var window = this.progressWnd;
                    window.Dispatcher.Invoke(() => { window.Close(); }, DispatcherPriority.Normal);
                    this.progressWnd = null;
                }

                this._disposed = true;
            }
        }

        /// <summary>
        /// Creates the win32 modeless progress dialog box
        /// </summary>
        /// <param name="hwndOwner">The handle of the owner window.</param>
        public void Create(IntPtr hwndOwner)
        {
            // Only one window per instance; calling Create twice without disposing throws.
            if (this.progressWnd != null)
            {
                throw new InvalidOperationException("progressWnd expected to be null");
            }

            var windowCreatedEvent = new AutoResetEvent(false);

            var thread = new Thread(() =>
            {
                // Make sure progress window runs in its own thread so that it behave like modeless window
                SynchronizationContext.SetSynchronizationContext(new DispatcherSynchronizationContext(Dispatcher.CurrentDispatcher));
                // The window is built on the new thread, so its dispatcher is the one later Invoke
                // calls target.
                this.progressWnd = new ProgressWindow();
                WindowInteropHelper helper = new WindowInteropHelper(this.progressWnd);
                helper.Owner = hwndOwner;   // Make sure the progress window has an owner to center within

                // When the progress window closes, we destroy the thread and its message queue.
                this.progressWnd.Closed += (s, e) => Dispatcher.CurrentDispatcher.BeginInvokeShutdown(DispatcherPriority.Normal);

                // To know that we've got the window so that onwer doesn't accidentially destory a non-exist window
                windowCreatedEvent.Set();
                // Blocks this thread pumping messages until the dispatcher is shut down by the
                // Closed handler.
                Dispatcher.Run();
            });

            // WPF windows require an STA thread; starting without this would throw when the window
            // is created.
            thread.SetApartmentState(ApartmentState.STA);
            thread.Name = "Progress Wnd";
            thread.Priority = ThreadPriority.Normal;
            thread.Start();

            // Blocks the caller until the window exists, so progressWnd is set before any Begin or
            // Update call reads it.
            windowCreatedEvent.WaitOne();
        }

        /// <summary>
        /// Begins the progress.
        /// </summary>
        /// <param name="caption">The caption.</param>
        public void BeginProgress(string caption)
        {
            if (this.progressWnd != null)
            {
                // Synchronous so the window is visible before the caller continues its work.
                this.progressWnd.Dispatcher.Invoke(
                    () =>
                    {
                        progressWnd.BeginProgress(caption);
                        progressWnd.Show();
                    },
                    DispatcherPriority.Normal);
            }
        }

        /// <summary>
        /// Updates the progress.
        /// </summary>
        /// <param name="value">The fraction value.</param>
        public void UpdateProgress(float value)
        {
            if (this.progressWnd != null)
            {
                // Asynchronous so frequent updates do not stall the worker that reports them.
                this.progressWnd.Dispatcher.BeginInvoke(
                    new Action(() =>
                    {
                        progressWnd.UpdateProgress(value);
                    }),
                    DispatcherPriority.Normal);
            }
        }

        /// <summary>
        /// Updates the progress.
        /// </summary>
        /// <param name="caption">The caption.</param>
        public void UpdateProgress(string caption)
        {
            if (this.progressWnd != null)
            {
                this.progressWnd.Dispatcher.BeginInvoke(
                    new Action(() =>
                    {
                        progressWnd.UpdateProgress(caption);
                    }),
                    DispatcherPriority.Normal);
            }
        }

        /// <summary>
        /// Ends the progress.
        /// </summary>
        public void EndProgress()
        {
            // clear the caption
            if (this.progressWnd != null)
            {
                // Runs at Send priority so the caption clears ahead of queued Normal updates; the
                // window is then hidden, not closed, so it can be shown again.
                this.progressWnd.Dispatcher.Invoke(() => { this.progressWnd.UpdateProgress(""); }, DispatcherPriority.Send);
                this.progressWnd.Dispatcher.Invoke(() => { this.progressWnd.Visibility = Visibility.Collapsed; }, DispatcherPriority.Normal);
            }
        }
    }
}
