/*
 * Carries out one request-response exchange for a read command and pulls a parameter out of the
 * result. A command class first calls ReadHartData or Connect to send and await the reply, then
 * calls ParseResponse. There, the parser matching this type fills the shared buffer, and the
 * matching values getter extracts the requested parameter. The result is returned as bytes.
 */
using Communication.HartLite;
using GraphicsUtility.Hart.Extensions;
using GraphicsUtility.Hart.Factories;
using GraphicsUtility.Hart.Interfaces;
using GraphicsUtility.Hart.Models.Enums;
using System.Runtime.Serialization;

namespace GraphicsUtility.Hart.Communications;

/// <summary>
/// Represents HART communication read base.
/// </summary>
[DataContract]
public abstract class HartReadCommunicationBase : HartCommunicationBase, IHartReadCommunication
{
    #region Methods

    /// <inheritdoc/>
    public abstract Task<byte[]> ReadData(HartCommunicationLite master, ShortAddress shortAddress, LongAddress longAddress, HartParameter readParameter, ISharedBuffer sharedBuffer);

    protected async Task ReadHartData(HartCommunicationLite master, LongAddress longAddress, byte command)
    {
        SetTimeoutTimer();
        SetupMaster(master);

        // The send is not awaited on its own. The timer starts right after it, and completion is
        // signalled by the receive handler or by the timer.
        var sendTask = master.SendAsync(longAddress, command, Array.Empty<byte>());
        TimeoutTimer.Start();

        // Resumes once the reply handler or the timer releases the semaphore, or the send fails.
        // CommandResult shows whether a reply arrived.
        await WaitForReplyOrSendFault(sendTask, master);

        ReleaseMaster(master);
    }

    protected async Task Connect(HartCommunicationLite master, ShortAddress shortAddress)
    {
        SetTimeoutTimer();
        SetupMaster(master);

        // Only the low six bits of the first short-address byte are sent, so 0x45 becomes 0x05.
        var sendTask = master.SendZeroCommandAsync((byte)(shortAddress[0] & 0x3F));

        TimeoutTimer.Start();
        await WaitForReplyOrSendFault(sendTask, master);

        ReleaseMaster(master);
    }

    /// <summary>
    /// A send that fails releases the master and rethrows its error at once instead of waiting
    /// for the timer.
    /// </summary>
    private async Task WaitForReplyOrSendFault(Task sendTask, HartCommunicationLite master)
    {
        var signalTask = Signal.WaitAsync();
        await Task.WhenAny(sendTask, signalTask);
        if (sendTask.IsFaulted)
        {
            ReleaseMaster(master);
            await sendTask;
        }

        await signalTask;
    }

    protected byte[] ParseResponse(HartParameter readParameter, ISharedBuffer sharedBuffer)
    {
        // Null here means the timer fired before any reply arrived.
        if (CommandResult == null)
        {
            throw new TimeoutException();
        }

        var commandParser = ResponseParserFactory.GetInstance(this);
        if (!commandParser.ParseResponse(CommandResult, sharedBuffer))
        {
            throw new ArgumentException("Command result parsing error");
        }

        var container = HartReadCommandValuesGetterFactory.GetInstance(this);
        var readValue = container.GetValue(readParameter, sharedBuffer);

        return FormatValue(readValue);
    }

    /// <summary>
    /// Performs the same extraction as ParseResponse but skips sending and parsing, and reads
    /// whatever is already in the shared buffer.
    /// </summary>
    protected byte[] GetValueFromSharedBuffer(HartParameter readParameter, ISharedBuffer sharedBuffer)
    {
        var container = HartReadCommandValuesGetterFactory.GetInstance(this);
        var readValue = container.GetValue(readParameter, sharedBuffer);

        return FormatValue(readValue);
    }

    protected static byte[] FormatValue(object readValue)
    {
        if (readValue is byte[] value)
        {
            // Byte arrays are returned reversed, so {1,2,3} comes back as {3,2,1}.
            return value.Reverse();
        }

        // Any other value is unboxed to a single byte. This throws InvalidCastException unless the
        // value is a boxed byte.
        return new[] { (byte)readValue };
    }

    #endregion Methods
}
