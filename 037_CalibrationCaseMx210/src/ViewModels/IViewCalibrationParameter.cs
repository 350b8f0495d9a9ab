/*
 * Declares a contract with one parameterless load operation that callers can await.
 */
using System.Threading.Tasks;

namespace CalibrationCaseMx210.ViewModels
{
    public interface IViewCalibrationParameter
    {
        Task LoadCalibrationParameter();
    }
}
