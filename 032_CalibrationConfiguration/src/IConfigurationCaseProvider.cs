/*
 * Contract for loading and saving a configuration case and its metadata, either from a file path
 * or from a sequence of strings; writing takes the metadata and the case together.
 */
using System.Collections.Generic;

namespace Calibration.Configuration
{
    public interface IConfigurationCaseProvider
    {
        ConfigurationCase ReadConfiguration(string filePath);

        ConfigurationCase ReadConfiguration(IEnumerable<string> data);

        void WriteConfiguration(string filePath, ConfigurationCaseMetadata metadata, ConfigurationCase data);

        ConfigurationCaseMetadata ReadMetaData(string filePath);

        ConfigurationCaseMetadata ReadMetaData(IEnumerable<string> data);
    }
}
