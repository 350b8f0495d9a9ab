namespace Jalmenex.CommonConfiguration.Interfaces {
    /// <summary>
    /// Методы необходимые для работы с значениями параметров в GUI конфигуратора
    /// </summary>
    public interface IDefaultValueManager
    {
        /// <summary>
        /// Получить значение по его имени.
        /// </summary>
        /// <param name="name">Имя значения</param>
        /// <returns>Значение</returns>
        object TypeNameToValue(string name);
    }
}
