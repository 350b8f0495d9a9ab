/*
 * The answer chosen in the yes/no message box.
 */
namespace GraphicsUtility.App.UserControls.MessageBox;

public enum MessageBoxResult
{
    Yes,
    No
}
