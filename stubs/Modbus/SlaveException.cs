/*
 * Stand-in for NModbus4's Modbus.SlaveException: thrown by a master when the slave answers with a
 * Modbus exception reply (function code with the high bit set, followed by the exception code).
 */
namespace Modbus;

public class SlaveException : Exception
{
    public SlaveException(byte slaveAddress, byte functionCode, byte slaveExceptionCode)
        : base($"Exception of type 'Modbus.SlaveException' was thrown.{Environment.NewLine}" +
               $"Function Code: {functionCode}{Environment.NewLine}" +
               $"Exception Code: {slaveExceptionCode} - {Describe(slaveExceptionCode)}")
    {
        SlaveAddress = slaveAddress;
        FunctionCode = functionCode;
        SlaveExceptionCode = slaveExceptionCode;
    }

    public byte SlaveAddress { get; }

    /// <summary>The function code of the reply, i.e. the request's code with 0x80 added.</summary>
    public byte FunctionCode { get; }

    public byte SlaveExceptionCode { get; }

    private static string Describe(byte code) => code switch
    {
        1 => "The function code received in the query is not an allowable action for the server (or slave).",
        2 => "The data address received in the query is not an allowable address for the server (or slave).",
        3 => "A value contained in the query data field is not an allowable value for server (or slave).",
        4 => "An unrecoverable error occurred while the server (or slave) was attempting to perform the requested action.",
        5 => "Acknowledge.",
        6 => "The server (or slave) is engaged in processing a long-duration program command.",
        _ => "Unknown exception code."
    };
}
