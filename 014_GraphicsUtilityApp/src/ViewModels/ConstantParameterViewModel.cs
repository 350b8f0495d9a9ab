/*
 * Represents a user-defined constant line. Its editable name feeds the base Name and DisplayName,
 * and its numeric value is stored as the base CoeffB. Construction copies the model's name through
 * the ParameterName setter, so a parameter update is raised right away.
 */
using System;
using GraphicsUtility.App.Models;
using GraphicsUtility.Models.Parameters;
using ReactiveUI;

namespace GraphicsUtility.App.ViewModels
{
    public class ConstantParameterViewModel : ParameterViewModel
    {
        private string _parameterName;

        private double _value;

        public ConstantParameterViewModel(ParameterModel parameterModel, string getLeastUsedColor, int getLeastUsedLine,
            EventHandler<ParameterEventArgs> onParameterChecked, EventHandler<ParameterEventArgs> onParameterUnchecked,
            EventHandler<ParameterEventArgs> onParameterSelected,
            EventHandler<ParameterEventArgs> onParameterDeselected,
            EventHandler<ParameterEventArgs> onParameterPointerEntered,
            EventHandler<ParameterEventArgs> onParameterPointerExited,
            EventHandler<ParameterUpdatedEventArgs> onParameterUpdated,
            EventHandler<ParameterEventArgs> onDeleteParameterClicked)
            : base(parameterModel, getLeastUsedColor, getLeastUsedLine, onParameterChecked, onParameterUnchecked,
                onParameterSelected, onParameterDeselected, onParameterPointerEntered, onParameterPointerExited, onParameterUpdated, onDeleteParameterClicked)
        {
            ParameterName = parameterModel.Name;
        }

        public string ParameterName
        {
            get => _parameterName;
            set
            {
                this.RaiseAndSetIfChanged(ref _parameterName, value);
                // Name, DisplayName and the update notice run on every set, even when
                // RaiseAndSetIfChanged found the value unchanged.
                Name = ParameterName;
                DisplayName = ParameterName;

                RaiseParameterUpdated();
            }
        }

        public double Value
        {
            get => _value;
            set
            {
                this.RaiseAndSetIfChanged(ref _value, value);
                
                // The constant is carried in CoeffB. The decimal cast throws OverflowException for
                // NaN, infinities or values beyond decimal's range.
                CoeffB = (decimal)Value;
            }
        }
    }
}
