/*
 * Cuts the configuration out of a storage container by skipping its header area. HeaderPosition
 * computes that area's size from Int32 fields at bytes 16, 20 and 36.
 */
using System;
using System.Linq;
using CommonMxCommunication.Interfaces.Auxiliary;

namespace CommonMxCommunication.Strategies.Auxiliary
{
    public class ConfigurationContainerVersion1 : IConfigurationContainerStrategy
    {
        public byte[] ReadConfiguration(byte[] storageContainer)
        {

            return storageContainer.Skip(HeaderPosition(storageContainer)).ToArray();
        }

        public int HeaderPosition(byte[] storageContainer)
        {
            var size1 = BitConverter.ToInt32(storageContainer.Skip(16).Take(4).ToArray(), 0);
            var size2 = BitConverter.ToInt32(storageContainer.Skip(20).Take(4).ToArray(), 0);
            var filesCount = BitConverter.ToInt32(storageContainer.Skip(36).Take(4).ToArray(), 0);

            // With 2 files and sizes 100 and 20, the result is 40 + 16 + 100 + 20 = 176.
            return 40 + (8 * filesCount) + size1 + size2;
        }
    }
}
