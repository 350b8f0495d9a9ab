/*
 * Shows pop-up notifications with a caption and a text.
 */
namespace GraphicsUtility.App.Services;

public interface INotificationService
{
    void ShowError(string caption, string text);

    void ShowMessage(string caption, string text);
}
