/*
 * Describes a device configuration kept in a file and serializable through its DataContract
 * members. The setters are private, so only the constructors set the values. The first constructor
 * uses the name as Id and takes a separate full name. The second takes its own Id, a unique Id and
 * an identity hash, and sets FullName to the name.
 */
using System;
using System.Runtime.Serialization;
using Configurer.CommonObjects.Interfaces;

namespace Configurer.CommonObjects.ConfigurationClasses
{
    /// <summary>
    /// A device configuration stored in a file; Bundle is the file path.
    /// </summary>
    [DataContract]
    public class FileDeviceConfiguration : IDeviceConfiguration
    {
        /// <summary>
        /// UniqueId and IdentityHash are not set by this constructor.
        /// </summary>
        public FileDeviceConfiguration(string name, string group, string fullName, string version, string filePath)
        {
            Id = name;
            Name = name;
            Category = group;
            FullName = fullName;
            Version = version;
            FilePath = filePath;
        }

        /// <param name="id">Name of the device folder the file lies in.</param>
        public FileDeviceConfiguration(Guid uniqueId, string id, string name, string group, string version, string identityHash, string filePath)
        {
            UniqueId = uniqueId;
            Id = id;
            Name = name;
            FullName = name;
            Category = group;
            Version = version;
            IdentityHash = identityHash;
            FilePath = filePath;
        }

        [DataMember]
        public Guid UniqueId { get; private set; }
        [DataMember]
        public string Id { get; private set; }
        [DataMember]
        public string Name { get; private set; }
        [DataMember]
        public string FullName { get; private set; }
        [DataMember]
        public string Version { get; private set; }
        [DataMember]
        public string Category { get; private set; }
        [DataMember]
        public string IdentityHash { get; private set; }
        [DataMember]
        public string FilePath { get; private set; }

        public object Bundle => FilePath;

        /// <summary>
        /// Falls back to Name only when FullName is null; an empty FullName is returned as it is.
        /// </summary>
        public override string ToString() => FullName ?? Name;
    }
}
