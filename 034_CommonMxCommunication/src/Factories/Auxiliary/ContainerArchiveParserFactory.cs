/*
 * Returns the archive parser for a protocol version. "3", "4" and every other value, null
 * included, get the same parser type, so no version is rejected here.
 */
using CommonMxCommunication.Interfaces.Auxiliary;
using CommonMxCommunication.Strategies.Auxiliary;

namespace CommonMxCommunication.Factories.Auxiliary
{
    public static class ContainerArchiveParserFactory
    {
        public static IArchiveParser GetContainerArchiveParser(string protocolVersion)
        {
            switch (protocolVersion)
            {
                case "3":
                case "4":
                    return new ArchiveLornetraParserVersion1();
                default:
                    return new ArchiveLornetraParserVersion1();
            }
        }
    }
}
