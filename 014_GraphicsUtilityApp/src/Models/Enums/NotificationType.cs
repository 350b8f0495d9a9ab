/*
 * Level of a pop-up notification, which picks its colours.
 */
namespace GraphicsUtility.App.Models.Enums;

public enum NotificationType
{
    Default,
    Error,
    Warning
}
