/*
 * Switches the interface culture.
 */
namespace GraphicsUtility.App.Services;

public interface ILocalizationService
{
    void SetCulture(string name);

    void SetDefaultCulture();
}
