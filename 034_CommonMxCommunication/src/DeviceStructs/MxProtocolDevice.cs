/*
 * Holds a parsed device: its configuration tree, complex types, string collection and version,
 * with container ids passed through from the raw device. AllNodesFlatten walks the tree once on
 * first use and caches the list, so later reads return the same list.
 */
using System.Collections.Generic;
using System.Linq;

namespace CommonMxCommunication.DeviceStructs
{
    public class MxProtocolDevice
    {
        private readonly MxRawDevice _rawDevice;
        private IReadOnlyList<Node> _allNodesFlatten;
        public IList<string> StringCollection { get; private set; }
        public List<Node> ComplexTypes { get; private set; }

        public Node ConfigurationTree { get; private set; }
        /// <summary>
        /// Name is not set by the constructor and stays null until assigned.
        /// </summary>
        public string Version { get; set; }

        public string Name { get; set; }

        public IEnumerable<int> DeviceContainers
        {
            get
            {
                return _rawDevice.ContainersIds;
            }
        }

        public IReadOnlyList<Node> AllNodesFlatten
        {
            get
            {
                if (_allNodesFlatten == null)
                {
                    var result = new List<Node>();
                    result.AddRange(FlatTree(ConfigurationTree));
                    _allNodesFlatten = result;
                }

                return _allNodesFlatten;
            }
        }

        public MxProtocolDevice(Node configurationTree, List<Node> complexTypes, MxRawDevice rawDevice, string version, IList<string> stringCollection)
        {
            _rawDevice = rawDevice;
            ConfigurationTree = configurationTree;
            ComplexTypes = complexTypes;
            Version = version;
            StringCollection = stringCollection;
        }

        /// <summary>
        /// Lists a node before its descendants, depth first: root A with children B (which holds C)
        /// and D gives A, B, C, D.
        /// </summary>
        private IEnumerable<Node> FlatTree(Node node)
        {
            var result = new List<Node>
                {
                    node
                };
            result.AddRange(node.Children.SelectMany(FlatTree));
            return result;
        }
    }
}
