/*
 * Turns configuration node options into configurer IOption objects. Options are grouped by runtime
 * type, and only the first option of each mapped type becomes an IOption. Types missing from
 * TypeMap are silently dropped.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Jalmenex.CommonConfiguration.NodeOptions;
using Configurer.CommonObjects.Interfaces;
using Configurer.CommonObjects.Options;


namespace CommonFileConfigurationCommunication.Factories
{
    internal static class OptionsFactory
    {
        internal static List<IOption> CreateOptions(IEnumerable<NodeOption> configOptions)
        {
            var retValue = new List<IOption>();
            // Grouping is by exact runtime type, so a subclass of a mapped option type finds no
            // entry. The lookup keeps first-appearance order, so two ExternalIdOption entries
            // yield one AdditionalIdOption carrying the first one's Id.
            var lookup = configOptions.ToLookup(x => x.GetType());

            foreach (var nextGroup in lookup)
            {
                if (TypeMap.ContainsKey(nextGroup.Key))
                {
                    retValue.Add(TypeMap[nextGroup.Key].Invoke(nextGroup.FirstOrDefault()));
                }
            }

            return retValue;
        }

        /// <summary>
        /// Four entries ignore their argument and build a parameterless option; only
        /// ExternalIdOption passes data on, its Id, which relies on the cast matching the key type.
        /// </summary>
        private static Dictionary<Type, Func<object, IOption>> TypeMap = new Dictionary<Type, Func<object, IOption>>()
        {
            { typeof(OnlineCheckOption), (opt) => { return new CommonFileConfigurationCommunication.Options.OnlineCheckOption(); } },
            { typeof(ConflictCheckOption), (opt) => { return new CommonFileConfigurationCommunication.Options.ConflictCheckOption(); } },
            { typeof(TimeServiceOption), (opt) => { return new CommonFileConfigurationCommunication.Options.TimeServiceOption(); } },
            { typeof(DeviceInfoOption), (opt) => { return new CommonFileConfigurationCommunication.Options.DeviceInfoOption(); } },
            { typeof(ExternalIdOption), (opt) => { return new AdditionalIdOption(((ExternalIdOption)opt).Id); } }
        };
    }
}
