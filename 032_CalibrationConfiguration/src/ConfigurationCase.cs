using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Xml.Serialization;
using System.Runtime.Serialization;
using Calibration.Configuration.Communications;
using Calibration.Configuration.DataTypes;
using Calibration.Configuration.NodeOptions;
using Calibration.Configuration.Services;
using Calibration.Configuration.TreeNodes;

namespace Calibration.Configuration
{
	/// <summary>
	/// Конфигурация прибора, сложная
	/// </summary>
	[Serializable]
	[DataContract]
	public class ConfigurationCase
	{
		#region Не сохраняемые

		/// <summary>
		/// Имя
		/// </summary>
		[XmlAttribute]
		[IgnoreDataMember]
		public string Name { get; set; }
		/// <summary>
		/// Подсказка
		/// </summary>
		[XmlAttribute]
		[IgnoreDataMember]
		public string Tooltip { get; set; }
		///<summary>
		/// Тип протокола
		/// </summary>
		[XmlAttribute("Protocol")]
		[IgnoreDataMember]
		public string ProtocolType { get; set; }
		/// <summary>
		/// Прибор
		/// </summary>
		[XmlAttribute]
		[IgnoreDataMember]
		public string Dev { get; set; }
		/// <summary>
		/// Описание
		/// </summary>
		[XmlAttribute]
		[IgnoreDataMember]
		public string Description { get; set; }
		/// <summary>
		///  Порядок
		/// </summary>
		[XmlAttribute]
		[IgnoreDataMember]
		public int Order { get; set; }
		/// <summary>
		/// Тип конфигурации
		/// </summary>
		[XmlAttribute]
		[IgnoreDataMember]
		public TypeScenario Type { get; set; }

		#endregion
		/// <summary>
		/// Создает конфигурацию заранее инициализировав поля
		/// </summary>
		public static ConfigurationCase CreateCase()
		{
			return new ConfigurationCase()
			{
				Nodes = new List<Node>(),
				Services = new List<BaseService>()
			};
		}

		/// <summary>
		/// Связывает связные элементы 
		/// </summary>
		public void ReferenceInit()
		{
			// Only the first CalibrationService is searched. A refId with no matching device or
			// parameter gives null, and the setter then reads null.Id, so every stored refId must
			// match.
			foreach (var cd in Nodes.OfType<CatalogDevice>())
			{
				cd.CalibrationDevice = Services.OfType<CalibrationService>().First().Devices.FirstOrDefault(s => s.Id == cd.CalibrationDeviceRefId);
			}
			foreach (var cp in Nodes.OfType<CatalogParameter>())
			{
				cp.CalibrationParameter = Services.OfType<CalibrationService>().First().Devices.SelectMany(d => d.Parameters).FirstOrDefault(s => s.Id == cp.CalibrationParameterRefId);
			}			
		}
		/// <summary>
		/// Известные типы подсистем конфигурации
		/// </summary>
		public static Type[] KnownType => new[] {
			//DataTypes
			typeof(Enumeration),
			typeof(FixPoint),
			//TreeNodes
			typeof(CatalogParameter),
			typeof(CatalogChannel),
			typeof(CatalogDevice),
			typeof(Parameter),
			//Communication
			typeof(ModbusCommunication),
			typeof(JalmenexCommunication),
			//Options
			typeof(CoefBOption),
			typeof(CoefKOption),
			typeof(SignalOption),
			typeof(PresetOption),
			//Services
			typeof(CalibrationService),
			//NodeParameters
			typeof(NodeParameters.CalibrationDevice),
			typeof(NodeParameters.CalibrationParameter),
			typeof(ConfigurationCalibrationParameter),
			typeof(NodeParameters.CheckPoint)
		};
		/// <summary>
		///  Выставочные параметры и выставочные приборы (служит шаблоном для настройки устройств)
		/// </summary>
		[DataMember(Name="nodes")]
		[XmlArray(ElementName = "Nodes")]
		public List<Node> Nodes { get; set; } = new List<Node>();
		/// <summary>
		/// Доп службы выполняющиеся до подключения и после (например правка калибровочных коэффициентов)
		/// </summary>
		[DataMember(Name = "services")]
		[XmlArray(ElementName = "Services")]
		public List<BaseService> Services { get; set; } = new List<BaseService>();
	}
}
