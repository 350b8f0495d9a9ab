using System.Collections.Generic;
using Configurer.CommonObjects.CommunicationClasses;
using Configurer.CommonObjects.ProjectClasses;

namespace Configurer.CommonObjects.Host
{
    /// <summary>
    /// Host application view exposing the current project, which can be replaced, and the available
    /// communications.
    /// </summary>
    public interface IHost
    {
        Project Project { get; set; }
        IEnumerable<ICommunication> Communications { get; }
    }
}
