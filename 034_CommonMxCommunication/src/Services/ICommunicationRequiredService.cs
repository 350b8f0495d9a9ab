using CommonMxCommunication.Communications;

namespace CommonMxCommunication.Services
{
    /// <summary>
    /// A device service that talks through the device's communication; the communication plug-ins
    /// set it again when a device moves to another communication object.
    /// </summary>
    public interface ICommunicationRequiredService
    {
        MxDeviceCommunication Communication { get; set; }
    }
}
