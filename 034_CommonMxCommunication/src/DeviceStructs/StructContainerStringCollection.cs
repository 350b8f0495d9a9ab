/*
 * Holds a container's string list together with the size of its string area.
 */
using System.Collections.Generic;

namespace CommonMxCommunication.DeviceStructs
{
    public struct StructContainerStringCollection
    {
        public int StringAreaSize { get; set; }
        public List<string> Strings { get; set; }
    }
}
