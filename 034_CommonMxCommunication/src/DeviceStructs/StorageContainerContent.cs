/*
 * Pairs the nodes parsed from a storage container with its string table. Both are required, and
 * the constructor throws ArgumentNullException if either is null.
 */
using System;
using System.Collections.Generic;

namespace CommonMxCommunication.DeviceStructs
{
    internal class StorageContainerContent
    {
        public StorageContainerContent(IEnumerable<Node> nodes, IList<string> strings)
        {
            Nodes = nodes ?? throw new ArgumentNullException(nameof(nodes));
            Strings = strings ?? throw new ArgumentNullException(nameof(strings));
        }

        internal IEnumerable<Node> Nodes { get; }

        internal IList<string> Strings { get; }
    }
}
