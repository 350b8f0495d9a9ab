/*
 * Requires every loader to carry device communication settings that callers can read and replace.
 */
using CommonFileConfigurationCommunication.Communications;

namespace CommonFileConfigurationCommunication.Communications.Loaders
{
	public interface ILoader
	{
		IDeviceCommunicationSettings CommunicationSettings { get; set; }
	}
}
