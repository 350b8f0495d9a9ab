using System.Collections.Generic;
using Configurer.CommonObjects.ConfigurationClasses;
using Configurer.CommonObjects.DataValidators;
using Configurer.CommonObjects.Interfaces;
using FenleLix.Localization.Properties;
using Attribute = Configurer.CommonObjects.ConfigurationClasses.Attribute;

namespace CommonFileConfigurationCommunication.Factories
{
    /// <summary>
    /// Read-only attributes shown beside a parameter: its default value, the limits of a numeric
    /// validator and the unit of measurement when a suffix is set.
    /// </summary>
    internal static class AttributeFactory
    {
        internal static IEnumerable<Attribute> CreateAttrubutes(ElementType type, object defaultValue, string suffix, IValidator validator)
        {
            var attributes = new List<Attribute> {new Attribute(Resources.DefaultValue, defaultValue, AccessRights.ReadOnly, type)};

            if (validator is BaseNumericValidator numericValidator)
            {
                attributes.Add(new Attribute(Resources.MinValue, numericValidator.MinValue, AccessRights.ReadOnly, type));
                attributes.Add(new Attribute(Resources.MaxValue, numericValidator.MaxValue, AccessRights.ReadOnly, type));
            }

            if (!string.IsNullOrWhiteSpace(suffix))
            {
                attributes.Add(new Attribute(Resources.UnitOfMesurement, suffix, AccessRights.ReadOnly, ElementType.String));
            }

            return attributes;
        }
    }
}
