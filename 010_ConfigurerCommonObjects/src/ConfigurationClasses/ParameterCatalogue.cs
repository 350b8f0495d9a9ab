/*
 * One node in a tree of parameter catalogues. Each node holds sub-catalogues, parameters, options,
 * access rights and a link to its parent. IsReference = true keeps shared references, and so the
 * parent and child cycles, intact when serialized. FullName is built by walking up through Parent.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Configurer.CommonObjects.ConfigurationClasses
{
    [DataContract(IsReference = true)]
    public class ParameterCatalogue
    {
        public ParameterCatalogue(string name, IList<ParameterCatalogue> subCatalogues, IList<Parameter> parameters,
                                  ParameterCatalogue parent, IEnumerable<Interfaces.IOption> options, AccessRights accessRights,
                                  object id = null)
        {
            // Null lists become empty lists.
            SubCatalogues = subCatalogues ?? new List<ParameterCatalogue>();
            Parameters = parameters ?? new List<Parameter>();
            // Options are copied into a new list, and a null argument throws
            // ArgumentNullException.
            Options = new List<Interfaces.IOption>(options);
            Name = name;
            Parent = parent;
            AccessRights = accessRights;
            // Without a given id, a new Guid is used. Empty passes 0.
            Id = id ?? Guid.NewGuid();
        }

        [DataMember]
        public object Id { get; private set; }
        [DataMember]
        public string Name { get; private set; }

        [DataMember]
        public AccessRights AccessRights { get; private set; }

        [DataMember]
        public IList<ParameterCatalogue> SubCatalogues { get; private set; }
        [DataMember]
        public IList<Parameter> Parameters { get; private set; }
        /// <summary>
        /// Catalogue's additional options.
        /// </summary>
        [DataMember]
        public IEnumerable<Interfaces.IOption> Options { get; private set; }
        [DataMember]
        public ParameterCatalogue Parent { get; private set; }

        public string FullName {
            get
            {
                // A root has an empty full name, so every path starts with a dot. For root R, then
                // A, then B: A gives ".A" and B gives ".A.B".
                return Parent == null ? string.Empty : string.Format("{0}.{1}", Parent.FullName, Name);
            }
        }

        public override string ToString()
        {
            // base.ToString yields the type's full name.
            return string.Format("{0} -> {1}", Name, base.ToString());
        }

        /// <summary>
        /// Builds a new instance on each access, so reference comparison with Empty never matches.
        /// </summary>
        public static ParameterCatalogue Empty
        {
            get
            {
                return new ParameterCatalogue("__empty", new List<ParameterCatalogue>(), new List<Parameter>(), null,
                    new List<Interfaces.IOption>(), AccessRights.None, 0);
            }
        }
    }
}
