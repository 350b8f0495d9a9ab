/*
 * Builds the analysts that run over a parsed device. The function analyst gets the container
 * archive parser chosen for the protocol version.
 */
using CommonMxCommunication.Factories.Auxiliary;
using CommonMxCommunication.Interfaces;
using CommonMxCommunication.Strategies;

namespace CommonMxCommunication.Factories
{
    /// <summary>
    /// Analysts of a parsed device for a protocol version.
    /// </summary>
    public static class AnalystsFactory
    {
        public static IDeviceFunctionAnalyst GetDeviceFunctionAnalyst(string protocolVersion, object addition)
        {
            return new DeviceFunctionAnalystVersion1(ContainerArchiveParserFactory.GetContainerArchiveParser(protocolVersion));
        }

        public static ITreeOptionAnalist GetTreeOptionAnalist(string protocolVersion)
        {
            // A new analyst is created on each call.
            return new TreeOptionAnalistVersion1();
        }
    }
}
