/*
 * Event data that carries only the id of a parameter.
 */
using GraphicsUtility.Models.Events;

namespace GraphicsUtility.App.Models
{
    public class ParameterEventArgs(Guid parameterId) : EventArgsBase
    {
        public Guid ParameterId { get; } = parameterId;
    }
}
