using System;
using System.Runtime.Serialization;
using Calibration.Configuration.DataTypes;

namespace Calibration.Configuration
{
	/// <summary>
	/// Метаданные ConfigurationCase 
	/// </summary>
	[Serializable]
	[DataContract]
	public class ConfigurationCaseMetadata
	{
		/// <summary>
		/// Имя
		/// </summary>
		[DataMember(Name = "n")]
		public string Name { get; set; }
		/// <summary>
		/// Подсказка
		/// </summary>
		[DataMember(Name = "tt")]
		public string Tooltip { get; set; }
		/// <summary>
		/// Тип
		/// </summary>
		[DataMember(Name = "t", EmitDefaultValue = false)]
		public TypeScenario Type { get; set; }
		/// <summary>
		/// ТипПротокола
		/// </summary>
		[DataMember(Name = "prt")]
		public string ProtocolType { get; set; }
		/// <summary>
		/// Прибор
		/// </summary>
		[DataMember(Name = "dev")]
		public string Dev { get; set; }
		/// <summary>
		/// Описание
		/// </summary>
		[DataMember(Name = "dsc")]
		public string Description { get; set; }
		/// <summary>
		/// Порядок
		/// </summary>
		[DataMember(Name = "ord")]
		public int Order { get; set; } = 500;
	}
}
