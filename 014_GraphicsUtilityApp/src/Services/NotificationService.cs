/*
 * Shows pop-up notification windows stacked upward from the bottom-right corner of the screen and
 * keeps the open ones in a list. The id and position of a new window are worked out from that list,
 * and the window is built, added and shown, on the UI thread, and its close callback takes it back
 * out of the list.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Avalonia;
using Avalonia.Threading;
using GraphicsUtility.App.Extensions;
using GraphicsUtility.App.Models.Enums;
using GraphicsUtility.App.UserControls.Notification;

namespace GraphicsUtility.App.Services
{
    public class NotificationService : INotificationService
    {
        private readonly List<NotificationBox> _visibleNotifications = [];
        private readonly Dictionary<int, int> _occupiedY = new();

        public void ShowError(string caption, string text)
        {
            ShowNotification(caption, text, NotificationType.Error);
        }

        public void ShowMessage(string caption, string text)
        {
            ShowNotification(caption, text, NotificationType.Default);
        }

        private void ShowNotification(string caption, string text, NotificationType type)
        {
            // Not awaited, so ShowError and ShowMessage return before the window exists.
            Dispatcher.UIThread.InvokeAsync(() =>
            {
                var windowId = GetNotificationBoxId();
                var position = GetPosition();
                _occupiedY[windowId] = position.Y;

                var notificationBox = new NotificationBox(windowId, caption, text, type, position, OnClose);

                _visibleNotifications.Add(notificationBox);

                notificationBox.Show();
                notificationBox.Topmost = true;
                notificationBox.ShowInTaskbar = false;

                return Task.CompletedTask;
            });
        }

        private void OnClose(object? sender, int closedWindowId)
        {
            var closedWindow = _visibleNotifications.FirstOrDefault(n => n.WindowId == closedWindowId);
            if (closedWindow != null)
            {
                _visibleNotifications.Remove(closedWindow);
            }

            _occupiedY.Remove(closedWindowId);
        }

        private int GetNotificationBoxId()
        {
            var lastWindow = _visibleNotifications.LastOrDefault();

            if (lastWindow == null)
            {
                // Ids continue from the newest open window: with windows 1 and 2 open the next is
                // 3, and once all are closed numbering restarts at 1.
                return 1;
            }

            return lastWindow.WindowId + 1;
        }

        private PixelPoint GetPosition()
        {
            var screenScaledSize = WindowExtensions.GetScreenScaledSize(397, 137);
            var screenSize = WindowExtensions.GetScreenSize();

            var xPosition = screenSize.Width - screenScaledSize.Width;
            // Each open window takes one slot of scaled height plus 13 pixels, and the new window
            // goes in the lowest free slot: with the two lowest taken, y is the screen height minus
            // three slots.
            var slotHeight = screenScaledSize.Height + 13;
            var slot = 1;
            while (_occupiedY.ContainsValue(screenSize.Height - slot * slotHeight))
            {
                slot++;
            }

            var yPostion = screenSize.Height - slot * slotHeight;

            var position = new PixelPoint(xPosition, yPostion);

            return position;
        }
    }
}
