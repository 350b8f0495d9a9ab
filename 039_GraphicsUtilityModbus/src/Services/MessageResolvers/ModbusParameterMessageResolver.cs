/*
 * Builds a ModbusParameterModel from a parameter message of a Modbus device: register address,
 * byte and word order, read command and register count from the message, converter data from the
 * first converter-data resolver that accepts it (the default one last).
 */
using GraphicsUtility.Messages.ParameterMessage.Common;
using GraphicsUtility.Messages.ParameterMessage.ModbusProtocol;
using GraphicsUtility.Modbus.Exceptions;
using GraphicsUtility.Modbus.Models;
using GraphicsUtility.Modbus.Services.MessageResolvers.ConverterData;
using GraphicsUtility.Models.Parameters;
using GraphicsUtility.Services.Parameter;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GraphicsUtility.Modbus.Services.MessageResolvers;

public class ModbusParameterMessageResolver(IEnumerable<IModbusConverterDataMessageResolver> converterDataResolvers)
    : ParameterMessageResolverBase(DeviceProtocolDto.Modbus)
{
    public override ParameterModel ResolveParameter(JObject parameterMessageJObj)
    {
        ModbusParameterDto paramDto;
        try
        {
            paramDto = GetParamMessage<ModbusParameterDto>(parameterMessageJObj);
        }
        catch (JsonException)
        {
            throw new ModbusParameterParseException(parameterMessageJObj);
        }

        var converterDataResolver = converterDataResolvers
            .OrderBy(r => r is ModbusDefaultConverterDataMessageResolver)
            .First(r => r.CanResolve(parameterMessageJObj));

        return new ModbusParameterModel(paramDto.Id, paramDto.Name, (ElementType)paramDto.ElementType, paramDto.FullName.Trim())
        {
            ModbusAddress = paramDto.ModbusAddress,
            IsLittleEndian = paramDto.IsLittleEndian,
            IsLittleEndianWords = paramDto.IsLittleEndianWords,
            ModbusReadCommand = (ModbusReadCommand)paramDto.ModbusReadCommand,
            DataLength = paramDto.DataLength,
            ModbusConverterData = converterDataResolver.Resolve(parameterMessageJObj),
        };
    }
}
