using System.Linq;

namespace CommonMxCommunication.Interfaces.Auxiliary
{
    /// <summary>
    /// Finds the containers of a device program: container id to the offsets of its records.
    /// </summary>
    public interface IContainerStrategy
    {
        ILookup<int, int> ContainersOffsets(byte[] workingProgram);

        byte[] GetContainer(byte[] workingProgram, int offset);
    }
}
