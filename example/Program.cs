// Example of the library's use. This program plays the native core's part: it gives a Dialog its
// bridge, adds a Label with a bridge of its own, and shows the dialog modally. Windows only.
using System;
using System.Windows;
using System.Windows.Input;

namespace Cyrofen.Painter.Framework.Win.Assembly.Example
{
    /// <summary>
    /// The plainest bridge: the values a view reads, and calls that do nothing.
    /// </summary>
    public class FrameworkBridge : IFrameworkObjectBridge
    {
        public long X { get; set; }
        public long Y { get; set; }
        public long FrameworkWidth { get; set; }
        public long FrameworkHeight { get; set; }
        public string Caption { get; set; }
        public object ToolTip { get; set; }
        public bool Enabled { get; set; } = true;
        public bool Visible { get; set; } = true;

        public void show() { }
        public void hide() { }
        public UIElement getElement() { return null; }
        public void create() { }
        public void moveAndSize(long inX, long inY, long inWidth, long inHeight) { }
    }

    /// <summary>
    /// The dialog's bridge: the button captions, and actions that print which button was
    /// pressed. Keys pass through unchanged.
    /// </summary>
    public class DialogBridge : FrameworkBridge, IDialogBridge
    {
        public string OkCaption { get { return "OK"; } }
        public string CancelCaption { get { return "Cancel"; } }
        public string OtherCaption { get { return "Other"; } }
        public bool IsCancelButtonVisible { get { return true; } }
        public bool IsOtherButtonVisible { get { return true; } }
        public bool IsSystemCloseable { get { return true; } }

        public void DoOkAction() { Console.WriteLine("OK pressed"); }
        public void DoCancelAction() { Console.WriteLine("Cancel pressed"); }
        public void DoOtherAction() { Console.WriteLine("Other pressed"); }
        public void DoKeyDown(ref Key key) { }
    }

    public static class Program
    {
        [STAThread]
        public static void Main()
        {
            Application application = new Application();

            Dialog dialog = new Dialog(new DialogBridge { Caption = "Example" });
            Label label = new Label(new FrameworkBridge { Caption = "A Label from the library, in a Dialog." });
            dialog.AddChild(label);
            label.moveAndSize(10, 10, 260, 20);
            dialog.moveAndSize(0, 0, 280, 40);

            dialog.ShowDialog();
        }
    }
}
