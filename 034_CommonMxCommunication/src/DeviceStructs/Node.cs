using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Configurer.CommonObjects.Interfaces;

namespace CommonMxCommunication.DeviceStructs
{
    /// <summary>
    /// A node of the device configuration tree. The raw property reference is a little-endian
    /// index into the container's property table; bit 0x80 of its last byte marks a folder.
    /// </summary>
    public class Node
    {
        private const byte FolderFlag = 0x80;

        private readonly byte[] _propertyRaw;

        public Node(NodeProperty property, byte[] propertyRaw, byte[] descriptorRaw, byte[] nodeRaw, Node parent,
            IList<NodeModificator> modificators, int indexInParent, int nodeIndex)
        {
            Property = property;
            _propertyRaw = propertyRaw;
            DescriptorRaw = descriptorRaw;
            NodeRaw = nodeRaw;
            Parent = parent;
            Modificators = modificators ?? new List<NodeModificator>();
            IndexInParent = indexInParent;
            Index = nodeIndex;
        }

        public NodeProperty Property { get; }

        public byte[] DescriptorRaw { get; }

        public byte[] NodeRaw { get; }

        public Node Parent { get; }

        public IEnumerable<NodeModificator> Modificators { get; }

        public List<Node> Children { get; } = new List<Node>();

        public ICollection<IOption> Options { get; } = new List<IOption>();

        public int IndexInParent { get; }

        /// <summary>
        /// Index of the node in the device: its unique id or its position in the node area.
        /// </summary>
        public int Index { get; }

        public bool IsFolder => _propertyRaw != null && _propertyRaw.Length > 0 && (_propertyRaw.Last() & FolderFlag) == FolderFlag;

        /// <summary>
        /// The first name modificator (code page 1251), or the index when the node has none.
        /// </summary>
        public string Name
        {
            get
            {
                var name = Modificators.FirstOrDefault(mod => mod.Header >= ModificatorsValues.NodeNameDeafult && mod.Header < ModificatorsValues.NodeNameEmbedView);
                return name.Value != null ? Encoding.GetEncoding(1251).GetString(name.Value) : Index.ToString();
            }
        }

        public static NodeProperty GetProperty(List<NodeProperty> properties, byte[] propertyRaw)
        {
            var index = 0;
            for (var i = propertyRaw.Length - 1; i >= 0; i--)
            {
                var value = i == propertyRaw.Length - 1 ? propertyRaw[i] & ~FolderFlag : propertyRaw[i];
                index = (index << 8) | value;
            }

            if (index >= properties.Count)
            {
                throw new ArgumentOutOfRangeException(nameof(propertyRaw), index, null);
            }

            return properties[index];
        }
    }
}
