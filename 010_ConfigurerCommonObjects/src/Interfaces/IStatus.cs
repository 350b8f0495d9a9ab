using System;
using System.Drawing;

namespace Configurer.CommonObjects.Interfaces
{
    /// <summary>
    /// A displayable status with a name, description, priority and image, comparable for equality.
    /// </summary>
    public interface IStatus : IEquatable<IStatus>
    {
        string Name { get; }
        string Description {get;}
        int Priority {get;}
        Bitmap Image { get; }
    }
}
