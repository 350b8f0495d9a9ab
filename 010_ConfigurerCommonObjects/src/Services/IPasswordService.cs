using System.Security;
using System.Threading.Tasks;
using Configurer.CommonObjects.CommunicationClasses;

namespace Configurer.CommonObjects.Services
{
    public interface IPasswordService : IDeviceService
    {
        /// <summary>
        /// The new password comes first and the old one second. Mind the order when calling.
        /// </summary>
        Task UpdatePassword(string newPassword, string oldPassword);

        /// <summary>
        /// Current(before password change) connection password. Must be stored in communication.
        /// Should not be null or empty.
        /// </summary>
        string CurrentSessionPassword { get; set; }
        //Sets SecureString to current session password using string.
        SecureString CurrentSessionPasswordSecured { set; }
        
        /// <summary>
        /// Maximum password character length allowed by device or 0 for unlimited
        /// </summary>
        int MaxPasswordLength { get; }     
    }
}
