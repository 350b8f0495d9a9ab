/*
 * Stand-in for an MX210 device, for running and testing the calibration plug-in and its host.
 *   Mx210Device --tcp PORT [--slave 1] [cal:DEV.CH.PAR=VALUE ...] [area:address=[type:]value ...]
 * --tcp 0 picks a free port; "tcp 127.0.0.1:PORT" is printed once it listens; it runs until its
 * standard input closes. Calibration coefficients live in a bank addressed by an access code:
 * writing 0x13260000 | DEV<<10 | CH<<5 | PAR to holding registers 0xF0B0-0xF0B1 selects a
 * coefficient (an unknown code is refused with exception 2), whose float is read and written at
 * 0xF0B2-0xF0B3. 32-bit values are sent low word first. Other entries: see RegisterTable.
 */
using System.Globalization;
using ModbusDevice;

namespace Mx210Device;

public static class Program
{
    public static int Main(string[] args)
    {
        var port = 0;
        byte slave = 1;
        var table = new List<string>();
        var bank = new Dictionary<uint, float>();
        for (var i = 0; i < args.Length; i++)
        {
            switch (args[i])
            {
                case "--tcp": port = int.Parse(args[++i]); break;
                case "--slave": slave = byte.Parse(args[++i]); break;
                default:
                    if (args[i].StartsWith("cal:"))
                    {
                        var parts = args[i][4..].Split('=');
                        var n = parts[0].Split('.').Select(uint.Parse).ToArray();
                        bank[Mx210Slave.AccessCode(n[0], n[1], n[2])] = float.Parse(parts[1], CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        table.Add(args[i]);
                    }
                    break;
            }
        }

        using var server = new TcpServer(new Mx210Slave(RegisterTable.Parse(table), slave, bank), port);
        Console.WriteLine($"tcp 127.0.0.1:{server.Port}");
        Console.Out.Flush();
        while (Console.In.ReadLine() is not null)
        {
        }

        return 0;
    }
}

/// <summary>
/// The coefficient bank in front of the plain register table.
/// </summary>
public class Mx210Slave(RegisterTable table, byte slaveAddress, Dictionary<uint, float> bank) : ModbusSlave(table, slaveAddress)
{
    public const ushort AccessRegister = 0xF0B0;
    public const ushort ValueRegister = 0xF0B2;

    private uint _code;

    public static uint AccessCode(uint dev, uint ch, uint par) => 0x13260000u | (dev & 0x3F) << 10 | (ch & 0x1F) << 5 | (par & 0x1F);

    public override byte[] Process(byte[] pdu)
    {
        lock (bank)
        {
            var start = (ushort)((pdu[1] << 8) | pdu[2]);
            if (pdu[0] == 16 && start == AccessRegister)
            {
                var code = Words(pdu, 6);
                if (!bank.ContainsKey(code))
                {
                    return [(byte)(pdu[0] | 0x80), 2];
                }

                _code = code;
                return pdu[..5];
            }

            if (pdu[0] == 16 && start == ValueRegister)
            {
                bank[_code] = BitConverter.UInt32BitsToSingle(Words(pdu, 6));
                return pdu[..5];
            }

            if (pdu[0] == 3 && start == ValueRegister)
            {
                var bits = BitConverter.SingleToUInt32Bits(bank[_code]);
                return [3, 4, (byte)(bits >> 8), (byte)bits, (byte)(bits >> 24), (byte)(bits >> 16)];
            }

            return base.Process(pdu);
        }
    }

    /// <summary>A 32-bit value from two registers, low word first.</summary>
    private static uint Words(byte[] pdu, int offset) =>
        (uint)((pdu[offset] << 8) | pdu[offset + 1]) | (uint)((pdu[offset + 2] << 8) | pdu[offset + 3]) << 16;
}
