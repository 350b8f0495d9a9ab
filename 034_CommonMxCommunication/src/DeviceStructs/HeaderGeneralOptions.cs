using System.Runtime.InteropServices;

namespace CommonMxCommunication.DeviceStructs
{
    /// <summary>
    /// General options block of the storage container header (bytes 8 to 55 of the 68-byte
    /// header), kept as raw bytes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct HeaderGeneralOptions
    {
        public const int Size = 48;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = Size)]
        public byte[] Data;
    }
}
