/*
 * Wraps an archive parameter model as a parameter view model: color, chart line and every event
 * handler go unchanged to the base, and only the model's Index is kept here. That Index is the
 * position of this parameter's reading in each archive record, and the archive device view model
 * uses it to pick the parameter's value out of every record's value list.
 */
using System;
using GraphicsUtility.App.Models;
using GraphicsUtility.ArchiveProtocol.Models;
using GraphicsUtility.Models.Parameters;

namespace GraphicsUtility.App.ViewModels
{
    public class ArchiveDeviceParameterViewModel : ParameterViewModel
    {
        public ArchiveDeviceParameterViewModel(
            ArchiveDeviceParameterModel parameterModel,
            string color,
            int selectedLineId,
            EventHandler<ParameterEventArgs> onParameterChecked,
            EventHandler<ParameterEventArgs> onParameterUnchecked,
            EventHandler<ParameterEventArgs> onParameterSelected,
            EventHandler<ParameterEventArgs> onParameterDeselected,
            EventHandler<ParameterEventArgs> onParameterPointerEntered,
            EventHandler<ParameterEventArgs> onParameterPointerExited,
            EventHandler<ParameterUpdatedEventArgs> onParameterUpdated,
            EventHandler<ParameterEventArgs> onDeleteParameterClicked)
            : base(
                parameterModel,
                color,
                selectedLineId,
                onParameterChecked,
                onParameterUnchecked,
                onParameterSelected,
                onParameterDeselected,
                onParameterPointerEntered,
                onParameterPointerExited,
                onParameterUpdated,
                onDeleteParameterClicked)
        {
            Index = parameterModel.Index;
        }

        /// <summary>
        /// Copied once from the model in the constructor and never changed afterward.
        /// </summary>
        public int Index { get; }
    }
}
