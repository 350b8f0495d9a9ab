using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Calibration.Configuration.Communications;
using Calibration.Configuration.NodeOptions;

namespace Calibration.Configuration.TreeNodes
{
	/// <summary>
	/// Узел в дереве параметров
	/// </summary>
	[Serializable]
	[DataContract]
	[XmlInclude(typeof(Parameter))]
	[XmlInclude(typeof(CatalogDevice))]
	[XmlInclude(typeof(CatalogChannel))]
	[XmlInclude(typeof(CatalogParameter))]
	public abstract class Node : INotifyPropertyChanged
	{
		private string _name;

		/// <inheritdoc />
		protected Node() { }

		/// <summary>
		/// Параметризированный конструктор
		/// </summary>
		/// <param name="treeId">id дерева</param>
		/// <param name="treeParentId">id родителя</param>
		protected Node(int treeId, int treeParentId)
		{
			// Nodes form a tree through ids: TreeParentId names the parent's TreeId, and a value
			// of 0 or less ends the upward walk in NodeExtension.
			TreeId = treeId;
			TreeParentId = treeParentId;
			Options = new List<NodeOption>();
		}

		/// <summary>
		///  Отображемой имя узла
		/// </summary>
		[DataMember(Name="n")]
		[XmlAttribute]
		public string Name
		{
			get => _name;
			set
			{
				_name = value;
				// Raised on every assignment, even when the value does not change.
				OnPropertyChanged(nameof(Name));
			}
		}

		/// <summary>
		/// Id узла в дереве
		/// </summary>
		[XmlAttribute]
		[Browsable(false)]
		[DataMember(Name ="tId")]
		public int TreeId { get; set; }

		/// <summary>
		/// Ссылка на id родителя в дереве
		/// </summary>
		[XmlAttribute]
		[Browsable(false)]
		[DataMember(Name ="tpId")]
		public int TreeParentId { get; set; }

		/// <summary>
		///  Доп параметры узла
		/// </summary>
		//Доп.параметры
		[DataMember(Name = "opts")]
		[XmlArray(ElementName = "Options")]
		[Browsable(false)]
		public List<NodeOption> Options { get; set; }

		/// <summary>
		/// Вывод строки
		/// </summary>
		public override string ToString()
		{
			return Name;
		}
		/// <summary>
		/// Получить с параметрами  из шаблона
		/// </summary>
		public abstract Node CreateFromTemplate(int id, int paranetId);

		/// <summary>
		/// Событие об изменении свойства
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;
		/// <summary>
		/// Выполняет действия по событию о изменении свойства
		/// </summary>
		protected virtual void OnPropertyChanged(string propertyName)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}
	}
	/// <summary>
	/// Параметр
	/// </summary>
    [Serializable]
	[DataContract(Name = "par", Namespace = "config")]
	public class Parameter : Node
	{
		/// <summary>
		/// Конструктор
		/// </summary>
		/// <param name="id">id</param>
		/// <param name="paranetId">id родителя</param>
		/// <param name="valueType">Тип данных</param>
		public Parameter(int id, int paranetId, string valueType = "") : base(id, paranetId)
		{
			Options = new List<NodeOption>();
			_valueType = valueType;
		}
		private Parameter()
		{
			Options = new List<NodeOption>();
		}

		private string _valueType;
		/// <summary>
		///  Тип значения - FixPoint и Enumeration определены по умолчанию
		/// </summary>
		[DataMember(Name = "vt")]
		public string ValueType
		{
			get => _valueType;
			set => _valueType = value;
		}

		private string _desiredView;
		/// <summary>
		/// Вид в визуальном представлении - свойства из прибора и формы
		/// </summary>
		[DataMember(Name = "dv", EmitDefaultValue = false)]
		public string DesiredView
		{
			get => _desiredView;
			set => _desiredView = value;
		}

		private Object _defaultValue;
		/// <summary>
		/// Значение по умолчанию
		/// </summary>
		[DataMember(Name = "defV")]
		public Object DefaultValue
		{
			get => _defaultValue;
			set => _defaultValue = value;
		}

		/// <summary>
		/// Kept only in memory: neither the JSON nor the XML serializer writes it.
		/// </summary>
		private Object _backuoValue;
		/// <summary>
		/// Бэкап
		/// </summary>
		[XmlIgnore]
		[IgnoreDataMember]
		public Object BackupValue
		{
			get => _backuoValue;
			set => _backuoValue = value;
		}
		//Связь
		/// <summary>
		/// Работа с модбас
		/// </summary>
		[DataMember(Name = "com")]
		public NodeCommunication Communication { get; set; }

		/// <summary>
		/// Получить с параметрами  из шаблона
		/// </summary>
		public override Node CreateFromTemplate(int id, int paranetId)
		{
			Object DefClone;
			// DefaultValue must not be null. A class value other than string is copied through a
			// constructor taking an instance of its own type, so that type needs one. Value types
			// and strings are used as they are.
			if (DefaultValue.GetType().IsClass && DefaultValue.GetType() != typeof(String))
			{
				DefClone = Activator.CreateInstance(DefaultValue.GetType(), DefaultValue);

			}
			else DefClone = DefaultValue;
			// DesiredView is reset to None, not copied. Communication is cloned, while the options
			// are the template's own instances in a new list.
			return new Parameter(id, paranetId)
			{
				DefaultValue = DefClone,
				Communication = (NodeCommunication)Communication?.Clone(),
				ValueType = ValueType,
				Name = Name,
				DesiredView = DataTypes.DesiredView.None.ToString(),
				Options = new List<NodeOption>(Options),
			};
		}
	}

}
