/*
 * Chooses and constructs the grid builder for one calibration description. The description's
 * direction picks the output or the non-output family of builders, and its CalibrationCase string
 * picks the builder within that family. The device, configuration case and UI interface given to
 * the constructor are kept for the factory's lifetime and passed unchanged to every builder it
 * creates. Each call also hands the builder its own new AlgorithmFactory.
 */
using Calibration.Configuration;
using CalibrationCalculation.Factories;
using CalibrationCaseCommon.Builders;
using CalibrationCaseCommon.Factories;
using CalibrationCaseCommon.Interface;
using CalibrationCaseCommon.ViewModels.ToolbarGridViewModels;
using CalibrationUtilityTool.CommonObject;

namespace CalibrationCaseMx210.Builders
{
    public class GridBuilderFactory : IGridBuilderFactory
    {
        private readonly Device _device;

        private readonly ConfigurationCase _config;

        /// <summary>
        /// Exposed publicly and also forwarded to each builder that GetInstance creates.
        /// </summary>
        public ICalibrationCaseUi UiInteraction { get; }

        public GridBuilderFactory(Device device, ConfigurationCase config, ICalibrationCaseUi uiInteraction)
        {
            _device = device;
            _config = config;
            UiInteraction = uiInteraction;
        }

        public GridBuilder GetInstance(ICalibrationDescription parameter)
        {
            // Output channels have their own builders (no reference-signal method for outputs).
            if (parameter.Direction == Calibration.Configuration.TreeNodes.TypeDirectionIO.Output)
            {
                // For an output, "ReferenceSignal" falls through to default and yields null, just
                // like an unknown case string. A string switch matches ordinally and is
                // case-sensitive, so "manually" also yields null.
                switch (parameter.CalibrationCase)
                {
                    case "MeasurementMeans":
                        return new GridBuilderOutMm(parameter, _device, _config, new AlgorithmFactory(), UiInteraction);

                    case "Manually":
                        return new GridBuilderOutMan(parameter, _device, _config, new AlgorithmFactory(), UiInteraction);

                    default:
                        return null;
                }
            }

            // Every direction other than Output reaches this switch, which is the only one that
            // accepts "ReferenceSignal".
            switch (parameter.CalibrationCase)
            {
                case "ReferenceSignal":
                    return new GridBuilderRs(parameter, _device, _config, new AlgorithmFactory(), UiInteraction);

                case "MeasurementMeans":
                    return new GridBuilderMm(parameter, _device, _config, new AlgorithmFactory(), UiInteraction);

                case "Manually":
                    return new GridBuilderMan(parameter, _device, _config, new AlgorithmFactory(), UiInteraction);

                default:
                    return null;
            }
        }
    }

}
