/*
 * Picks a node's index for ContainerNodeVersion1: the Int32 in the first four bytes of the given
 * modifier value when one is passed, otherwise the node's byte position.
 */
using System;
using CommonMxCommunication.DeviceStructs;
using CommonMxCommunication.Interfaces.Auxiliary;

namespace CommonMxCommunication.Strategies.Auxiliary
{
    public class ContainerNodeAnalystDef : IContainerNodeAnalystStrategy
    {
        public int GetIndex(int position, byte[] indexModifcator)
        {
            return indexModifcator != null ? BitConverter.ToInt32(indexModifcator, 0) : position;
        }
    }
}
