/*
 * Creates two linked pseudo-terminals with socat in a temporary directory and starts extra
 * processes, such as the Jalmenex device, against the device end. It kills every started process
 * and deletes the directory on disposal. The two test attributes skip a test when socat cannot be
 * found on PATH.
 */
using System.Diagnostics;
using FluentAssertions;
using Xunit;

namespace CommonFileConfiguration.Tests;

/// <summary>A socat pty pair: the device stand-in opens Device, the communication Program.</summary>
public sealed class PtyPair : IDisposable
{
    /// <summary>
    /// PATH is split on ':' only, so this finds socat on Unix-like systems and reports it absent
    /// elsewhere.
    /// </summary>
    public static readonly bool HasSocat = (Environment.GetEnvironmentVariable("PATH") ?? "").Split(':').Any(d => File.Exists(Path.Combine(d, "socat")));
    private readonly string _dir = Directory.CreateTempSubdirectory("cfc").FullName;
    private readonly List<Process> _processes = [];
    public string Device => Path.Combine(_dir, "device");
    public string Program => Path.Combine(_dir, "program");

    public PtyPair()
    {
        Start("socat", $"pty,raw,echo=0,link={Device} pty,raw,echo=0,link={Program}");
        // Waits up to 50 × 50 ms, or 2.5 s, for socat to create both links, then carries on even
        // if they are still missing.
        for (var i = 0; i < 50 && !(File.Exists(Device) && File.Exists(Program)); i++) Thread.Sleep(50);
    }

    /// <summary>
    /// Each started process is kept so that `Dispose` can kill it. Output is redirected so that
    /// callers can read it.
    /// </summary>
    public Process Start(string file, string arguments)
    {
        var process = Process.Start(new ProcessStartInfo(file, arguments) { RedirectStandardOutput = true, RedirectStandardError = true })!;
        _processes.Add(process);
        return process;
    }

    /// <summary>The Jalmenex device stand-in (address 16, 8 bits), built beside this project.</summary>
    public void StartJalmenexDevice()
    {
        // Trimming the trailing '/' makes `bin` the output folder itself, so its parent's name and
        // its own name are the configuration and framework folders reused below.
        var bin = new DirectoryInfo(AppContext.BaseDirectory.TrimEnd('/'));
        var root = bin;
        while (!Directory.Exists(Path.Combine(root.FullName, "stubs"))) root = root.Parent!;
        var dll = Path.Combine(root.FullName, "stubs/devices/JalmenexDevice/bin", bin.Parent!.Name, bin.Name, "JalmenexDevice.dll");
        var device = Start("dotnet", $"{dll} --port {Device} --address 16");
        var started = Task.Run(() => device.StandardOutput.ReadLine());
        // Fails the test if the device prints no first line within 10 s. The first line is treated
        // as a sign that the device has started.
        started.Wait(TimeSpan.FromSeconds(10)).Should().BeTrue();
    }

    public void Dispose()
    {
        // Processes are killed newest first, so the devices stop before the socat that owns their
        // ptys.
        foreach (var process in _processes.AsEnumerable().Reverse())
        {
            process.Kill();
            process.WaitForExit();
        }
        Directory.Delete(_dir, true);
    }
}

public sealed class PtyFactAttribute : FactAttribute
{
    /// <summary>
    /// Setting `Skip` makes xUnit report the test as skipped instead of failing when socat is
    /// missing.
    /// </summary>
    public PtyFactAttribute() { if (!PtyPair.HasSocat) Skip = "socat is absent"; }
}

public sealed class PtyTheoryAttribute : TheoryAttribute
{
    public PtyTheoryAttribute() { if (!PtyPair.HasSocat) Skip = "socat is absent"; }
}
