/*
 * Stand-in device: files read and written with functions 20 (Read File Record) and 21 (Write File
 * Record), one record = one register of two bytes, high byte first. A read beyond the end of a file
 * returns the bytes that are there (fewer records, possibly none); a write at record 0 starts the
 * file anew. An unknown file gives exception 2, a reference type other than 6 exception 3.
 * Table entries: file:NUMBER=hex:BYTES (see RegisterTable).
 */
namespace ModbusDevice;

public static class FileRecords
{
    private const byte ReferenceType = 6;

    public static byte[] Read(Dictionary<ushort, byte[]> files, byte[] pdu)
    {
        var reply = new List<byte> { pdu[0], 0 };
        for (var at = 2; at + 7 <= pdu[1] + 2; at += 7)
        {
            if (pdu[at] != ReferenceType)
            {
                return [(byte)(pdu[0] | 0x80), 3];
            }

            if (!files.TryGetValue(Word(pdu, at + 1), out var file))
            {
                return [(byte)(pdu[0] | 0x80), 2];
            }

            var start = Word(pdu, at + 3) * 2;
            var data = file.Skip(start).Take(Word(pdu, at + 5) * 2).ToList();
            if (data.Count % 2 != 0)
            {
                data.Add(0);
            }

            reply.Add((byte)(data.Count + 1));
            reply.Add(ReferenceType);
            reply.AddRange(data);
        }

        reply[1] = (byte)(reply.Count - 2);
        return reply.ToArray();
    }

    public static byte[] Write(Dictionary<ushort, byte[]> files, byte[] pdu)
    {
        for (var at = 2; at + 7 <= pdu[1] + 2;)
        {
            if (pdu[at] != ReferenceType)
            {
                return [(byte)(pdu[0] | 0x80), 3];
            }

            var fileNumber = Word(pdu, at + 1);
            var start = Word(pdu, at + 3) * 2;
            var data = pdu.Skip(at + 7).Take(Word(pdu, at + 5) * 2).ToArray();
            var file = start == 0 || !files.TryGetValue(fileNumber, out var old) ? [] : old;
            files[fileNumber] = [.. file.Take(start), .. new byte[Math.Max(0, start - file.Length)], .. data, .. file.Skip(start + data.Length)];
            at += 7 + data.Length;
        }

        return pdu;
    }

    private static ushort Word(byte[] pdu, int offset) => (ushort)((pdu[offset] << 8) | pdu[offset + 1]);
}
