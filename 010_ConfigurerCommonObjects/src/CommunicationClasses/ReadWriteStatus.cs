/*
 * Outcome of a read or write. Failed, Partial, PartialSuccessful and Some are aliases of Fail and
 * PartialSuccess.
 */
namespace Configurer.CommonObjects.CommunicationClasses
{
    public enum ReadWriteStatus
    {
        Success,
        Fail,
        PartialSuccess,
        Failed = Fail,
        Partial = PartialSuccess,
        PartialSuccessful = PartialSuccess,
        Some = PartialSuccess
    }
}
