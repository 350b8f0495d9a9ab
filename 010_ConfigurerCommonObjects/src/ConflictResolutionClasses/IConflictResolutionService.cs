using System.Threading.Tasks;

namespace Configurer.CommonObjects.ConflictResolutionClasses
{
    /// <summary>
    /// Carries out one conflict resolution asynchronously.
    /// </summary>
    public interface IConflictResolutionService
    {
        Task Resolve();
    }
}
