using GraphicsUtility.ArchiveProtocol.Models;
using GraphicsUtility.App.ViewModels;

namespace GraphicsUtility.App.Models;

/// <summary>
/// Модель, заполняемая загрузчиком архива и передаваемая на страницу сборки графика
/// </summary>
public class ImportArchiveDeviceModel
{
    /// <summary>
    /// Архивное устройство
    /// </summary>
    public required ArchiveDeviceModel DeviceModel { get; init; }
    /// <summary>
    /// Параметры архивного устройства
    /// </summary>
    public required List<ArchiveDeviceParameterModel> ParameterModels { get; init; }
    /// <summary>
    /// Значения архивного устройства
    /// </summary>
    public required IReadOnlyCollection<ArchiveDeviceValue> Values { get; init; }
    /// <summary>
    /// Время старта архивных записей
    /// </summary>
    public string? StartTime { get; init; }
    /// <summary>
    /// Время обновления архивных записей
    /// </summary>
    public required FrequencyItem Frequency { get; init; }
    /// <summary>
    /// Использовать ли время из архива
    /// </summary>
    public required bool UseArchiveTime { get; init; }
    /// <summary>
    /// Можно ли использовать время из архива
    /// </summary>
    public required bool CanUseArchiveTime { get; init; }
}
