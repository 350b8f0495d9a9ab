namespace CommonMxCommunication.Interfaces.Auxiliary
{
    /// <summary>
    /// Gives the index of a node: its position in the node area or its unique id modificator.
    /// </summary>
    public interface IContainerNodeAnalystStrategy
    {
        int GetIndex(int position, byte[] indexModificator);
    }
}
