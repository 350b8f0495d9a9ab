using System;
using System.Collections.Generic;

namespace Configurer.CommonObjects.CommunicationClasses
{
    /// <summary>
    /// Id is an object, so equality depends on the boxed type: a boxed int 1 and a boxed long 1 are
    /// not equal.
    /// </summary>
    public interface IParametersCommunication
    {
        /// <summary>
        /// Communication uinique Id. Could be of any given type.
        /// For example - short, int, string, guid, object.
        /// </summary>
        object Id { get; }

        /// <summary>
        /// List of known types used in prior or other instance versions.
        /// </summary>
        List<Type> KnownTypes { get; }
    }
}
