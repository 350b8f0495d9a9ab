using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Runtime.Serialization;
using Calibration.Configuration.NodeParameters;

namespace Calibration.Configuration.Services
{
	/// <summary>
	/// Службы до и после подключения
	/// </summary>
	[Serializable]
	[XmlInclude(typeof(CalibrationService))]
	[DataContract]
	public abstract class BaseService
	{
		/// <summary>
		/// Имя
		/// </summary>
		[XmlAttribute]
		[IgnoreDataMember]
		public string Name { get; set; }
	}
	/// <summary>
	/// Калибровочная служба - конфигурация выставочных приборов
	/// </summary>
	[Serializable]
	[DataContract(Name = "calibSrv", Namespace = "config")]
	public class CalibrationService : BaseService
	{
		/// <summary>
		/// Калибровочные приборы
		/// </summary>
		[DataMember(Name = "devs")]
		[XmlArray("CalibrationDevices")]
		public List<CalibrationDevice> Devices { get; set; }
	}
}
