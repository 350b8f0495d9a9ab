/*
 * Stand-in for NModbus4's Modbus.Extensions.Enron namespace. The code base imports it but calls
 * none of NModbus4's Enron members; the maker's file-record extensions (ReadFileRecordAsync,
 * WriteCryptedFileAsync) belong beside this class and send their PDUs (functions 20/21) through
 * ModbusTransport.UnicastMessage, which the RTU framing already reads.
 */
namespace Modbus.Extensions.Enron;

public static partial class EnronModbus
{
}
