/*
 * Attaches option objects to configuration tree nodes, based on their property value and their
 * place in the tree. SetNodeOptions handles one node and calls SetNetworkContainerOptions for
 * matching folders. That method expects a fixed layout of children and reports a warning instead
 * of throwing when the layout differs.
 */
using System;
using System.Collections.Generic;
using Configurer.CommonObjects.ConfigurationClasses;
using Configurer.CommonObjects.DeviceInfoClasses;
using Configurer.CommonObjects.Options;
using CommonMxCommunication.DeviceStructs;
using CommonMxCommunication.Interfaces;
using FenleLix.Localization.Properties;

namespace CommonMxCommunication.Strategies
{
    /// <summary>
    /// Установщик опций для каждого узла в дереве.
    /// </summary>
    public class TreeOptionAnalistVersion1 : ITreeOptionAnalist
    {
        /// <summary>
        /// Folder nodes whose property FullValue is 40 get network container options, and FullValue
        /// 30 adds TimeSettingsOption. Every node gets an AdditionalIdOption carrying its Index.
        /// </summary>
        public void SetNodeOptions(Node node, List<AdditionalStatus> additionalStatuses)
        {
            if (node.Property.FullValue == 40 && node.IsFolder)
            {
                SetNetworkContainerOptions(node, additionalStatuses);
            }

            if (node.Property.FullValue == 30)
            {
                node.Options.Add(new TimeSettingsOption());
            }

            node.Options.Add(new AdditionalIdOption(node.Index));
        }

        /// <summary>
        /// Treats child 0 as the client and child 1 as the server. Client children 0 to 2 get
        /// CommunicationOption, client children 3 to 6 get CommunicationConfigurationOption, and
        /// server child 0 gets CommunicationConfigurationOption.
        /// </summary>
        private void SetNetworkContainerOptions(Node node, List<AdditionalStatus> additionalStatuses)
        {
            try
            {
                Node client = node.Children[0];

                client.Children[0].Options.Add(new CommunicationOption());
                client.Children[1].Options.Add(new CommunicationOption());
                client.Children[2].Options.Add(new CommunicationOption());
                client.Children[3].Options.Add(new CommunicationConfigurationOption());
                client.Children[4].Options.Add(new CommunicationConfigurationOption());
                client.Children[5].Options.Add(new CommunicationConfigurationOption());
                client.Children[6].Options.Add(new CommunicationConfigurationOption());

                Node server = node.Children[1];

                server.Children[0].Options.Add(new CommunicationConfigurationOption());
                Node tcpConnection = server.Children[1];
            }
            catch (Exception)
            {
                // Too few children, or any other exception, adds a warning to additionalStatuses;
                // options added before the failure stay on their nodes.
                additionalStatuses.Add(new AdditionalStatus(ErrorLevel.Warning, Resources.ConfigurationProtocol_TreeOptionsError));
            }
        }
    }
}
