using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Calibration.Configuration
{
	/// <summary>
	/// Конфигурация выставочного параметра
	/// </summary>
	[Serializable]
	[DataContract]
	public class ConfigurationCalibrationParameter
	{
		/// <summary>
		/// Имя из документации
		/// </summary>
		[XmlAttribute]
		[DataMember(Name = "n")]
		public string Name { get; set; }
		/// <summary>
		/// Единица измерения
		/// </summary>
		[DataMember(Name = "unt")]
		[XmlAttribute("UnitPoint")]
		public string Unit { get; set; }

		/// <summary>
		///Проверка на равенство
		/// </summary>
		public override bool Equals(object obj)
		{
			// Equality looks only at Name. Two instances with the same Name and different Unit are
			// equal.
			if (obj is ConfigurationCalibrationParameter config)
				return Equals(config);
			return false;
		}
		/// <summary>
		///Проверка на равенство с ConfigurationCalibrationParameter
		/// </summary>
		protected bool Equals(ConfigurationCalibrationParameter other)
		{
			// Ordinal comparison. Two null names are equal.
			return string.Equals(Name, other.Name);
		}

	}
}
