/*
 * Event data that carries only the id of a parameter.
 */
using GraphicsUtility.Models.Events;

namespace GraphicsUtility.App.Models
{
    public class ParameterEventArgs(Guid parameterId) : EventArgsBase
    {
        /// <summary>
        /// For a parameter whose values are not polled (a constant line: static, not polled).
        /// </summary>
        public ParameterEventArgs(Guid parameterId, bool isStatic, bool isPolled) : this(parameterId)
        {
            IsStatic = isStatic;
            IsPolled = isPolled;
        }

        public bool IsStatic { get; }

        public bool IsPolled { get; } = true;

        public Guid ParameterId { get; } = parameterId;
    }
}
