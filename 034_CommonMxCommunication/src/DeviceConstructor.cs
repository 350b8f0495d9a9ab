/*
 * Builds the parameter tree of a Device from a parsed configuration, and separately refreshes
 * parameter values over Modbus. ConstructDevice walks the configuration tree recursively.
 * CreateCatalogue turns folder nodes into catalogues and other nodes into parameters through
 * CreateParameter. Each parameter's element type, converter, attributes, name and access rights
 * come from its node's modificators. While the tree is built, the caller's status list is held in
 * a field so that attribute failures can be reported as warnings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Configurer.CommonObjects.CommunicationClasses;
using Configurer.CommonObjects.ConfigurationClasses;
using Configurer.CommonObjects.DeviceInfoClasses;
using Configurer.CommonObjects.ProjectClasses;
using Configurer.CommonObjects.Services;
using CommonMxCommunication.Communications;
using CommonMxCommunication.DeviceStructs;
using CommonMxCommunication.Factories;
using CommonMxCommunication.Helpers;
using CommonMxCommunication.Interfaces;
using CommonMxCommunication.Services;
using Jalmenex.Common.Tools.Crypto;
using FenleLix.Localization.Properties;
using Jalmenex.Common.Tools.Logging;
using System.Threading.Tasks;
using Modbus.Device;
using Attribute = Configurer.CommonObjects.ConfigurationClasses.Attribute;

namespace CommonMxCommunication
{
    public class DeviceConstructor
    {
        /// <summary>
        /// Caller-owned status list, assigned at the start of ConstructDevice. CreateAttribute
        /// appends warnings to it during the build, so it must be set before CreateCatalogue runs.
        /// </summary>
        List<AdditionalStatus> _additionalStatuses;

        public Device ConstructDevice(MxProtocolDevice mxDevice, MxDeviceCommunication communucation, List<AdditionalStatus> additionalStatuses, string password)
        {
            _additionalStatuses = additionalStatuses;
            var root = mxDevice.ConfigurationTree;
            // Stays null without a password. A non-empty password yields the hash handed to the
            // Device and also becomes the session password on the password service.
            object passwordHash = null;
            if (!string.IsNullOrEmpty(password))
            {
                passwordHash = new CryptoService().GenerateHash(password);
                communucation.GetService<IPasswordService>().CurrentSessionPassword = password;
            }
            // Any failure while converting the tree or constructing the Device is recorded as a
            // fatal status and rethrown wrapped, with the original as the inner exception.
            try
            {
                return new Device(CreateCatalogue(root, -1, null, mxDevice.StringCollection), communucation, mxDevice.Name, _additionalStatuses, passwordHash)
                {
                    IsDeviceOnline = true,
                };
            }
            catch (Exception exc)
            {
                additionalStatuses.Add(new AdditionalStatus(ErrorLevel.Fatal, Resources.ConfigurationProtocol_ConvertingError));
                throw new Exceptions.ConvertingToConfigFormatException(Resources.ConfigurationProtocol_ConvertingError, exc);
            }
        }

        /// <summary>
        /// Reads each parameter whose communication object is a ParameterCommunication; parameters
        /// with other communication objects are skipped and do not affect the result. Returns true
        /// unless some read failed with a non-transport exception.
        /// </summary>
        public static async Task<bool> ReadParametersValue(IReadOnlyList<Parameter> parameters, ModbusMaster master, byte slaveAddress)
        {
            bool result = true;
            foreach (var parameter in parameters)
            {
                var communication = parameter.CommunicationParameters as ParameterCommunication;
                if (communication != null)
                {
                    try
                    {
                        var valueFromDevice = await communication.ReadRegistry(master, slaveAddress, parameter.Value);
                        parameter.UpdateValueFromDevice(valueFromDevice);
                    }
                    catch (System.IO.IOException)
                    {
                        // IOException and InvalidOperationException abort the whole loop, leaving
                        // later parameters unread.
                        throw;
                    }
                    catch (InvalidOperationException)
                    {
                        throw;
                    }
                    catch (Exception exc)
                    {
                        // Any other failure is confined to this parameter: it gets an error
                        // status, is logged, the result becomes false, and reading continues.
                        parameter.Status = new ErrorStatus();
                        JalmenexLogging.LogErrorException(typeof(DeviceConstructor), "ReadParametersValue", communication.ToString(), exc);
                        result = false;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Depth-first: the root is called with -1, so it is step 0, its folders are step 1 and
        /// theirs step 2. An unnamed catalogue uses its depth as its name. Sub-catalogues are built
        /// before the parameters of the same node.
        /// </summary>
        private ParameterCatalogue CreateCatalogue(Node node, int currentStep, ParameterCatalogue parent, IList<string> stringResources)
        {
            currentStep++;
            var catalogue = new ParameterCatalogue(GetName(node.Modificators, currentStep), new List<ParameterCatalogue>(),
                new List<Parameter>(), parent, node.Options, GetCatalogueAccessRights(node.Modificators), node.Index);
            foreach (var subNode in node.Children.Where(n => n.IsFolder))
                catalogue.SubCatalogues.Add(CreateCatalogue(subNode, currentStep, catalogue, stringResources));
            // Counts only non-folder children. With children folder, param, param, the parameters
            // get 0 and 1, which CreateParameter turns into fallback names "1" and "2".
            int parameterOrderNumber = 0;
            foreach (var parameterNode in node.Children.Where(n => !n.IsFolder))
            {
                catalogue.Parameters.Add(CreateParameter(parameterNode, parameterOrderNumber, catalogue, stringResources));
                parameterOrderNumber++;
            }
            return catalogue;
        }

        /// <summary>
        /// Here currentStep is the zero-based order among sibling parameters, incremented so
        /// fallback names start at 1. One converter serves both the value and the attributes.
        /// </summary>
        private Parameter CreateParameter(Node node, int currentStep, ParameterCatalogue parent, IList<string> stringResources)
        {
            currentStep++;
            var elementType = GetElementType(node.Property.ValueType, node.Modificators);
            var conveter = ConverterFactory.GetConverter(elementType, node, stringResources);
            // Attributes whose conversion fails come back null and are dropped, so a bad attribute
            // never stops the parameter from being created.
            var attributes = node.Modificators
                .Where(m => ModificatorsToAttributes.Any(val => val == m.Header))
                .Select(m => CreateAttribute(m, elementType, conveter)).Where(a => a != null).ToList();
            return ParameterFactory.GetParameter(GetName(node.Modificators, currentStep), elementType, node, attributes,
                GetParameterAccessRights(node.Modificators, node.Property), conveter, CheckIsOperative(node.Modificators),
                parent, node.Options, stringResources);
        }

        #region Attributes

        /// <summary>
        /// Headers of modificators exposed as read-only attributes; only header 6 qualifies.
        /// </summary>
        private static readonly IReadOnlyList<int> ModificatorsToAttributes = new List<int>{6};

        /// <summary>
        /// True when a header-0 modificator exists and bit 0x20 of its first byte is set: first
        /// byte 0x21 gives true, 0x01 gives false.
        /// </summary>
        bool CheckIsOperative(IEnumerable<NodeModificator> modificators)
        {
            var statusModificator = modificators.FirstOrDefault(mod => mod.Header == 0);
            if (statusModificator.Value != null && (statusModificator.Value[0] & 32) == 32)
                return true;
            return false;
        }

        /// <summary>
        /// On any conversion or construction error, records a warning in the shared status list and
        /// returns null.
        /// </summary>
        private Attribute CreateAttribute(NodeModificator modificator, ElementType elementType, IModbusValueConverter conveter)
        {
            try
            {
                var convertedValue = conveter.Convert(modificator.Value);
                return new Attribute(ModificatorsValues.GetModificatorHumanReadableName(modificator.Header),
                    convertedValue, AccessRights.Read, modificator.GetElementType(elementType));
            }
            catch (Exception)
            {
                _additionalStatuses.Add(new AdditionalStatus(ErrorLevel.Warning,
                    string.Format(Resources.ConfigurationProtocol_AttributeCreationError,
                    FenleLix.Brand.Properties.Resources.AppTitleMessage, FenleLix.Brand.Properties.Resources.AppTitleMessageLowecase)));
                return null;
            }
        }

        /// <summary>
        /// A unit modificator whose first byte equals UnitOfMeasurement.Промилли forces PPM.
        /// Otherwise, including when there is no unit modificator, the device value type is mapped.
        /// </summary>
        private ElementType GetElementType(ValueTypes deviceType, IEnumerable<NodeModificator> modificators)
        {
            var unitModificator = modificators.FirstOrDefault(mod => mod.Header == NodeModificatorHeaders.UnitOfMeasurementHeader);
            if (unitModificator.Value != null && unitModificator.Value[0] == (int)UnitOfMeasurement.Промилли)
                return ElementType.PPM;
            return deviceType.ToElementType();
        }

        /// <summary>
        /// Takes the first modificator, in modificator order, whose header belongs to a supported
        /// language, and decodes its bytes with that language's TableCode code page. Without one,
        /// the step number becomes the name.
        /// </summary>
        private string GetName(IEnumerable<NodeModificator> modificators, int currentStep)
        {
            var supportedModificator = modificators.FirstOrDefault(mod => SupportedLanguages.LanguageToModificator.Values.Any(m => m.Modificator == mod.Header));
            if (supportedModificator.Value == null)
                return currentStep.ToString();
            var encoding = SupportedLanguages.LanguageToModificator.FirstOrDefault(m => m.Value.Modificator == supportedModificator.Header).Value.TableCode;
            return Encoding.GetEncoding(encoding).GetString(supportedModificator.Value);
        }

        /// <summary>
        /// An access modificator's first byte decides first: 0x06 gives ReadWrite (bit 4), 0x02
        /// gives Read, 0x01 falls through. After the IsWriteOnly check, having no header-3
        /// modificator gives Read. Otherwise a header-12 modificator with bit 0x01 set gives Read,
        /// and anything else gives None.
        /// </summary>
        static AccessRights GetParameterAccessRights(IEnumerable<NodeModificator> modificators, NodeProperty property)
        {
            var modifierArray = modificators as NodeModificator[] ?? modificators.ToArray();
            var accessModifier = modifierArray.FirstOrDefault(mod => mod.Header == ModificatorsValues.AccessRights);
            if (accessModifier.Value != null)
            {
                if ((accessModifier.Value[0] & 4) == 4)
                    return AccessRights.ReadWrite;
                if ((accessModifier.Value[0] & 2) != 0)
                    return AccessRights.Read;
            }
            if (property.IsWriteOnly)
                return AccessRights.Read;
            var availibilityModificator = modifierArray.FirstOrDefault(mod => mod.Header == 3);
            if (availibilityModificator.Value == null)
                return AccessRights.Read;
            var limbModificator = modifierArray.FirstOrDefault(mod => mod.Header == 12);
            if (limbModificator.Value == null)
                return AccessRights.None;
            if ((limbModificator.Value[0] & 0x01) != 0x01)
                return AccessRights.None;
            return AccessRights.Read;
        }

        /// <summary>
        /// Catalogues are only ReadWrite (bit 4 set) or None; bit 2 alone does not grant Read as it
        /// does for parameters.
        /// </summary>
        static AccessRights GetCatalogueAccessRights(IEnumerable<NodeModificator> modificators)
        {
            var accessModifier = (modificators as NodeModificator[] ?? modificators.ToArray()).FirstOrDefault(mod => mod.Header == ModificatorsValues.AccessRights);
            if (accessModifier.Value != null && (accessModifier.Value[0] & 4) == 4)
                return AccessRights.ReadWrite;
            return AccessRights.None;
        }

        #endregion
    }
}
