namespace Cyrofen.Painter.Framework.Win.Assembly
{
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for ProgressDialog.xaml
    /// </summary>
    internal partial class ProgressWindow : Window
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ProgressWindow"/> class.
        /// </summary>
        public ProgressWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Begin the progress with the initial caption
        /// </summary>
        /// <param name="inCaption"> The caption for the progress</param>
        public void BeginProgress(string inCaption)
        {
            // Resets the range to 0..1 so later fraction updates map directly onto the bar; a new
            // caption always starts the bar empty.
            this.PART_Text.Text = inCaption;
            this.PART_ProgressBar.Minimum = 0.0f;
            this.PART_ProgressBar.Maximum = 1.0f;
            this.PART_ProgressBar.Value = 0.0f;
        }

        /// <summary>
        /// Update the progress bar with fraction number
        /// </summary>
        /// <param name="inFrac">The fraction number value</param>
        public void UpdateProgress(float inFrac)
        {
            // Expects a fraction in 0..1, for example 0.25 fills a quarter of the bar; the
            // ProgressBar clamps values outside its range.
            this.PART_ProgressBar.Value = inFrac;
        }

        /// <summary>
        /// Update the progress bar with caption
        /// </summary>
        /// <param name="inCaption">The caption to update with</param>
        public void UpdateProgress(string inCaption)
        {
            // A caption change also restarts the bar at zero, so a fraction sent before the
            // caption is lost.
            this.PART_Text.Text = inCaption;
            this.PART_ProgressBar.Minimum = 0.0f;
            this.PART_ProgressBar.Maximum = 1.0f;
            this.PART_ProgressBar.Value = 0.0f;
        }
    }
}
