/*
 * A socat pty pair is set up in a private temp folder, and the JalmenexDevice program is started
 * on the device end at address 16. PortName is the end the program opens. IsAvailable is true only
 * when the device's first output line, read within 10 s, starts with "Jalmenex device". Without
 * socat the constructor returns early, IsAvailable stays false, and PtyTheory skips the tests.
 */
using System.Diagnostics;

namespace GraphicsUtility.Jalmenex.Tests;

/// <summary>
/// A socat pty pair with the Jalmenex device stand-in on one end; PortName is the other end.
/// </summary>
public sealed class JalmenexDeviceFixture : IDisposable
{
    private readonly List<Process> _processes = [];
    /// <summary>
    /// A folder per fixture holds both links, and Dispose deletes it recursively.
    /// </summary>
    private readonly string _directory = Directory.CreateTempSubdirectory("jalmenex").FullName;

    public string PortName { get; }

    public bool IsAvailable { get; }

    public static bool HasSocat =>
        (Environment.GetEnvironmentVariable("PATH") ?? "").Split(':').Any(d => File.Exists(Path.Combine(d, "socat")));

    public JalmenexDeviceFixture()
    {
        PortName = Path.Combine(_directory, "program");
        var devicePort = Path.Combine(_directory, "device");
        if (!HasSocat)
            return;
        Start("socat", $"pty,raw,echo=0,link={devicePort} pty,raw,echo=0,link={PortName}");

        // Waits up to 50 × 100 ms = 5 s for both links to exist.
        for (var i = 0; i < 50 && !(File.Exists(devicePort) && File.Exists(PortName)); i++)
            Thread.Sleep(100);

        // The device stand-in is built beside this project, in the same configuration.
        var baseDirectory = new DirectoryInfo(AppContext.BaseDirectory.TrimEnd('/'));
        var root = baseDirectory;
        // Walks up from the test output folder until it reaches the folder that contains "stubs".
        while (!Directory.Exists(Path.Combine(root.FullName, "stubs")))
            root = root.Parent!;
        // The last two folder names of the test output path, configuration and target framework,
        // are reused so the device build matches this one.
        var device = Path.Combine(root.FullName, "stubs/devices/JalmenexDevice/bin", baseDirectory.Parent!.Name, baseDirectory.Name, "JalmenexDevice.dll");
        var deviceProcess = Start("dotnet", $"{device} --port {devicePort} --address 16");
        // ReadLine runs on a task so that waiting for the ready line can time out.
        var started = Task.Run(() => deviceProcess.StandardOutput.ReadLine());
        IsAvailable = started.Wait(TimeSpan.FromSeconds(10)) && started.Result?.StartsWith("Jalmenex device") == true;
    }

    private Process Start(string fileName, string arguments)
    {
        var process = Process.Start(new ProcessStartInfo(fileName, arguments) { RedirectStandardOutput = true })!;
        _processes.Add(process);
        return process;
    }

    public void Dispose()
    {
        foreach (var process in _processes)
        {
            // Every process started here is killed and waited for before the folder is removed.
            process.Kill();
            process.WaitForExit();
        }
        Directory.Delete(_directory, true);
    }
}

/// <summary>
/// A theory that needs a pty pair: skipped when socat is absent.
/// </summary>
public sealed class PtyTheoryAttribute : TheoryAttribute
{
    public PtyTheoryAttribute()
    {
        if (!JalmenexDeviceFixture.HasSocat)
            Skip = "socat is absent";
    }
}
