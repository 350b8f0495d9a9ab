using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Calibration.Configuration.NodeOptions
{
	/// <summary>
	/// Коэффициент
	/// </summary>
	[Serializable]
	[DataContract]
	[XmlInclude(typeof(CoefBOption))]
	[XmlInclude(typeof(CoefKOption))]
	public abstract class CoefOption : NodeOption
	{
		/// <summary>
		/// Номер сегмента
		/// </summary>
		[XmlAttribute]
		[DataMember(Name ="sgmt")]
		public int Segment { get; set; }
	}

	/// <summary>
	/// Смещение
	/// </summary>
	[Serializable]
	[DataContract(Name = "coefB", Namespace = "config")]
	public class CoefBOption : CoefOption
	{
	}
}
