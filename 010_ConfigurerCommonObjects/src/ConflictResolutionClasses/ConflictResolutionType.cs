/*
 * Ways to settle a device conflict: flash the device, replace it, or add it.
 */
namespace Configurer.CommonObjects.ConflictResolutionClasses
{
    public enum ConflictResolutionType
    {
        FlashingDevice,
        ReplaceDeviceInProject,
        AddDeviceToProject
    }
}
