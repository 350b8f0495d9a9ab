using System;

namespace CalibrationUtilityTool.CommonObject.Communication
{
    /// <summary>
    /// Связь параметра с прибором; Id is the Id of the case parameter's NodeCommunication.
    /// </summary>
    public interface IParametersCommunication
    {
        Guid Id { get; }
    }
}
