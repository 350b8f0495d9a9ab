/*
 * Provides the reply-or-timeout handshake for the command classes. The receive handler stores the
 * reply and the five-second timer stores null. Whichever comes first releases a semaphore that the
 * sender awaits. The handler is subscribed before sending and removed afterward.
 */
using Communication.HartLite;
using System.Runtime.Serialization;
using System.Timers;
using Timer = System.Timers.Timer;

namespace GraphicsUtility.Hart.Communications;

/// <summary>
/// Represents base class for HART communication.
/// </summary>
[DataContract]
public abstract class HartCommunicationBase
{
    #region Properties

    protected Timer TimeoutTimer { get; set; }

    #endregion Properties

    #region Fields

    /// <summary>
    /// Starts at zero with a maximum of one, so an await blocks until one release. A second release
    /// before that count is consumed throws SemaphoreFullException.
    /// </summary>
    protected SemaphoreSlim Signal = new SemaphoreSlim(0, 1);
    protected CommandResult CommandResult;
    private int Completed;

    #endregion Fields

    #region Methods

    protected void SetTimeoutTimer()
    {
        // A new timer is created for each request. AutoReset is true, so both handlers stop it
        // explicitly.
        TimeoutTimer = new Timer(5000) { AutoReset = true };
        Interlocked.Exchange(ref Completed, 0);
        TimeoutTimer.Elapsed += OnTimedEvent;
    }

    protected void SetupMaster(HartCommunicationLite master)
    {
        master.PreambleLength = 10;
        master.Receive += ReceiveValueHandle;
    }

    protected void ReleaseMaster(HartCommunicationLite master)
    {
        master.Receive -= ReceiveValueHandle;
    }

    protected void ReceiveValueHandle(object sender, CommandResult args)
    {
        if (Interlocked.Exchange(ref Completed, 1) == 1) return;
        CommandResult = args;
        TimeoutTimer.Stop();
        Signal.Release();
    }

    protected void OnTimedEvent(Object source, ElapsedEventArgs e)
    {
        if (!ReferenceEquals(source, TimeoutTimer) || Interlocked.Exchange(ref Completed, 1) == 1) return;
        // Null marks a timeout for the reader of CommandResult.
        CommandResult = null;
        Signal.Release();
        TimeoutTimer.Stop();
    }

    [OnDeserialized]
    private void OnDeserialized(StreamingContext context)
    {
        // Signal instance is not deserializable.
        Signal = new SemaphoreSlim(0, 1);
    }

    #endregion Methods
}
