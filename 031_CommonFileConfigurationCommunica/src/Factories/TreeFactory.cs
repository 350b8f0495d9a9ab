/*
 * Turns a flat list of tree nodes into a ParameterCatalogue hierarchy and also collects every
 * parameter it builds into one private list. The constructor builds the tree first and only then
 * filters that list into four option-specific parameter sets, so the selections see exactly the
 * parameters that were built successfully. A node that throws while being built is skipped. For
 * that node an error is appended to the caller's additionalStatuses list and the exception is
 * logged, so one bad node does not abort the whole tree.
 */
namespace CommonFileConfigurationCommunication.Factories
{
    using Configurer.CommonObjects.ConfigurationClasses;
    using Configurer.CommonObjects.DeviceInfoClasses;
    using Configurer.CommonObjects.Interfaces;
    using Jalmenex.CommonConfiguration.TreeNodes;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    internal class TreeFactory
    {
        /// <summary>
        /// The call order matters: each SelectWithOptions call reads _allParameters, which is empty
        /// until CreateTree has run.
        /// </summary>
        internal TreeFactory(List<Node> nodes, List<AdditionalStatus> additionalStatuses)
        {
            this.Root = this.CreateTree(nodes, additionalStatuses);
            this.OnlineCheckParameters = this.SelectWithOptions<CommonFileConfigurationCommunication.Options.OnlineCheckOption>();
            this.ConflictCheckParameters = this.SelectWithOptions<CommonFileConfigurationCommunication.Options.ConflictCheckOption>();
            this.TimeServiceParameters = this.SelectWithOptions<CommonFileConfigurationCommunication.Options.TimeServiceOption>();
            this.DeviceInfoParameters = this.SelectWithOptions<CommonFileConfigurationCommunication.Options.DeviceInfoOption>();
        }

        internal ParameterCatalogue Root { get; }
        internal IEnumerable<Configurer.CommonObjects.ConfigurationClasses.Parameter> OnlineCheckParameters { get; }
        internal IEnumerable<Configurer.CommonObjects.ConfigurationClasses.Parameter> ConflictCheckParameters { get; }
        internal IEnumerable<Configurer.CommonObjects.ConfigurationClasses.Parameter> TimeServiceParameters { get; }
        internal IEnumerable<Configurer.CommonObjects.ConfigurationClasses.Parameter> DeviceInfoParameters { get; }

        /// <summary>
        /// CreateTree fills this list in the order it builds parameters, and SelectWithOptions only
        /// ever reads it.
        /// </summary>
        private readonly List<Configurer.CommonObjects.ConfigurationClasses.Parameter> _allParameters = new List<Configurer.CommonObjects.ConfigurationClasses.Parameter>();

        private ParameterCatalogue CreateTree(List<Node> nodes, List<AdditionalStatus> additionalStatuses)
        {
            // The synthetic root has an empty name, no parent, no options, read-only access and id
            // 0. Any node whose parent is not a known catalogue is hung here.
            var root = new ParameterCatalogue(string.Empty, new List<ParameterCatalogue>(), new List<Configurer.CommonObjects.ConfigurationClasses.Parameter>(), null, new List<IOption>(),
                AccessRights.ReadOnly, 0);

            // Maps the TreeId of each catalogue built so far to that catalogue, so that later
            // nodes can find their parent by TreeParentId.
            var iDsDictionary = new Dictionary<int, ParameterCatalogue>();
            // GroupBy keeps groups in the order their parent id first appears, and keeps node
            // order within each group. A parent catalogue therefore has to be built before any
            // group that refers to it is reached.
            foreach (var groupByParentId in nodes.GroupBy(node => node.TreeParentId))
            {
                foreach (var node in groupByParentId)
                {
                    try
                    {
                        // If the parent id is not registered yet, the node goes under the root.
                        // This covers true top-level nodes, but it also catches children whose
                        // parent comes later or whose parent failed to build.
                        var pc = iDsDictionary.ContainsKey(node.TreeParentId)
                            ? iDsDictionary[node.TreeParentId]
                            : root;

                        if (node is Catalog)
                        {
                            var catalog = CreateCatalogue(node as Catalog, pc);
                            pc.SubCatalogues.Add(catalog);
                            // The catalogue is attached to its parent before this Add. A duplicate
                            // TreeId makes Add throw, which leaves the catalogue in the tree but
                            // unregistered, and reports it through the catch below.
                            iDsDictionary.Add(node.TreeId, catalog);
                        }

                        // A node that is neither a Catalog nor a Parameter matches neither check
                        // and is ignored without any status.
                        if (node is Jalmenex.CommonConfiguration.TreeNodes.Parameter)
                        {
                            var parameter = ParameterFactory.CreateParameter(node as Jalmenex.CommonConfiguration.TreeNodes.Parameter, pc);
                            pc.Parameters.Add(parameter);
                            this._allParameters.Add(parameter);
                        }
                    }
                    catch (Exception e)
                    {
                        // The message template depends on the node kind: parameters get the
                        // parameter error text, and anything else gets the catalogue text, which
                        // also carries the application title.
                        additionalStatuses.Add(new AdditionalStatus(ErrorLevel.Error, node is Jalmenex.CommonConfiguration.TreeNodes.Parameter
                            ? string.Format(
                                FenleLix.Localization.Properties.Resources.FileConfiguration_ParameterConstructionError,
                                node.Name)
                            : string.Format(
                                FenleLix.Localization.Properties.Resources
                                    .FileConfiguration_CatalogConstructionError, node.Name, FenleLix.Brand.Properties.Resources.AppTitleMessage)));
                        Jalmenex.Common.Tools.Logging.JalmenexLogging.LogErrorException(typeof(TreeFactory), nameof(this.CreateTree), node.Name, e,
                            $"ParentId {node.TreeParentId}, NodeId{node.TreeId}");
                    }
                }
            }
            return root;
        }

        /// <summary>
        /// Returns a new list of the already built parameters that carry at least one option of
        /// type T. The list is filled once, when the constructor calls this, so it does not follow
        /// later changes to _allParameters.
        /// </summary>
        private IEnumerable<Configurer.CommonObjects.ConfigurationClasses.Parameter> SelectWithOptions<T>()
        {
            var list = new List<Configurer.CommonObjects.ConfigurationClasses.Parameter>();
            list.AddRange(this._allParameters.Where(par => par.Options.OfType<T>().Any()));
            return list;
        }

        /// <summary>
        /// Visibility maps to full access or no access. The node's TreeId becomes the catalogue id,
        /// so children can find it through the dictionary in CreateTree.
        /// </summary>
        private static ParameterCatalogue CreateCatalogue(Catalog node, ParameterCatalogue parent) => new ParameterCatalogue(
            node.Name, 
            new List<ParameterCatalogue>(), 
            new List<Configurer.CommonObjects.ConfigurationClasses.Parameter>(), 
            parent, 
            OptionsFactory.CreateOptions(node.Options), 
            node.IsVisble ? AccessRights.All : AccessRights.None, 
            node.TreeId);
    }
}
