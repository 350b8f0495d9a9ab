namespace Configurer.CommonObjects.ConfigurationClasses
{
    /// <summary>
    /// ReadWrite is 0, so an unset AccessRights field grants read and write.
    /// </summary>
    public enum AccessRights
    {
        ReadWrite,
        Read,
        Write,
        None
    }

    public enum ElementType
    {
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
        IpAddress
    }

    /// <summary>
    /// None means no preferred view.
    /// </summary>
    public enum ElementDesiredView
    {
        None,
        String,
        Decimal,
        Hex,
        Ipv4,
        Bin,
        Phone
    }
}
