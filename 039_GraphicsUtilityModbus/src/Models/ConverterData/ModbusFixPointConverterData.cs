/*
 * Fixed-point conversion settings that add the point position handed to FixPointParameterValue
 * with the decoded integer.
 */
namespace GraphicsUtility.Modbus.Models.ConverterData;

public class ModbusFixPointConverterData : ModbusConverterDataBase
{
    public int PointPosition { get; }

    public ModbusFixPointConverterData(string valType, int dataLength, int pointPos) 
        : base(valType, dataLength)
    {
        PointPosition = pointPos;
    }
}
