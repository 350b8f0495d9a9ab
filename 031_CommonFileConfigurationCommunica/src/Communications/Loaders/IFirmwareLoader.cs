/*
 * Adds to a loader an awaitable firmware update from a file, with optional integer progress.
 */
using System;
using System.Threading.Tasks;

namespace CommonFileConfigurationCommunication.Communications.Loaders
{
	public interface IFirmwareLoader : ILoader
	{
		Task<bool> UpdateFirmware(string filePath, IProgress<int> progress = null);
	}
}
