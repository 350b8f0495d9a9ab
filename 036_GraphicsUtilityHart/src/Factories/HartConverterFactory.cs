/*
 * Creates a new value converter for a parameter element type and passes the data length on to it;
 * the value resolver always asks for length 4. Float, UInt, String and Int are supported. Any
 * other type throws ArgumentOutOfRangeException carrying the value.
 */
using System;
using GraphicsUtility.Hart.Converters;
using GraphicsUtility.Hart.Interfaces;
using GraphicsUtility.Models.Parameters;

namespace GraphicsUtility.Hart.Factories;

internal static class HartConverterFactory
{
    internal static IHartValueConverter GetConverter(ElementType type, int dataLength)
    {
        return type switch
               {
                   ElementType.Float   => new FloatHartConverter(dataLength),
                   ElementType.UInt    => new UnsignedHartConverter(dataLength),
                   ElementType.String  => new StringHartConverter(dataLength),
                   ElementType.Int     => new SignedHartConverter(dataLength),

                   _ => throw new ArgumentOutOfRangeException(nameof(type), type, null)
               };
    }
}
