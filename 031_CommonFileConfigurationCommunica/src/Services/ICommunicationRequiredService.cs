/*
 * Marks a service that needs communication, exposing the loader it uses.
 */
using CommonFileConfigurationCommunication.Communications.Loaders;

namespace CommonFileConfigurationCommunication.Services
{
	public interface ICommunicationRequiredService
	{
		ILoader Loader { get; }
	}
}
