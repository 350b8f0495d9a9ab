/*
 * Describes the error status that Parameter assigns when its validator rejects a value, with a
 * fixed name, description, priority and icon.
 */
using System;
using UIThemes;
using Configurer.CommonObjects.Interfaces;

namespace Configurer.CommonObjects.ConfigurationClasses
{
    /// <summary>
    /// Статус "Ошибка".
    /// </summary>
    public class ErrorStatus : IStatus, IEquatable<IStatus>
    {
        public string Name => "Error";

        public string Description => "Error description";

        public int Priority => 100; 

        public bool Equals(IStatus other)
        {
            // Equal to any IStatus with the same Name, whatever its type; null gives false.
            return Name == other?.Name;
        }

        public System.Drawing.Bitmap Image => Icons16Pixel.ErrorStatus;
    }
}
