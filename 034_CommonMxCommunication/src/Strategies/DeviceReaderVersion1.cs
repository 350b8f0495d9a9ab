/*
 * Extracts the storage container and the list of container ids from a decrypted device program.
 * GetMxRawDevice must run first, because it fills the offset lookup that both the storage lookup
 * and the id list read. ReadStorageContainerVersion works on an already extracted container and
 * takes element 2 of its configuration header.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CommonMxCommunication.DeviceStructs;
using CommonMxCommunication.Interfaces;
using CommonMxCommunication.Interfaces.Auxiliary;
// ReSharper disable IdentifierTypo
// ReSharper disable StringLiteralTypo
// ReSharper disable InconsistentNaming

namespace CommonMxCommunication.Strategies
{
    class DeviceReaderVersion1 : IDeviceProgramReaderStrategy
    {
        readonly IContainerStrategy _offsetContainersStrategy;
        readonly IConfigurationContainerStrategy _configurationContainerStrategy;
        /// <summary>
        /// Maps each container id to its offsets; replaced on every GetMxRawDevice call.
        /// </summary>
        ILookup<int, int> _containers;

        #region .ctor

        public DeviceReaderVersion1(IContainerStrategy offsetContainersStrategy, IConfigurationContainerStrategy configurationContainerStrategy)
        {
            _offsetContainersStrategy = offsetContainersStrategy;
            _configurationContainerStrategy = configurationContainerStrategy;
        }
        
        #endregion

        #region IDeviceProgramReader Members
        
        public MxRawDevice GetMxRawDevice(byte[] workingProgram)
        {
            _containers = _offsetContainersStrategy.ContainersOffsets(workingProgram);
            var device = new MxRawDevice(workingProgram, GetStorageContainer(workingProgram), GetProgramContainersIds());
            return device;
        }
        const int StorageContainerId = 2;

        private byte[] GetStorageContainer(byte[] workingProgram)
        {
            // When id 2 appears more than once, only its first offset is used; a program without
            // it throws ArgumentException.
            if (_containers.Contains(StorageContainerId))
                return _offsetContainersStrategy.GetContainer(workingProgram, 
                    _containers[StorageContainerId].First());
            throw new ArgumentException();
        }

        public int ReadStorageContainerVersion(byte[] storageContainer)
        {
            var containerHeader = _configurationContainerStrategy.ReadConfiguration(storageContainer);
            return containerHeader[2];
        }

        private IEnumerable<int> GetProgramContainersIds()
        {
            // Lookup keys are distinct, so each id appears once. The query is lazy and is
            // enumerated by its consumer.
            return _containers.Select(container=>container.Key);
        }
        #endregion
    }
}
