/*
 * Keyed store of device configurations by Guid; the proxy checks Contains before calling LoadById
 * or Store.
 */
using Jalmenex.CommonConfiguration;
using System;

namespace RenroRel.DomainLayer.Interfaces
{
    internal interface IDeviceConfigurationRepository
    {
        void Store(DeviceConfiguration deviceConfiguration);
        DeviceConfiguration LoadById(Guid id);
        bool Contains(Guid id);
    }
}
