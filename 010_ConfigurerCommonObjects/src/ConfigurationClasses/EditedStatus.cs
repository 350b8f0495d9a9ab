/*
 * Describes the "changed" status that Parameter assigns when a user-set value passes validation.
 * It has a fixed name, description, priority and icon, and two statuses count as equal when their
 * names match.
 */
using System;
using System.ComponentModel;
using Configurer.CommonObjects.ConfigurationClasses;
using Configurer.CommonObjects.Interfaces;
using UIThemes;
using Configurer.CommonObjects.ValueTypes;
using Jalmenex.Common.Tools.Logging;

namespace Configurer.CommonObjects.ConfigurationClasses
{
    /// <summary>
    /// Статус "Изменено".
    /// </summary>
    public class EditedStatus : IStatus, IEquatable<IStatus>
    {
        public string Name => "Changed";
        public string Description => "Changed description";
        public int Priority => 200; 

        public bool Equals(IStatus other)
        {
            // Equality rests on Name alone, so separate instances compare equal; Parameter relies
            // on this to avoid replacing one status with an equal one.
            return Name == other?.Name;
        }

        public System.Drawing.Bitmap Image => Icons16Pixel.EditedStatus;
    }
}
