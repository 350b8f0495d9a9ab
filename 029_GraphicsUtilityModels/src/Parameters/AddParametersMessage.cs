/*
 * Carries a device and the parameters to add to it, tagged with the Parameters message type
 * through the base constructor.
 */
using System.Collections.Generic;
using GraphicsUtility.Models.Device;

namespace GraphicsUtility.Models.Parameters {

    public class AddParametersMessage : ConfigurerMessageBase {

        public DeviceModel DeviceModel { get; }
        public List<ParameterModel> ParameterModels { get; }

        public AddParametersMessage(DeviceModel deviceModel, List<ParameterModel> parameterModels) : base(ConfigurerMessageType.Parameters) {
            // The list reference is stored as given, so later changes by the caller show through
            // this message.
            ParameterModels = parameterModels;
            DeviceModel = deviceModel;
        }
        
    }

}
