/*
 * Maps a node's element type to the converter that reads and writes its raw register bytes. The
 * byte size comes from the node's property and is passed to the converters that take one.
 */
using System;
using System.Collections.Generic;
using CommonMxCommunication.Converters;
using CommonMxCommunication.DeviceStructs;
using CommonMxCommunication.Interfaces;
using Configurer.CommonObjects.ConfigurationClasses;

namespace CommonMxCommunication.Factories
{
    /// <summary>
    /// Picks the converter of a node's value by its element type and size. Floats carry the
    /// device's error codes (see DecimalWithErrorCodeConveter).
    /// </summary>
    public static class ConverterFactory
    {
        public static IModbusValueConverter GetConverter(ElementType elementType, Node node, IList<string> stringResources)
        {
            // ValueSize is read once for every case. The enum, stream and IP converters are built
            // without it; the enum converter gets the node instead.
            var size = (int)node.Property.ValueSize;
            switch (elementType)
            {
                case ElementType.CfgFloat:
                    // Floats go through a wrapper around the float converter that is given the
                    // error code strings, so device error codes can be shown as text.
                    return new DecimalWithErrorCodeConveter<FloatModbusConveter>(size, ErrorCodeStringCollection.Strings);
                case ElementType.CfgFix:
                    // The fixed-point converter gets the node as well as the size.
                    return new FixPointConverter(size, node);
                case ElementType.CfgUInt:
                    return new UnsignedModbusConverter(size);
                case ElementType.CfgInt:
                    return new SignedModbusConverter(size);
                case ElementType.CfgEnum:
                    return new EnumConverter(node, stringResources);
                case ElementType.CfgDateTime:
                    return new DateTimeConveter(size);
                case ElementType.CfgDate:
                    return new DateConveter(size);
                case ElementType.CfgTime:
                    return new TimeConverter(size);
                case ElementType.CfgString:
                    return new StringConverter(size);
                case ElementType.CfgMacIp:
                    return new StreamConveter();
                case ElementType.CfgIp:
                    return new IpAddressConverter();
                case ElementType.PPM:
                    // PPM has no converter of its own, so it recurses with the node's own value
                    // type. For example, a Float node maps to CfgFloat and gets the float
                    // converter. ToElementType never returns PPM, so the recursion stops after one
                    // step.
                    return GetConverter(node.Property.ValueType.ToElementType(), node, stringResources);
                default:
                    // Any other element type throws ArgumentOutOfRangeException.
                    throw new ArgumentOutOfRangeException(nameof(elementType), elementType, null);
            }
        }
    }
}
