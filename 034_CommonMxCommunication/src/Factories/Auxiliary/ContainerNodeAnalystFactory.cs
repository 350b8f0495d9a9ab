/*
 * Chooses the node analyst by protocol number. Only 3 gets the version-1 analyst; every other
 * value, 4 included, falls back to the default analyst.
 */
using CommonMxCommunication.Interfaces.Auxiliary;
using CommonMxCommunication.Strategies.Auxiliary;

namespace CommonMxCommunication.Factories.Auxiliary
{
    public static class ContainerNodeAnalystFactory
    {
        public static IContainerNodeAnalystStrategy GetContainerNodeAnalyst(int protocolVersion)
        {
            if (protocolVersion == 3)
            {
                return new ContainerNodeAnalystVersion1();
            }
            return new ContainerNodeAnalystDef();
        }
    }
}
