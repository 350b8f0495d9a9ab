using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Calibration.Configuration.NodeOptions;

namespace Calibration.Configuration.TreeNodes
{
	/// <summary>
	/// Каталог. Узел для формирования групп
	/// </summary>
	[Serializable]
	[DataContract]
	public abstract class Catalog : Node
	{
		/// <summary>
		/// Не использовать напрямую
		/// </summary>
		protected Catalog() { }

		/// <summary>
		/// Базовый конструктор
		/// </summary>
		/// <param name="id">id</param>
		/// <param name="paranetId">id родителя</param>
		public Catalog(int id, int paranetId) : base(id, paranetId){}
	}
	/// <summary>
	/// Каталог параметров
	/// </summary>
	[Serializable]
	[DataContract(Name = "catPar", Namespace = "config")]
	public class CatalogParameter : Catalog
	{
		/// <summary>
		/// Конструктор
		/// </summary>
		/// <param name="id">id</param>
		/// <param name="paranetId">id родителя</param>
		public CatalogParameter(int id, int paranetId) : base(id, paranetId) { }

		/// <summary>
		/// Parameterless constructor for deserialization. It leaves Options unset, so the
		/// serializer supplies the list.
		/// </summary>
		private CatalogParameter() { }

		/// <summary>
		/// Not serialized. Only CalibrationParameterRefId is stored, and ReferenceInit restores
		/// this field after loading.
		/// </summary>
		private NodeParameters.CalibrationParameter _calibrationParameter;

		/// <summary>
		/// Ссылка на конфигурацию параметра
		/// </summary>
		[XmlAttribute]
		[DataMember(Name = "refId")]
		public System.Guid CalibrationParameterRefId { get; set; }

		/// <summary>
		///Калибровочный параметр
		/// </summary>
		[XmlIgnore]
		[IgnoreDataMember]
		public NodeParameters.CalibrationParameter CalibrationParameter
		{
			get => _calibrationParameter;
			set
			{
				_calibrationParameter = value;
				// Keeps the stored refId in step with the object. Assigning null throws here.
				CalibrationParameterRefId = value.Id;
			}
		}

		/// <summary>
		/// Кол-во
		/// </summary>
		[XmlAttribute]
		[DataMember(Name = "num")]
		public int Number { get; set; } = 1;

		/// <summary>
		/// Получить с параметрами  из шаблона
		/// </summary>
		public override Node CreateFromTemplate(int id, int paranetId)
		{
			// The copy gets a new Options list that holds the same NodeOption instances, and it
			// points at the same CalibrationParameter. A template with no parameter throws in the
			// setter.
			return new CatalogParameter(id, paranetId)
			{
				Name = Name,
				Number = Number,
				Options = new List<NodeOption>(Options),
				CalibrationParameter = CalibrationParameter
			};
		}
	}
	/// <summary>
	/// Каталог Устройства
	/// </summary>
	[Serializable]
	[DataContract(Name = "catDev", Namespace = "config")]
	public class CatalogDevice : Catalog
	{
		/// <summary>
		/// Конструктор
		/// </summary>
		/// <param name="id">id</param>
		/// <param name="paranetId">id родителя</param>
		public CatalogDevice(int id, int paranetId) : base(id, paranetId) { }

		private CatalogDevice() { }

		/// <summary>
		/// Not serialized. Only CalibrationDeviceRefId is stored, and ReferenceInit restores this
		/// field.
		/// </summary>
		private NodeParameters.CalibrationDevice _calibrationDevice;
		/// <summary>
		/// Ссылка на нелокализированную конфигурцию калибровочного устройства
		/// </summary>
		[XmlAttribute]
		[DataMember(Name = "refId")]
		public System.Guid CalibrationDeviceRefId { get; set; }

		/// <summary>
		///Калибровочное устройство
		/// </summary>
		[XmlIgnore]
		[IgnoreDataMember]
		public NodeParameters.CalibrationDevice CalibrationDevice
		{
			get => _calibrationDevice;
			set
			{
				_calibrationDevice = value;
				// Keeps the stored refId in step with the object. Assigning null throws here.
				CalibrationDeviceRefId = value.Id;
			}
		}

		/// <summary>
		/// Кол-во
		/// </summary>
		[XmlAttribute]
		[DataMember(Name = "num")]
		public int Number { get; set; } = 1;

		/// <summary>
		/// Получить с параметрами  из шаблона
		/// </summary>
		public override Node CreateFromTemplate(int id, int paranetId)
		{
			// The copy shares the CalibrationDevice and the NodeOption instances with the
			// template. Only the Options list itself is new.
			return new CatalogDevice(id, paranetId)
			{
				Name = Name,
				Number = Number,
				Options = new List<NodeOption>(Options),
				CalibrationDevice = CalibrationDevice
			};
		}
	}
	/// <summary>
	/// Каталог Каналы
	/// </summary>
	[Serializable]
	[DataContract(Name ="catCh", Namespace = "config")]
	public class CatalogChannel : Catalog
	{
		/// <summary>
		/// Конструктор
		/// </summary>
		/// <param name="id">id</param>
		/// <param name="paranetId">id родителя</param>
		public CatalogChannel(int id, int paranetId) : base(id, paranetId) { }
		private CatalogChannel() { }
		/// <summary>
		/// Кол-во
		/// </summary>
		[XmlAttribute]
		[DataMember(Name ="num")]
		public int Number { get; set; } = 1;

		/// <summary>
		/// Получить с параметрами  из шаблона
		/// </summary>
		public override Node CreateFromTemplate(int id, int paranetId)
		{
			// Same shallow copy as the other catalogs: a new list, the same option objects.
			return new CatalogChannel(id, paranetId)
			{
				Name = Name,
				Number = Number,
				Options = new List<NodeOption>(Options)
			};
		}
	}
}
