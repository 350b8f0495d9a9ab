using System;

namespace Configurer.CommonObjects.Interfaces
{
    /// <summary>
    /// Describes a device configuration: identity, version, category, identity hash and an opaque
    /// bundle object.
    /// </summary>
    public interface IDeviceConfiguration
    {
        string Id { get; }
        string Name { get; }
        string Version { get; }
        string Category { get; }
        string IdentityHash { get; }
        object Bundle { get; }
    }
}
