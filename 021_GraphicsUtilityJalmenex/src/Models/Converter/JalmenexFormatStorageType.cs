/*
 * Storage formats for numeric values; converters cast these by number to the library enum.
 */
namespace GraphicsUtility.Jalmenex.Models.Converter;

public enum JalmenexFormatStorageType
{
    Bin,
    Bcd
}
