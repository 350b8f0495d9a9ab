/*
 * Registers the optional services a parsed device supports on its communication object, keyed by
 * interface type name. The protocol info service is always registered. Each folder node then adds
 * a time service when its property value is 30, or an archive service when it is 32. A failure for
 * one node adds a warning and is logged without stopping the scan.
 */
using System;
using System.Linq;
using Configurer.CommonObjects.DeviceInfoClasses;
using Configurer.CommonObjects.Services;
using CommonMxCommunication.Communications;
using CommonMxCommunication.DeviceStructs;
using CommonMxCommunication.Interfaces;
using CommonMxCommunication.Services;
using System.Collections.Generic;
using FenleLix.Localization.Properties;
using Jalmenex.Common.Tools.Logging;

namespace CommonMxCommunication.Strategies
{
    public class DeviceFunctionAnalystVersion1 : IDeviceFunctionAnalyst
    {
        readonly Interfaces.Auxiliary.IArchiveParser _archiveParser;

        #region .ctor
        public DeviceFunctionAnalystVersion1(Interfaces.Auxiliary.IArchiveParser archiveParser)
           
        {
            _archiveParser = archiveParser;
        }

        #region IDeviceFunctionAnalyst Members

        public void ServiceAnalysys(MxProtocolDevice device, MxDeviceCommunication communication, List<AdditionalStatus> additionalStatuses)
        {
            communication.AvailableServices[typeof (IProtocolInfoService).Name] = CreateProtocolInfoService(device.DeviceContainers);
            foreach (var node in device.AllNodesFlatten.Where(node => node.IsFolder))
            {
                try
                {
                    // The indexer replaces any earlier entry, so when several folders match, the
                    // last one's service is kept.
                    if (node.Property.FullValue == 30)
                        communication.AvailableServices[typeof(ITimeService).Name] = new TimeService(communication, node);
                    if (node.Property.FullValue == 32)
                        communication.AvailableServices[typeof(IArchiveService).Name] = new ArchiveService(communication, _archiveParser);
                }
                catch (Exception exc)
                {
                    additionalStatuses.Add(new AdditionalStatus(ErrorLevel.Warning, Resources.ServiceCreationError));
                    JalmenexLogging.LogInfoException(typeof(DeviceFunctionAnalystVersion1), "ServiceAnalysys", node?.Name, exc);
                }
            }
        }
        private ProtocolInfoService CreateProtocolInfoService(IEnumerable<int> deviceContainers)
        {
            var additionalProperties = new List<Tuple<string, string>>();

            IList<int> containers = deviceContainers as IList<int> ?? deviceContainers.ToList();
            // The Modbus TCP protocol entry is added only when both container ids 400 and 4352 are
            // present; otherwise the service gets an empty property list.
            if (containers.Contains(400) && containers.Contains(4352))
            {
                additionalProperties.Add(new Tuple<string, string>(Resources.Protocol, Resources.ModbusTcp));
            }
            return new ProtocolInfoService(additionalProperties);
        }
        #endregion

        #endregion
    }
}
