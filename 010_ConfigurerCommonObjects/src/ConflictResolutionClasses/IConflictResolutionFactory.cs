namespace Configurer.CommonObjects.ConflictResolutionClasses
{
    /// <summary>
    /// Returns the conflict resolution service for a given resolution type.
    /// </summary>
    public interface IConflictResolutionFactory
    {
        IConflictResolutionService GetInstance(ConflictResolutionType type);
    }
}
