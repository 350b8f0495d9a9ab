/*
 * Stand-in for the maker's file-record extensions of NModbus4 (not part of NModbus4 itself): a
 * whole device file read with function 20 (Read File Record) and written with function 21 (Write
 * File Record), in chunks of whole records (one record = one 16-bit register, high byte first).
 * Reading stops at the first chunk that comes back shorter than asked; writing starts at record 0
 * and pads an odd length with one zero byte.
 */
using Modbus.Device;

namespace Modbus.Device
{
    public static class FileRecordExtensions
    {
        /// <summary>Reference type of a file sub-request; always 6.</summary>
        internal const byte ReferenceType = 6;

        /// <summary>Records per request: keeps the reply (2 + 2 * records bytes) within 245 bytes.</summary>
        internal const ushort RecordsPerRequest = 120;

        /// <summary>Reads a whole file of the slave.</summary>
        public static Task<byte[]> ReadFileRecordAsync(this ModbusMaster master, byte slaveAddress, ushort fileNumber,
            CancellationToken cancellationToken = default)
            => Task.Run(() => master.ReadFileRecord(slaveAddress, fileNumber, cancellationToken), cancellationToken);

        public static byte[] ReadFileRecord(this ModbusMaster master, byte slaveAddress, ushort fileNumber,
            CancellationToken cancellationToken = default)
        {
            var file = new List<byte>();
            for (var record = 0; record <= ushort.MaxValue; record += RecordsPerRequest)
            {
                cancellationToken.ThrowIfCancellationRequested();
                byte[] request = [20, 7, ReferenceType, (byte)(fileNumber >> 8), (byte)fileNumber,
                    (byte)(record >> 8), (byte)record, 0, (byte)RecordsPerRequest];
                var reply = master.Transport.UnicastMessage(slaveAddress, request);
                // Reply: function, response length, sub-response length, reference type, data.
                if (reply.Length < 4 || reply[1] != reply.Length - 2 || reply[2] != reply.Length - 3 || reply[3] != ReferenceType
                    || (reply[2] - 1) % 2 != 0)
                {
                    throw new IOException("Malformed Read File Record reply.");
                }

                file.AddRange(reply.Skip(4));
                if (reply[2] - 1 < RecordsPerRequest * 2)
                {
                    break;
                }
            }

            return file.ToArray();
        }
    }
}

namespace Modbus.Extensions.Enron
{
    public static partial class EnronModbus
    {
        /// <summary>
        /// Writes an (already encrypted) file to the slave; progress gets the percentage written
        /// after each request.
        /// </summary>
        public static Task WriteCryptedFileAsync(this ModbusMaster master, byte slaveAddress, ushort fileNumber, byte[] data,
            CancellationToken cancellationToken = default, Action<int>? progress = null)
            => Task.Run(() => master.WriteCryptedFile(slaveAddress, fileNumber, data, cancellationToken, progress), cancellationToken);

        public static void WriteCryptedFile(this ModbusMaster master, byte slaveAddress, ushort fileNumber, byte[] data,
            CancellationToken cancellationToken = default, Action<int>? progress = null)
        {
            ArgumentNullException.ThrowIfNull(data);
            var padded = data.Length % 2 == 0 ? data : [.. data, 0];
            const int chunkBytes = FileRecordExtensions.RecordsPerRequest * 2;
            for (var offset = 0; offset < padded.Length; offset += chunkBytes)
            {
                cancellationToken.ThrowIfCancellationRequested();
                var chunk = padded.Skip(offset).Take(chunkBytes).ToArray();
                var record = offset / 2;
                var records = chunk.Length / 2;
                byte[] request = [21, (byte)(7 + chunk.Length), FileRecordExtensions.ReferenceType,
                    (byte)(fileNumber >> 8), (byte)fileNumber, (byte)(record >> 8), (byte)record,
                    (byte)(records >> 8), (byte)records, .. chunk];
                var reply = master.Transport.UnicastMessage(slaveAddress, request);
                if (!reply.AsSpan().SequenceEqual(request))
                {
                    throw new IOException("Write File Record reply does not echo the request.");
                }

                progress?.Invoke((offset + chunk.Length) * 100 / padded.Length);
            }
        }
    }
}
