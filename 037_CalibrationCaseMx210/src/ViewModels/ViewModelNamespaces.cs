namespace CalibrationCaseMx210.ViewModels.CalibrationTableViewModels
{
    /// <summary>
    /// Holds a namespace that the view models import; none of its types is used by them.
    /// </summary>
    internal static class CalibrationTableViewModelsNamespace
    {
    }
}

namespace CalibrationCaseMx210.ViewModels.ITableViewModels
{
    /// <summary>
    /// Holds a namespace that the view models import; none of its types is used by them.
    /// </summary>
    internal static class ITableViewModelsNamespace
    {
    }
}

namespace CalibrationCaseMx210.ViewModels.MultyCalibrationViewModels
{
    /// <summary>
    /// Holds a namespace that the view models import; none of its types is used by them.
    /// </summary>
    internal static class MultyCalibrationViewModelsNamespace
    {
    }
}
