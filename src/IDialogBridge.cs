using System.Windows.Input;

namespace Cyrofen.Painter.Framework.Win.Assembly
{
    /// <summary>
    /// Bridge for a dialog with OK, Cancel and an optional third button.
    /// </summary>
    public interface IDialogBridge : IFrameworkObjectBridge
    {
        string OkCaption { get; }
        string CancelCaption { get; }
        string OtherCaption { get; }
        bool IsCancelButtonVisible { get; }
        bool IsOtherButtonVisible { get; }
        bool IsSystemCloseable { get; }

        void DoOkAction();
        void DoCancelAction();
        void DoOtherAction();
        /// <summary>
        /// The key is passed by ref, so the core can replace it before the view goes on handling
        /// the key press.
        /// </summary>
        void DoKeyDown(ref Key key);
    }
}
