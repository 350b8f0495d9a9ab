using CalibrationUtilityTool.CommonObject.Communication;
using CalibrationUtilityTool.CommonObject.ValueTypes;

namespace CalibrationUtilityTool.CommonObject.ConfigurationClasses
{
    /// <summary>
    /// Параметр прибора, как его читает и пишет канал связи: Value is the value to write.
    /// </summary>
    public class Parameter
    {
        public Parameter(string name, ElementType type, IParametersCommunication communicationParameters, object value)
        {
            Name = name;
            Type = type;
            CommunicationParameters = communicationParameters;
            Value = value;
        }

        public string Name { get; }

        public ElementType Type { get; }

        public IParametersCommunication CommunicationParameters { get; }

        public object Value { get; set; }
    }
}
