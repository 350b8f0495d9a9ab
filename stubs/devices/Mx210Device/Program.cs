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
using System.Net;
using System.Net.Sockets;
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

        var device = new Mx210Slave(new ModbusSlave(RegisterTable.Parse(table), slave), bank);
        var listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        Console.WriteLine($"tcp 127.0.0.1:{((IPEndPoint)listener.LocalEndpoint).Port}");
        Console.Out.Flush();
        _ = Task.Run(async () =>
        {
            while (true)
            {
                _ = Serve(await listener.AcceptTcpClientAsync(), device, slave);
            }
        });
        while (Console.In.ReadLine() is not null)
        {
        }

        listener.Stop();
        return 0;
    }

    private static async Task Serve(TcpClient client, Mx210Slave device, byte slave)
    {
        using (client)
        {
            var stream = client.GetStream();
            try
            {
                while (true)
                {
                    var header = new byte[7];
                    await stream.ReadExactlyAsync(header);
                    var pdu = new byte[((header[4] << 8) | header[5]) - 1];
                    await stream.ReadExactlyAsync(pdu);
                    if (header[6] != slave)
                    {
                        continue;
                    }

                    var reply = device.Process(pdu);
                    var length = reply.Length + 1;
                    byte[] frame = [header[0], header[1], 0, 0, (byte)(length >> 8), (byte)length, header[6], .. reply];
                    await stream.WriteAsync(frame);
                }
            }
            catch (Exception)
            {
                // The client closed the connection.
            }
        }
    }
}

/// <summary>
/// The coefficient bank in front of the plain register table.
/// </summary>
public class Mx210Slave(ModbusSlave registers, Dictionary<uint, float> bank)
{
    public const ushort AccessRegister = 0xF0B0;
    public const ushort ValueRegister = 0xF0B2;

    private uint _code;

    public static uint AccessCode(uint dev, uint ch, uint par) => 0x13260000u | (dev & 0x3F) << 10 | (ch & 0x1F) << 5 | (par & 0x1F);

    public byte[] Process(byte[] pdu)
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

            return registers.Process(pdu);
        }
    }

    /// <summary>A 32-bit value from two registers, low word first.</summary>
    private static uint Words(byte[] pdu, int offset) =>
        (uint)((pdu[offset] << 8) | pdu[offset + 1]) | (uint)((pdu[offset + 2] << 8) | pdu[offset + 3]) << 16;
}
