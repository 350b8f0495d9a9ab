/*
 * Autodetect fixed-point converter, adding a point position.
 */
namespace GraphicsUtility.Messages.ParameterMessage.AutodetectProtocol.ConverterData;

public class AutodetectFixPointConverterDataDto : AutodetectConverterDataBaseDto
{
    public int PointPosition { get; set; }
}
