/*
 * Size of the expand button.
 */
namespace GraphicsUtility.App.Models.Enums;

public enum ButtonSize
{
    Small,
    Big
}
