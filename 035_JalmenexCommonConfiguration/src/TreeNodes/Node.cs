using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;
using Jalmenex.CommonConfiguration.ConfigurationSettings;
using Jalmenex.CommonConfiguration.Extensions;
using Jalmenex.CommonConfiguration.NodeOptions;

namespace Jalmenex.CommonConfiguration.TreeNodes {
    /// <summary>
    /// Базовый класс для элементов дерева(каталоги и параметры)
    /// </summary>
    [Serializable]
    [XmlInclude(typeof(Parameter))]
    [XmlInclude(typeof(Attribute))]
    [XmlInclude(typeof(Catalog))]
    public abstract partial class Node: INotifyPropertyChanged {
        #region Privates
        private string _name;
        #endregion

        #region Publics
        /// <summary>
        /// Наименование объекта
        /// </summary>
        [XmlAttribute]
        [LocalizedDisplayName("Name")]
        [LocalizedCategory("Configurer")]
        public string Name {
            // The setter always raises PropertyChanged for Name, even when the value is unchanged.
            get { return _name; }
            set {
                _name = value;
                OnPropertyChanged("Name");
            }
        }
        
        /// <summary>
        /// Идентификатор дерева узлов
        /// </summary>
        [XmlAttribute]
        [Browsable(false)]
        public int TreeId { get; set; }

        /// <summary>
        /// Идентификатор родителя в дереве узлов
        /// </summary>
        [XmlAttribute]
        [Browsable(false)]
        public int TreeParentId { get; set; }
        
        /// <summary>
        /// Глобальный идентификатор каталога
        /// </summary>
        [XmlAttribute]
        [Browsable(false)]
        public Guid UniqueId { get; set; }

        /// <summary>
        /// Дополнительные опции
        /// </summary>
        [XmlArray(ElementName = "Options")]
        [Browsable(false)]
        public List<NodeOption> Options { get; set; }
        #endregion
        #region Abstarct functions
        /// <summary>
        /// Создание параметра по образцу
        /// </summary>
        /// <param name="id">Идентификатор в дереве узлов</param>
        /// <param name="paranetId">Идентификатор родителя в дереве</param>
        /// <returns>Дочерняя копия шаблона</returns>
        public abstract Node CreateFromTemplate(int id, int paranetId);

        #endregion

        #region Ctors
        /// <summary>
        /// Защищенный ctor для сериализации
        /// </summary>
        protected Node() {
        }

        /// <summary>
        /// Базовый ctor
        /// </summary>
        /// <param name="treeId">Идентификатор в дереве узлов</param>
        /// <param name="treeParentId">Идентификатор родителя в дереве</param>
        /// <param name="uniqueId">Глобальный уникальный идентификатор</param>
        protected Node(int treeId, int treeParentId, Guid uniqueId) {
            // Sets the tree ids and the global id only. Subclasses set Name afterwards.
            TreeId = treeId;
            TreeParentId = treeParentId;
            UniqueId = uniqueId;
            // The parameterless constructor leaves Options null. Only this constructor creates an
            // empty list.
            Options = new List<NodeOption>();
        }
        #endregion

        /// <inheritdoc />
        public override string ToString() {
            // Returns null when Name is unset, so any display that relies on ToString shows
            // nothing.
            return Name;
        }
    }
}
