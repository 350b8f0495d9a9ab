/*
 * Rebuilds a storage container's node tree from a flat, depth-first byte area that starts with an
 * Int16 size. Each node record holds property, value and descriptor bytes in that order, sized by
 * the StorageContainerHeader. A marker of property length filled with 0xFF closes the most
 * recently opened node. Each node looks up the properties and descriptors read earlier, turns its
 * descriptor into modifiers, and gets its index from the injected analyst. Any failure while
 * building is rethrown as TreeConstructingException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CommonMxCommunication.DeviceStructs;
using CommonMxCommunication.Exceptions;
using CommonMxCommunication.ExtensionMethods;
using CommonMxCommunication.Interfaces.Auxiliary;
using CommonMxCommunication.Properties;

namespace CommonMxCommunication.Strategies.Auxiliary
{
    public class ContainerNodeVersion1 : IContainerNodeStrategy
    {
        private readonly IContainerNodeAnalystStrategy _nodeAnalyst;
        private const int NodesAreaSizeLength = 2;

        public ContainerNodeVersion1(IContainerNodeAnalystStrategy nodeAnalyst)
        {
            _nodeAnalyst = nodeAnalyst;
        }

        /// <summary>
        /// Always reports 0.
        /// </summary>
        public int Lenght { get { return 0; }}

        public List<Node> ReadContainerNode(byte[] storageContainer, int offset, StorageContainerHeader header, List<NodeProperty> properties, List<NodeDescriptor> descriptors)
        {
            try
            {
                // Size of one node record; a close marker takes only the property size.
                var nodeLenght = header.NodeValueSize + header.DescriptorSize + header.PropertySize;
                var propertyLenght = header.PropertySize;

                var nodesAreaSize = BitConverter.ToInt16(storageContainer.Skip(offset).Take(NodesAreaSizeLength).ToArray(), 0);
                var configurationTree = storageContainer.Skip(offset + NodesAreaSizeLength).Take(nodesAreaSize).ToArray();

                int position = 0; //Позиция считывания настроек
                int level = 0; //Текущий уровень вложенности
                int index = 0; //Индекс в родителе
                List<Node> topLevel = new List<Node>();//Содержит только верхний уровень дерева
                Node parent = null;

                // For node A, node B, marker, marker, the level goes 1, 2, 1, 0. B becomes A's
                // child, and A is added to the result when its marker brings the level back to 0.
                while (position < nodesAreaSize)
                {
                    if (!PeekIsZeroNode(propertyLenght, position, configurationTree))
                    {
                        var nodeRaw = configurationTree.Skip(position + header.PropertySize).Take(header.NodeValueSize).ToArray();
                        var descriptorRaw = configurationTree.Skip(position + header.PropertySize + header.NodeValueSize).Take(header.DescriptorSize).ToArray();
                        var propertyRaw = configurationTree.Skip(position).Take(header.PropertySize).ToArray();

                        var property = Node.GetProperty(properties, propertyRaw);
                        var propertyIsNodeFolder = propertyRaw.Last();

                        // The descriptor bytes become modifiers. The modifier with header
                        // UniqueId, if any, supplies the bytes the analyst may use for the index.
                        var descriptors_ = InitializeDescriptor(descriptors, descriptorRaw, property);

                        var modificators = descriptors_ as IList<NodeModificator> ?? descriptors_.ToList();
                        var modificatorIndex = modificators
                                .FirstOrDefault(mod => mod.Header == ModificatorsValues.UniqueId);

                        var nodeIndex = _nodeAnalyst.GetIndex(position, modificatorIndex.Value);
                        // The index counts the siblings already placed, so it is 0-based in order
                        // of appearance; for top-level nodes it counts those already closed.
                        index = parent?.Children.Count ?? topLevel.Count;

                        var node = new Node(property, propertyRaw, descriptorRaw, nodeRaw, parent, modificators, index, nodeIndex);

                        // A top-level node has no parent here; it reaches the result only when its
                        // own close marker is read.
                        parent?.Children.Add(node);

                        level++;
                        parent = node;
                        position += nodeLenght;
                    }
                    else
                    {
                        // A close marker steps back up to the parent node.
                        level--;
                        position += propertyLenght;
                        if (level == 0)
                        {
                            topLevel.Add(parent);
                        }
                        parent = parent.Parent;
                    }
                }
                return topLevel;
            }
            catch (Exception e)
            {
                throw new TreeConstructingException(Resources.TreeDeserializationError, e);
            }
        }

        /// <summary>
        /// With a one-byte property the marker is a single 0xFF byte; for any longer property only
        /// the first two bytes are checked.
        /// </summary>
        private bool PeekIsZeroNode(int zeroNodeLenght, int position, byte[] configurationTree)
        {
            if (zeroNodeLenght == 1)
            {
                return configurationTree[position] == 0xFF;
            }

            return configurationTree[position] == 0xFF && configurationTree[position + 1] == 0xFF;

        }

        /// <summary>
        /// Descriptor bytes that are all 0xFF, or absent, mean no modifiers. Otherwise they give a
        /// position in descriptors: one byte is used as is, and two bytes are read as an Int16.
        /// Other sizes throw ArgumentOutOfRangeException.
        /// </summary>
        private IEnumerable<NodeModificator> InitializeDescriptor(List<NodeDescriptor> descriptors, byte[] nodeDescriptorRaw, NodeProperty property)
        {
            int NodeDescriptorNumber()
            {
                switch (nodeDescriptorRaw.Length)
                {
                    case 1:
                        return nodeDescriptorRaw[0];
                    case 2:
                        return BitConverter.ToInt16(nodeDescriptorRaw, 0);
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }

            if (nodeDescriptorRaw.All(propertieByte => propertieByte == 0xFF))
            {
                return new List<NodeModificator>();
            }

            var nodeDescriptor = descriptors[NodeDescriptorNumber()];

            return InitializeModificators(nodeDescriptor, property);
        }

        /// <summary>
        /// Walks the descriptor data as a header byte followed by a payload. Dynamic-size headers,
        /// and property-based headers of String properties, take the payload size from the next
        /// byte. Property-based headers take the enum length for Enum properties, ValueSize
        /// otherwise; other headers use the fixed length table. Data [h, 3, x, y, z] with a dynamic
        /// h gives one modifier with payload x, y, z and ends at i = 5.
        /// </summary>
        private IEnumerable<NodeModificator> InitializeModificators(NodeDescriptor descriptor, NodeProperty property)
        {
            var modificators = new List<NodeModificator>();

            int i = 0;
            // A single trailing byte is never taken as a header.
            while (i < descriptor.Data.Length - 1)
            {
                var innerSize = 0;
                try
                {
                    var header = descriptor.Data[i];
                    if (NodeModificator.IsDynamicSize(header))
                    {
                        i++;
                        innerSize = descriptor.Data[i];
                    }
                    else if (NodeModificator.IsPropertyBasedSize(header) && property.ValueType == ValueTypes.Enum)
                    {
                        innerSize = property.EnumLength();
                    }
                    else if (NodeModificator.IsPropertyBasedSize(header) && property.ValueType == ValueTypes.String)
                    {
                        // Reads the byte after the header as the size and moves i onto it, the
                        // same as the dynamic case.
                        innerSize = descriptor.Data[i++ + 1];
                    }
                    else if (NodeModificator.IsPropertyBasedSize(header))
                    {
                        innerSize = (int)property.ValueSize;
                    }
                    else
                    {
                        innerSize = ModificatorsValues.GetModificatorLenght(header);
                    }
                    // Steps past the header or size byte onto the payload.
                    i++;

                    modificators.Add(new NodeModificator(innerSize, header,
                        descriptor.Data.Skip(i).Take(innerSize).ToArray()));
                }
                catch (Exception)
                {
                    // Any failure ends the walk and keeps the modifiers built so far; the finally
                    // block still advances i first.
                    break;
                }
                finally
                {
                    i += innerSize;
                }
            }

            return modificators;
        }
    }
}
