/*
 * Builds a HartDeviceModel from a device JSON message, using zero or empty values where the
 * message leaves a field null. The base class turns the JObject into a HartDeviceDto. This class
 * then maps the DTO's addresses and its four cached command results into the model's
 * SharedReadBuffer. The cached results keep their IsValid flags from the message, so a device
 * built here can already carry readings for commands 0, 1, 2 and 15 before any hardware access.
 */
using System;
using GraphicsUtility.Hart.Models;
using GraphicsUtility.Hart.Models.SharedReadBufferMessage;
using GraphicsUtility.Messages.ParameterMessage.Common;
using GraphicsUtility.Messages.ParameterMessage.HartProtocol;
using GraphicsUtility.Services.Device;
using Newtonsoft.Json.Linq;
using ShortAddress = Communication.HartLite.ShortAddress;

namespace GraphicsUtility.Hart.Services.MessageResolvers;

public class HartDeviceMessageResolver : DeviceMessageResolverBase
{
    /// <summary>
    /// Passes Hart to the base class as the protocol of the device messages this resolver handles.
    /// </summary>
    public HartDeviceMessageResolver() : base(DeviceProtocolDto.Hart)
    {
    }

    public override HartDeviceModel ResolveDevice(JObject deviceMessageJObj)
    {
        // Deserialization is done by the base class. The first property access below dereferences
        // the result directly, so a null message throws NullReferenceException there.
        var deviceMessage = GetDeviceMessage<HartDeviceDto>(deviceMessageJObj);

        // For the long address, the manufacturer and device type codes default to 0. The device
        // identification number is used only when it has exactly three bytes; otherwise three zero
        // bytes are used, so a four-byte number becomes {0, 0, 0}. The short address defaults to
        // polling address 0. In the shared buffer, byte fields default to 0, byte arrays to empty
        // arrays and IsValid to false, so an absent flag marks that cached result as unread. The
        // user device name is passed through unchanged, even when it is null.
        var response = new HartDeviceModel(deviceMessage!.Id, deviceMessage.DeviceName, deviceMessage.UserDeviceName!)
                       {
                           LongAddress = new Communication.HartLite.LongAddress(deviceMessage?.LongAddress.ManufacturerIdentificationCode ?? 0, deviceMessage?.LongAddress.ManufacturerDeviceTypeCode ?? 0, deviceMessage?.LongAddress.DeviceIdentificationNumber.Length == 3 ? deviceMessage?.LongAddress.DeviceIdentificationNumber : new byte[3]),
                           ShortAddress  = new ShortAddress(deviceMessage?.ShortAddress.PollingAddress ?? 0),

                           SharedReadBuffer = new SharedReadBuffer
                                              {
                                                  Command0Buffer = new Command0SharedBuffer
                                                                   {
                                                                       Flags             = deviceMessage?.SharedReadBufferDto.Command0BufferDto.Flags ?? 0,
                                                                       Header            = deviceMessage?.SharedReadBufferDto.Command0BufferDto.Header ?? 0,
                                                                       DeviceId          = deviceMessage?.SharedReadBufferDto.Command0BufferDto.DeviceId ?? [],
                                                                       DeviceRevision    = deviceMessage?.SharedReadBufferDto.Command0BufferDto.DeviceRevision ?? 0,
                                                                       DeviceType        = deviceMessage?.SharedReadBufferDto.Command0BufferDto.DeviceType ?? [],
                                                                       HardwareRevision  = deviceMessage?.SharedReadBufferDto.Command0BufferDto.HardwareRevision ?? 0,
                                                                       IsValid           = deviceMessage?.SharedReadBufferDto.Command0BufferDto.IsValid ?? false,
                                                                       PreamblesCount    = deviceMessage?.SharedReadBufferDto.Command0BufferDto.PreamblesCount ?? 0,
                                                                       ProtocolRevision  = deviceMessage?.SharedReadBufferDto.Command0BufferDto.ProtocolRevision ?? 0,
                                                                       SoftwareRevision  = deviceMessage?.SharedReadBufferDto.Command0BufferDto.SoftwareRevision ?? 0,
                                                                       PhysicalSignalingCode = deviceMessage?.SharedReadBufferDto.Command0BufferDto.PhysicalSignalingCode ?? 0
                                                                   },

                                                  Command1Buffer = new Command1SharedBuffer
                                                                   {
                                                                       IsValid = deviceMessage?.SharedReadBufferDto.Command1BufferDto.IsValid ?? false,
                                                                       PrimaryVariableUnit = deviceMessage?.SharedReadBufferDto.Command1BufferDto.PrimaryVariableUnit ?? 0,
                                                                       PrimaryVariableValue = deviceMessage?.SharedReadBufferDto.Command1BufferDto.PrimaryVariableValue ?? []
                                                                   },

                                                  Command2Buffer = new Command2SharedBuffer
                                                                   {
                                                                       IsValid = deviceMessage?.SharedReadBufferDto.Command2BufferDto.IsValid ?? false,
                                                                       FixedCurrentValue = deviceMessage?.SharedReadBufferDto.Command2BufferDto.FixedCurrentValue ?? [],
                                                                       PercentOfRange = deviceMessage?.SharedReadBufferDto.Command2BufferDto.PercentOfRange ?? []
                                                                   },

                                                  Command15Buffer = new Command15SharedBuffer
                                                                    {
                                                                       IsValid = deviceMessage?.SharedReadBufferDto.Command15BufferDto.IsValid ?? false,
                                                                       PrimaryVariableUnit = deviceMessage?.SharedReadBufferDto.Command15BufferDto.PrimaryVariableUnit ?? 0,
                                                                       AlarmSelectionCode = deviceMessage?.SharedReadBufferDto.Command15BufferDto.AlarmSelectionCode ?? 0,
                                                                       TransferFunctionCode = deviceMessage?.SharedReadBufferDto.Command15BufferDto.TransferFunctionCode ?? 0,
                                                                       PrimaryVariableDampingValue = deviceMessage?.SharedReadBufferDto.Command15BufferDto.PrimaryVariableDampingValue ?? [],
                                                                       PrimaryVariableLowerRangeValue = deviceMessage?.SharedReadBufferDto.Command15BufferDto.PrimaryVariableLowerRangeValue ?? [],
                                                                       PrimaryVariableUpperRangeValue = deviceMessage?.SharedReadBufferDto.Command15BufferDto.PrimaryVariableUpperRangeValue ?? []
                                                                   }
                                              }
                       };

        // The model gets its own new SharedReadBuffer, so parser writes during later reads affect
        // only this device.
        return response;
    }
}
