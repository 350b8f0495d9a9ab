/*
 * Enumerations for the device address width and for the Jalmenex wire data types that choose a
 * converter.
 */
namespace GraphicsUtility.Jalmenex.Models;

public enum AddressLengthType
{
    Bits8,
    Bits11
}

public enum JalmenexType
{
    Float,
    STORED_DOT,
    DEC_dot,
    DEC_dot_SGND,
    Bool,
    Enum,
    U,
    I,
    CLK_frm_DateTime,
    CLK_frm_Time,
    ASCII
}
