using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Calibration.Configuration.TreeNodes;

namespace Calibration.Configuration.NodeParameters
{
	/// <summary>
	/// Выставочный прибор
	/// </summary>
	[Serializable]
	[DataContract]
	public class CalibrationDevice
	{
		/// <summary>
		/// Конструктор по умолчанию
		/// </summary>
		public CalibrationDevice()
		{ Parameters = new List<CalibrationParameter>(); }
		/// <summary>
		/// Ссылка на конфигурацию
		/// </summary>
		[ReadOnly(true)]
		[DataMember(Name = "id")]
		[XmlAttribute]
		public Guid Id { get; set; } = Guid.NewGuid();
		/// <summary>
		/// Тип устройства: ввод/вывод
		/// </summary>
		[XmlAttribute]
		[DataMember(Name = "d", EmitDefaultValue = false)]
		public TypeDirectionIO Direction { get; set; }
		/// <summary>
		/// Калибровочный тип - для вызова того или иного интерфейса (класса-обертки, обрабатывающего калибровку, например Шесть Точек)
		/// </summary>
		[XmlAttribute]
		[DataMember(Name = "cType")]
		public string CalibrationType { get; set; }
		/// <summary>
		/// Калибровочные параметры
		/// </summary>
		[DataMember(Name = "cParams")]
		[XmlArray(ElementName = "CalibrationParameters")]
		public List<CalibrationParameter> Parameters { get; set; }
		/// <summary>
		/// Номер устройства
		/// </summary>
		[XmlIgnore]
		[IgnoreDataMember]
		public int Number { get; set; }
	}

	/// <summary>
	/// Контрольная точка
	/// </summary>
	[Serializable]
	[DataContract]
	public class CheckPoint
	{
		/// <summary>
		/// Used only for deserialization.
		/// </summary>
		private CheckPoint() { }

		/// <summary>
		/// Конструктор с задаваемыми свойствами
		/// </summary>
		public CheckPoint(int key, float value)
		{
			// Number and Value are stored as given. The constructor does not check ranges,
			// duplicates or ordering.
			Number = key;
			Value = value;
		}

		/// <summary>
		///Номер
		/// </summary>
		[XmlAttribute]
		[DataMember(Name = "num")]
		public int Number { get; set; }

		/// <summary>
		/// Значение
		/// </summary>
		[XmlAttribute]
		[DataMember(Name = "val")]
		public float Value { get; set; }
	}
	/// <summary>
	/// Выставочный параметр
	/// </summary>
	[Serializable]
	[DataContract]
	public class CalibrationParameter
	{
		/// <summary>
		/// Конструктор по умолчанию
		/// </summary>
		public CalibrationParameter()
		{ CheckPoints = new List<CheckPoint>(); }
		/// <summary>
		/// Ссылка на конфигурацию
		/// </summary>
		[ReadOnly(true)]
		[DataMember(Name = "id")]
		[XmlAttribute]
		public Guid Id { get; set; } = Guid.NewGuid();

		/// <summary>
		/// Конфигурация
		/// </summary>
		[DataMember(Name = "cfg")]
		public ConfigurationCalibrationParameter Configuration { get; set; }
		/// <summary>
		/// Контрольные точки
		/// </summary>
		[DataMember(Name = "chkpts")]
		[XmlArray(ElementName = "CheckPoints")]
		public List<CheckPoint> CheckPoints { get; set; }
	}
}
