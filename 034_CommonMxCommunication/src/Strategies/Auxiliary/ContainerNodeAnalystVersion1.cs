/*
 * Node index strategy that always uses the node's byte position and ignores any modifier value.
 */
using CommonMxCommunication.Interfaces.Auxiliary;

namespace CommonMxCommunication.Strategies.Auxiliary
{
    public class ContainerNodeAnalystVersion1 : IContainerNodeAnalystStrategy
    {
        public int GetIndex(int position, byte[] indexModifcator)
        {
            return position;
        }
    }
}
