using System;

namespace Configurer.CommonObjects.Services
{
    /// <summary>
    /// Класс хранит информацию о временных параметрах устройства
    /// </summary>
    public class DeviceTimeInfo
    {
        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="dateTime">Дата и время</param>
        /// <param name="timeZone">Временная зона</param>
        public DeviceTimeInfo(DateTime dateTime, TimeZoneInfo timeZone)
        {
            // Stores the time and its zone as given. No conversion between them happens here.
            DateTime = dateTime;
            TimeZone = timeZone;
        }

        public DateTime DateTime { get; private set; }

        public TimeZoneInfo TimeZone { get; private set; }
    }
}
