/*
 * Keeps device configurations in an in-memory dictionary keyed by each configuration's UniqueId,
 * with no removal, so entries last as long as the instance.
 */
using System;
using System.Collections.Generic;
using Jalmenex.CommonConfiguration;
using RenroRel.DomainLayer.Interfaces;

namespace RenroRel.InfrastructureLayer.Repositories
{
    internal class DeviceConfigurationRepository : IDeviceConfigurationRepository
    {
        private readonly Dictionary<Guid, DeviceConfiguration> _deviceConfigurations = new Dictionary<Guid, DeviceConfiguration>();

        public void Store(DeviceConfiguration deviceConfiguration)
        {
            // Dictionary.Add throws on a duplicate id, so callers check Contains first.
            _deviceConfigurations.Add(deviceConfiguration.UniqueId, deviceConfiguration);
        }

        public DeviceConfiguration LoadById(Guid id)
        {
            // The indexer throws KeyNotFoundException for an unknown id.
            return _deviceConfigurations[id];
        }

        public bool Contains(Guid id)
        {
            return _deviceConfigurations.ContainsKey(id);
        }
    }
}
