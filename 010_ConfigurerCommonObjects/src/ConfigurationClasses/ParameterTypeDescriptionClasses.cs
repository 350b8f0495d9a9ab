/*
 * Enums for a parameter's access rights, element data type and preferred display format.
 */
namespace Configurer.CommonObjects.ConfigurationClasses
{
    public enum AccessRights
    {
        ReadWrite,
        Read,
        Write,
        None,
        IsHumanReadable,
        /// <summary>
        /// RW and All equal ReadWrite. R and ReadOnly equal Read. Hidden equals None.
        /// </summary>
        RW = ReadWrite,
        All = ReadWrite,
        R = Read,
        ReadOnly = Read,
        Hidden = None
    }

    public enum ElementType
    {
        /// <summary>
        /// Members take implicit values 0 to 29 in order.
        /// </summary>
        Float,
        FixPoint,
        Unsigned,
        Signed,
        Enum,
        DateTime,
        Date,
        Time,
        String,
        Stream,
        IpAddress,
        CfgFloat,
        CfgFix,
        CfgUInt,
        CfgInt,
        CfgDate,
        CfgDateTime,
        CfgTime,
        CfgString,
        CfgEnum,
        CfgMacIp,
        CfgIp,
        PPM,
        Int,
        Integer,
        DecDot,
        Bool,
        Clock,
        Frame,
        Binary
    }

    public enum ElementDesiredView
    {
        None,
        String,
        Decimal,
        Hex,
        Ipv4,
        Bin,
        Phone,
        MacAddress,
        IpAddress,
        IpAddress4,
        IpAddress6,
        Ip,
        Bpulse,
        Bcode,
        Seconds,
        /// <summary>
        /// Default equals None, and Binary equals Bin.
        /// </summary>
        Default = None,
        Binary = Bin
    }
}
