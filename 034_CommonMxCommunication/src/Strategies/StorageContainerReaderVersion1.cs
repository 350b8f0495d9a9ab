/*
 * Reads the configuration tree from a storage container by locating each section relative to the
 * configuration header. The header supplies the node and string offsets, and the properties follow
 * the header directly. Modifier descriptors follow a length-prefixed block at the start of the
 * node area, and the strings sit at the string offset. The node reader builds the tree from the
 * node area using the header, properties and descriptors, so those reads must come first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Configurer.CommonObjects.DeviceInfoClasses;
using CommonMxCommunication.DeviceStructs;
using CommonMxCommunication.Exceptions;
using CommonMxCommunication.Interfaces;
using CommonMxCommunication.Interfaces.Auxiliary;
using Jalmenex.Common.Tools.Logging;

namespace CommonMxCommunication.Strategies
{
    class StorageContainerReaderVersion1 : IStorageContainerReaderStrategy
    {

        #region .ctor
        public StorageContainerReaderVersion1(List<AdditionalStatus> additionalStatuses,
                                              IConfigurationContainerStrategy containerConfig,
                                              IContainerHeaderStrategy headerReader,
                                              IContainerPropertyStrategy propertyReader,
                                              IContainerDescriptorStrategy descriptorReader,
                                              IContainerNodeStrategy nodeReader,
                                              IContainerStringStrategy stringReader)
        {
            _containerConfig = containerConfig;
            _additionalStatuses = additionalStatuses;
            _headerReader = headerReader;
            _propertyReader = propertyReader;
            _descriptorReader = descriptorReader;
            _nodeReader = nodeReader;
            _stringReader = stringReader;
        }
        #endregion

        #region Fields
        private readonly List<AdditionalStatus> _additionalStatuses;
        private readonly IContainerHeaderStrategy _headerReader;
        private readonly IContainerPropertyStrategy _propertyReader;
        private readonly IContainerDescriptorStrategy _descriptorReader;
        private readonly IConfigurationContainerStrategy _containerConfig;
        private readonly IContainerNodeStrategy _nodeReader;
        private readonly IContainerStringStrategy _stringReader;
        /// <summary>
        /// Results of the latest ReadStorageContainerTree call, overwritten on each call.
        /// </summary>
        private StorageContainerHeader _header;
        List<NodeProperty> _properties;
        List<NodeDescriptor> _descriptors;
        #endregion

        #region Overrides of AStorageContainerTreeConstructingStrategy

        /// <summary>
        /// Прочитать дерево узлов конфигурации
        /// </summary>
        /// <param name="storageContainer">плоский массив с исходными данными конфигурации</param>
        /// <returns></returns>
        public StorageContainerContent ReadStorageContainerTree(byte[] storageContainer)
        {
            // Every section offset taken from the header is relative to this position.
            var configHeaderPosition = _containerConfig.HeaderPosition(storageContainer);
            
            //чтение заголовка конфигурации
            _header = _headerReader.ReadContainerHeader(storageContainer, configHeaderPosition);
            //чтение свойств устройства
            _properties = _propertyReader.ReadContainerProperty(
                storageContainer, configHeaderPosition + _headerReader.Lenght);
            //чтение описаний модификаторов
            var colonsLength = BitConverter.ToInt16(storageContainer.Skip((int)_header.NodeOffset + configHeaderPosition).Take(2).ToArray(), 0);
            // The node area starts with a 16-bit length, and the descriptors come after those 2
            // bytes plus that length. For example, header at 16, NodeOffset 100 and length 40 give
            // 16 + 100 + 2 + 40 = 158.
            var descriptorPosition = (int)_header.NodeOffset + configHeaderPosition + 2 + colonsLength;
            _descriptors = _descriptorReader.ReadContainerDescriptor(storageContainer, descriptorPosition);
            // Only the string list is kept from the string reader's result.
            var containerStrings = _stringReader.ReadContainerStrings(storageContainer, configHeaderPosition + (int)_header.StringOffset);
            
            // The node reader starts at the node area itself, before the length prefix, and
            // receives the header, properties and descriptors read above.
            var tree =  _nodeReader.ReadContainerNode(storageContainer, (int)(configHeaderPosition + _header.NodeOffset),
                _header,_properties,_descriptors);
            return new StorageContainerContent(tree,containerStrings.Strings);
        }

        #endregion
    }

}
