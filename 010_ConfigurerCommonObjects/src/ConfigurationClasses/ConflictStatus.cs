/*
 * Describes the conflict status that a configuration element can show, with a fixed name,
 * description, priority and icon; two statuses count as equal when their names match.
 */
using System;
using UIThemes;
using Configurer.CommonObjects.Interfaces;

namespace Configurer.CommonObjects.ConfigurationClasses
{
    /// <summary>
    /// Статус "Конфликт".
    /// </summary>
    public class ConflictStatus : IStatus, IEquatable<IStatus>
    {
        public string Name => "Warning Status";

        public string Description => "Warning";

        /// <summary>
        /// Sits between ErrorStatus (100) and EditedStatus (200).
        /// </summary>
        public int Priority => 150;

        public bool Equals(IStatus other)
        {
            // Compares only Name, so any IStatus carrying the same name is equal; a null argument
            // gives false.
            return Name == other?.Name;
        }

        public System.Drawing.Bitmap Image => Icons16Pixel.ConflictStatus;
    }
}
