namespace Cyrofen.Painter.Framework.Win.Assembly
{
    /// <summary>
    /// Bridge for the gradient editor; sliders are identified by index and positions are given as
    /// ints.
    /// </summary>
    public interface IEditGradientBridge : IFrameworkObjectBridge
    {
        void OnDeleteButtonDown();
        void OnLeftArrowButtonDown();
        void OnRightArrowButtonDown();
        void OnHomeButtonDown();
        void OnEndButtonDown();
        void OnTabButtonDown();
        void OnSliderSelected(int sliderIndex);
        void OnSliderMoved(int sliderIndex, int sliderPosition);
        /// <summary>
        /// optionKeyPressed passes the state of a modifier key to the core when a slider is added.
        /// </summary>
        void OnSliderAdded(int sliderPosition, bool optionKeyPressed);
        void OnIndicatorSelected(int indicatorIndex);
        
        void Render(string input);
    }
}
