/*
 * Shows a timed notice window that slides in from the right screen edge, fades out, and then
 * reports its id through the handler passed in. The constructor sets colours, starts the slide-in
 * animation and the four-second hide timer together, then stores the close handler and close
 * button. Caption and message are only filled in after the slide-in finishes. Hiding runs either
 * from that timer or from the close button, and always ends by invoking the handler with WindowId
 * and closing the window.
 */
using System;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Input;
using Avalonia.Interactivity;
using Avalonia.Threading;
using GraphicsUtility.App.Constants;
using GraphicsUtility.App.Extensions;
using GraphicsUtility.App.Models.Enums;

namespace GraphicsUtility.App.UserControls.Notification;

public partial class NotificationBox : Window
{
    private readonly EventHandler<int> _closeHandler;
    private readonly Button _closeButton;
    private bool _isHiding;

    private readonly string _caption;
    private readonly string _text;

    public int WindowId { get; }

    public NotificationBox(int windowId, string caption, string text, NotificationType type, PixelPoint pos,
        EventHandler<int> closeHandler)
    {
        _caption = caption;
        _text = text;
        WindowId = windowId;

        InitializeComponent();
        // SetColor runs after InitializeComponent, so these brushes override any set in markup.
        SetColor(type);
        WindowId = windowId;
        Position = pos;
        Width = 0;
        Height = 137;
        AnimateApearing();
        SetHideTimer();
        _closeHandler = closeHandler;
        // If the named button is missing, the pointer handlers change a detached button.
        _closeButton = this.FindControl<Button>("closeNotificationButton") ?? new Button();
    }

    private void SetColor(NotificationType type)
    {
        switch (type)
        {
            case NotificationType.Error:
                Background = NotificationConstants.ErrorNotificationColor;
                Foreground = NotificationConstants.ErrorNotificationFontColor;
                break;
            case NotificationType.Default:
                Background = NotificationConstants.DefaultNotificationColor;
                Foreground = NotificationConstants.DefaultNotificationFontColor;
                break;
            case NotificationType.Warning:
                Background = NotificationConstants.WarnNotificationColor;
                Foreground = NotificationConstants.WarnNotificationFontColor;
                break;
            // Any unrecognised type gets the warning colours.
            default:
                Background = NotificationConstants.WarnNotificationColor;
                Foreground = NotificationConstants.WarnNotificationFontColor;
                break;
        }
    }

    private void SetHideTimer()
    {
        var timer = new DispatcherTimer
        {
            Interval = TimeSpan.FromSeconds(4)
        };
        timer.Tick += (_, _) =>
        {
            timer.Stop();
            HideNotification();
        };
        timer.Start();
    }

    /// <summary>
    /// Lowers opacity by 0.1 every 10 ms, so a fully visible window reaches zero after about ten to
    /// eleven ticks. Floating-point rounding can leave a tiny positive value after ten. The handler
    /// is invoked before Close.
    /// </summary>
    private void HideNotification()
    {
        if (_isHiding) return;
        _isHiding = true;
        var timer = new DispatcherTimer
        {
            Interval = TimeSpan.FromMilliseconds(10)
        };

        timer.Tick += (_, _) =>
        {
            Opacity -= 0.1;
            if (Opacity > 0) return;
            timer.Stop();
            Opacity = 0;
            _closeHandler.Invoke(this, WindowId);
            Close();
        };

        timer.Start();
    }

    /// <summary>
    /// Starts at the screen's right edge with zero width. Each 1 ms tick adds 40 to Width and 0.05
    /// to Opacity, and moves the left edge left by the current scaled width. At scale 1 it takes
    /// ten ticks to pass 397 (40, 80, … 400).
    /// </summary>
    private void AnimateApearing()
    {
        var screenWidth = WindowExtensions.GetSreenWidth();
        Position = new PixelPoint((int)screenWidth, Position.Y);
        Opacity = 0;
        Width = 0;

        var destSize = WindowExtensions.GetScreenScaledSize(397, 137);
        var timer = new DispatcherTimer
        {
            Interval = TimeSpan.FromMilliseconds(1)
        };
        timer.Tick += (_, _) =>
        {
            // Position is taken from Width before this tick's increment, so the window's placement
            // trails its size by one step.
            var currSize = WindowExtensions.GetScreenScaledSize(Width, 137);
            Position = new PixelPoint((int)(screenWidth - currSize.Width), Position.Y);
            Height = 137;
            Width += 40;

            if (Opacity < 1) Opacity += 0.05;

            if (Width < destSize.Width)
                return;
            // Snaps to exact final values, because the last step overshoots 397. Text is set only
            // now, so it appears at full width.
            timer.Stop();
            Opacity = 1;
            Width = 397;
            Height = 137;
            Position = new PixelPoint((int)(screenWidth - destSize.Width) - 1, Position.Y);
            SetCaption(_caption);
            SetContent(_text);
        };
        timer.Start();
    }

    private void SetCaption(string title)
    {
        var titleText = this.FindControl<TextBlock>("CaptionTextBlock") ?? new TextBlock();
        // Trimmed text is shown, and the untrimmed original becomes its tooltip.
        titleText.Text = title.Trim();
        ToolTip.SetTip(titleText, title);
    }

    private void SetContent(string content)
    {
        var contentText = this.FindControl<TextBlock>("ContentTextBlock") ?? new TextBlock();
        contentText.Text = content.Trim();
        ToolTip.SetTip(contentText, content);
    }

    /// <summary>
    /// The close button starts at opacity 0 in markup and is shown only while the pointer is over
    /// the window.
    /// </summary>
    private void InputElement_OnPointerEntered(object? sender, PointerEventArgs e)
    {
        _closeButton.Opacity = 1;
    }

    private void InputElement_OnPointerExited(object? sender, PointerEventArgs e)
    {
        _closeButton.Opacity = 0;
    }

    /// <summary>
    /// Uses the same fade as the timeout. The four-second timer keeps running.
    /// </summary>
    private void CloseNotificationButton_OnClick(object? sender, RoutedEventArgs e)
    {
        HideNotification();
    }
}
