/*
 * Wraps a node descriptor's raw bytes; the debugger displays them decoded as text with code page
 * 1251.
 */
using System.Diagnostics;
using System.Text;

namespace CommonMxCommunication.DeviceStructs
{
    [DebuggerDisplay("{System.Text.Encoding.GetEncoding(1251).GetString(Data)}")]
    public struct NodeDescriptor
    {
        public byte[] Data { get; private set; }

        public NodeDescriptor(byte[] data) : this()
        {
            Data = data;
        }
    }
}
