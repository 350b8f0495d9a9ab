namespace Jalmenex.CommonConfiguration {
    /// <summary>
    /// Канал связи с устройством
    /// </summary>
    public enum Channels {
        /// <summary>
        /// Com is 0, TcpIp is 1 and Usb is 2. Reordering changes these numbers.
        /// </summary>
        Com,
        TcpIp,
        Usb
    }
}
