/*
 * Stand-in for a Modbus slave device, for running and testing the Modbus and Autodetect readers.
 *   ModbusDevice [--tcp PORT] [--rtu SERIALPORT] [--baud 9600] [--slave 1] [--file TABLE] ENTRY...
 * --tcp 0 picks a free port. The line "tcp 127.0.0.1:PORT" (and "rtu PORT") is printed once the
 * device listens; it runs until stopped (Ctrl+C) or its standard input closes with --stdin.
 * Table entries: see RegisterTable.
 */
namespace ModbusDevice;

public static class Program
{
    public static int Main(string[] args)
    {
        int? tcpPort = null;
        string? rtuPort = null;
        var baud = 9600;
        byte slave = 1;
        var untilStdinCloses = false;
        var entries = new List<string>();
        for (var i = 0; i < args.Length; i++)
        {
            switch (args[i])
            {
                case "--tcp": tcpPort = int.Parse(args[++i]); break;
                case "--rtu": rtuPort = args[++i]; break;
                case "--baud": baud = int.Parse(args[++i]); break;
                case "--slave": slave = byte.Parse(args[++i]); break;
                case "--file": entries.AddRange(File.ReadAllLines(args[++i])); break;
                case "--stdin": untilStdinCloses = true; break;
                default: entries.Add(args[i]); break;
            }
        }

        if (tcpPort is null && rtuPort is null)
        {
            Console.Error.WriteLine("usage: ModbusDevice [--tcp PORT] [--rtu SERIALPORT] [--baud 9600] [--slave 1] [--file TABLE] [--stdin] area:address=[type:]value ...");
            return 2;
        }

        var device = new ModbusSlave(RegisterTable.Parse(entries), slave);
        using var tcp = tcpPort is { } p ? new TcpServer(device, p) : null;
        using var rtu = rtuPort is not null ? new RtuServer(device, rtuPort, baud) : null;
        if (tcp is not null) Console.WriteLine($"tcp 127.0.0.1:{tcp.Port}");
        if (rtu is not null) Console.WriteLine($"rtu {rtuPort}");
        Console.Out.Flush();

        if (untilStdinCloses)
        {
            while (Console.In.ReadLine() is not null)
            {
            }
        }
        else
        {
            var stopped = new ManualResetEventSlim();
            Console.CancelKeyPress += (_, e) => { e.Cancel = true; stopped.Set(); };
            AppDomain.CurrentDomain.ProcessExit += (_, _) => stopped.Set();
            stopped.Wait();
        }

        return 0;
    }
}
