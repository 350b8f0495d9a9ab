namespace CalibrationUtilityTool.CommonResources.ViewModel
{
    /// <summary>
    /// Всплывающее уведомление: a title, a text and whether it reports a success.
    /// </summary>
    public class NotificationViewModel
    {
        public NotificationViewModel(string title, string text, bool isSuccess = false)
        {
            Title = title;
            Text = text;
            IsSuccess = isSuccess;
        }

        public string Title { get; }

        public string Text { get; }

        public bool IsSuccess { get; }
    }
}
