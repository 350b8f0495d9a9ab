namespace Jalmenex.CommonConfiguration.Services {
    /// <summary>
    /// Сервис для обновления прошивки узла
    /// </summary>
    public abstract class FirmwareService : BaseService {
    }
}
