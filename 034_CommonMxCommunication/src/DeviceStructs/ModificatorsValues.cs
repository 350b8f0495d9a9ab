/*
 * Defines the numeric headers that tag a node's modificators and the fixed byte length that goes
 * with most of them, plus lookups from a header to its length and to a localized display name.
 * Headers 128 and up carry bit 0x80, which NodeModificator.IsDynamicSize tests, and DefaultValue,
 * MinValue and MaxValue are the headers NodeModificator.IsPropertyBasedSize picks out; neither
 * group has a fixed length here.
 */
using FenleLix.Localization.Properties;

namespace CommonMxCommunication.DeviceStructs
{
    public static class ModificatorsValues
    {
        /// <summary>
        /// Name headers; all four have bit 0x80 set (128, 129, 130 and 144), so none has a fixed
        /// length.
        /// </summary>
        public const int NodeNameDeafult = 128;
        public const int NodeNameEn = 129;
        public const int NodeNameRu = 130;

        public const int NodeNameEmbedView = 144;

        /// <summary>
        /// Value limits whose length follows the node's property type; MinValue is 7 and MaxValue
        /// is 8, not in declaration order.
        /// </summary>
        public const int DefaultValue = 6;
        public const int MaxValue = 8;
        public const int MinValue = 7;

        /// <summary>
        /// Each header below is paired with a constant giving its byte length, which
        /// GetModificatorLenght returns.
        /// </summary>
        public const int AccessRights = 0;
        public const int AccessRightsLenght = 1;

        /// <summary>
        /// Header and length constants overlap in value, as JalmenexHashName and AccessRightsLenght
        /// are both 1, so only header constants belong in the switch cases.
        /// </summary>
        public const int JalmenexHashName = 1;
        public const int JalmenexHashNameLenght = 4;

        public const int ParameterIndex = 2;
        public const int ParameterIndexLenght = 2;

        public const int ModbusRegister = 3;
        public const int ModbusRegisterLenght = 2;

        public const int Password = 4;
        public const int PasswordLenght = 2;

        public const int FixPointPosition = 5;
        public const int FixPointPositionLenght = 1;

        public const int DesiredView = 9;
        public const int DesiredViewLenght = 1;

        public const int StringValueNumber = 10;
        public const int StringValueNumberLenght = 2;

        public const int CodesysChannel = 11;
        public const int CodesysChannelLenght = 1;

        public const int ConfigAccessRights = 12;
        public const int ConfigAccessRightsLength = 2;

        /// <summary>
        /// UniqueId is in both lookups here but has no case in NodeModificator.GetElementType.
        /// </summary>
        public const int UniqueId = 13;
        public const int UniqueIdLength = 4;

        /// <summary>
        /// Returns the fixed byte length for a header, for example 4 for JalmenexHashName (1) or 2
        /// for ModbusRegister (3).
        /// </summary>
        public static int GetModificatorLenght(int header)
        {
            switch (header)
            {
                case AccessRights:
                    return AccessRightsLenght;

                case JalmenexHashName:
                    return JalmenexHashNameLenght;

                case ParameterIndex:
                    return ParameterIndexLenght;

                case ModbusRegister:
                    return ModbusRegisterLenght;

                case Password:
                    return PasswordLenght;

                case FixPointPosition:
                    return FixPointPositionLenght;

                case DesiredView:
                    return DesiredViewLenght;

                case StringValueNumber:
                    return StringValueNumberLenght;

                case CodesysChannel:
                    return CodesysChannelLenght;

                case ConfigAccessRights:
                    return ConfigAccessRightsLength;
                case UniqueId:
                    return UniqueIdLength;

                default:
                    // Name headers, DefaultValue, MinValue, MaxValue and any unknown header throw
                    // here, so their sizes must be found another way before this is called.
                    throw  new System.ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Maps every known header to a localized display name. UniqueId has no localized resource
        /// and returns its constant name.
        /// </summary>
        public static string GetModificatorHumanReadableName(int header)
        {
            switch (header)
            {
                case NodeNameDeafult:
                    return Resources.ConfigurationProtocol_NodeNameDeafultModificator;

                case NodeNameEn:
                    return Resources.ConfigurationProtocol_NodeNameEnModificator;

                case NodeNameRu:
                    return Resources.ConfigurationProtocol_NodeNameRuModificator;

                case NodeNameEmbedView:
                    return Resources.ConfigurationProtocol_NodeNameEmbedViewModificator;

                case DefaultValue:
                    return Resources.DefaultValue;

                case MaxValue:
                    return Resources.MaxValue;

                case MinValue:
                    return Resources.MinValue;

                case AccessRights:
                    return Resources.ConfigurationProtocol_AccessRightsModificator;

                case JalmenexHashName:
                    return Resources.ConfigurationProtocol_JalmenexHashNameModificator;

                case ParameterIndex:
                    return Resources.ConfigurationProtocol_ParameterIndexModificator;

                case ModbusRegister:
                    return Resources.ModbusRegisterModificator;

                case Password:
                    return Resources.ConfigurationProtocol_PasswordModificator;

                case FixPointPosition:
                    return Resources.ConfigurationProtocol_FixPointPositionModificator;

                case DesiredView:
                    return Resources.ConfigurationProtocol_PreferedViewModificator;

                case StringValueNumber:
                    return Resources.ConfigurationProtocol_StringValueNumberModificator;

                case CodesysChannel:
                    return Resources.ConfigurationProtocol_CodesysChannelModificator;

                case ConfigAccessRights:
                    return Resources.ConfigurationProtocol_ConfigAccessRightsModificator;

                case UniqueId:
                    return nameof(UniqueId);

                default:
                    // An undefined header throws ArgumentOutOfRangeException rather than returning
                    // a placeholder name.
                    throw new System.ArgumentOutOfRangeException();
            }
        }
    }
}
