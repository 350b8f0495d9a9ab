/*
 * Abstract grid row for a device channel that reads and writes device parameters through
 * Device.ReadParameters and Device.WriteParameters, turning each failure into a log entry plus a
 * UI notification. Polling reads the value parameter marked with SignalOption into Signal.
 * SetGenericPreset backs up and writes preset parameters, and while the row has no calibration it
 * reads each segment's K/B into CalibrationParameters and saves them as previous values.
 * RestoreGenericPreset writes the backups back. SetDefCoefficientPreset, the public
 * WriteCoefficients and RestoreCoefficientPreset all write through the private per-segment
 * WriteCoefficients. Derived rows react through empty virtual notification hooks.
 */
using DevExpress.Mvvm.DataAnnotations;
using DevExpress.Mvvm.Native;
using Calibration.Configuration.NodeOptions;
using Calibration.Configuration.TreeNodes;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CalibrationUtilityTool.CommonObject;
using CalibrationUtilityTool.CommonObject.Communication;
using CalibrationUtilityTool.Config.Logging;
using CalibrationUtilityTool.CommonResources.ViewModel;
using CalibrationCaseCommon.Properties;
using CalibrationCaseCommon.ViewModels.GridViewModel;
using CalibrationCaseCommon.Interface;
using CalibrationCalculation.Interfaces;
using CalibrationCalculation.Models;

namespace CalibrationCaseMx210.ViewModels.RowViewModels
{
  /// <summary>
  /// Concrete rows derive from this class and override the empty notification hooks and
  /// GetCalibrationParametersValueStringPresent; the device exchange logic lives here.
  /// </summary>
  [POCOViewModel]
  public abstract class Mx200GridRowViewModel : GridRowViewModel
  {
    #region Constructor

    /// <summary>
    /// Holds no state of its own; every argument goes to GridRowViewModel unchanged.
    /// </summary>
    protected Mx200GridRowViewModel(int number, IList<Parameter> genericParameters, IList<Parameter> valueParameters,
      IList<CalibrationViewModel> calibrations, IList<CheckPointViewModel> checkPoints, Device device, ICalibrationCaseUi uiInteraction,
      ICalibrationCalculation calcAlgorithm)
      : base(number, genericParameters, valueParameters, calibrations, checkPoints, device, uiInteraction, calcAlgorithm)
    {}

    #endregion

    #region Polling Read Methods

    /// <summary>
    /// Опрос сигнала канала
    /// </summary>
    /// <param name="cancellationToken">Токен отмены</param>
    /// <returns></returns>
    public override Task Polling(CancellationToken cancellationToken)
    {
      // Exceptions from the read are caught inside ReadSignalDate, so a read error clears the
      // signal rather than faulting the polling task.
      return ReadSignalDate(cancellationToken);
    }

    /// <summary>
    /// Читает параметр сигнала канала и передает прочитанное значение в сигнал строки.
    /// При ошибке сбрасывает сигнал и, если опрос не отменен, показывает уведомление
    /// </summary>
    /// <param name="cancellationToken">Токен отмены</param>
    /// <returns></returns>
    private async Task ReadSignalDate(CancellationToken cancellationToken)
    {
      try
      {
        // The option type must match SignalOption exactly, so an option of a type derived from
        // SignalOption does not mark a parameter; only the first matching parameter is read.
        var signalParameter = ValueParameters.FirstOrDefault(e => e.Options.Any(o => (o.GetType() == typeof(SignalOption))));

        var readVals = await Device.ReadParameters(new[] { signalParameter });
        // One parameter was requested, so only the first returned entry is used.
        Signal.SetSignal(readVals.First().Value);
        Device.IsDeviceOnline = true;
      }
      catch (Exception exception)
      {
        JalmenexLogging.LogErrorException(GetType(), "ReadSignalDate", "", exception);
        // Clearing the signal keeps the row from showing a value left over from an earlier read
        // once the device stops answering.
        Signal.SetSignal(null);
        // When polling was cancelled the error is still logged and the signal still cleared, but
        // no popup is shown.
        if (!cancellationToken.IsCancellationRequested)
        {
          UiInteraction.ShowNotification(new NotificationViewModel(
            Resources.NotificationReadParametersErrorTitle, Resources.NotificationReadSignalError, false));
        }
      }
    }
    #endregion

    #region Internal methods

    /// <summary>
    /// For the "MeasurementMeans" case type, validity depends only on whether a measured value
    /// exists, and the argument is ignored. For any other case type, or when the parent is not a
    /// GridViewModel (type null), the argument is returned unchanged.
    /// </summary>
    public override bool IsMeasuringValid(bool checkpoinMeasuring)
    {
            var parent = (ParentViewModel as GridViewModel);
            var calibrationType = parent?.CalibrationCaseType;
            if (calibrationType == "MeasurementMeans")
            {
                return MeasuringValue.MeasuringValue != null;
            }

            return checkpoinMeasuring;
    }
    #endregion

    #region Presets Methods

    protected override async Task<bool> SetGenericPreset()
    {
      try
      {
        // Presets are generic parameters with a PresetOption, plus value parameters with a
        // PresetOption whose parent is not another value parameter. Presets that are children of
        // coefficient parameters are left to the per-segment WriteCoefficients and
        // ReadCoefficients.
        var preset = new List<Parameter>(GenericParameters.Where(p => p.Options.OfType<PresetOption>().Any()));
        preset.AddRange(ValueParameters.Where(p => p.Options.OfType<PresetOption>().Any() && 
          ValueParameters.All(e => e.TreeId != p.TreeParentId)));
        
        // With no presets nothing is read or written here; the previous coefficients are still saved below.

        var backupV = preset.Where(p => p.Options.OfType<PresetOption>().First().RestoreValue).ToList();

        // Only presets whose first PresetOption has RestoreValue set are read before being
        // overwritten. Calling First is valid because every preset was selected for having at
        // least one PresetOption.
        if (backupV.Any())
        {
          var readBackup = await Device.ReadParameters(backupV);

          JalmenexLogging.LogTraceMessage(GetType(), "SetGenericPreset",
            string.Join(",", readBackup.Select(p => string.Format("[{0}={1}]", p.Key.Name, Convert.ToString(p.Value)))),
            Resources.LogSaveOriginalPresets);
          foreach (var prRd in readBackup)
          {
            // Read results are matched back by communication Id. A result without a match is
            // dropped, and when several presets share an Id only the first one receives the
            // BackupValue.
            var cf = preset.FirstOrDefault(e => e.Communication.Id.Equals(prRd.Key.CommunicationParameters.Id));
            if (cf != null)
              cf.BackupValue = prRd.Value;
          }
        }

        JalmenexLogging.LogTraceMessage(GetType(), "SetGenericPreset",
          string.Join(",", preset.Select(p => string.Format("[{0}={1}]", p.Name, Convert.ToString(p.DefaultValue)))),
          Resources.LogSetPresets);
        // With no presets, writeResult stays null, both null-conditional comparisons are false,
        // and no notification appears. A failed write only notifies; the method goes on and can
        // still return true.
        var writeResult = preset.Count == 0 ? null : await Device.WriteParameters(preset);
        if (writeResult?.Status == ReadWriteStatus.Fail || writeResult?.Status == ReadWriteStatus.DeviceFail)
          UiInteraction.ShowNotification(new NotificationViewModel(
            Resources.NotificationWriteParametersErrorTitle, Resources.NotificationWritePresetParametersError + ":\n" +
            writeResult.GetFailedParameterList(), false));


        JalmenexLogging.LogTraceMessage(GetType(), "SetGenericPreset", "",
        Resources.LogSavePrevCalibrationParameters);
        // Previous coefficients are captured only while the status is NoCalibration. SavePrevious
        // stores them so RestoreCoefficientPreset can write PrevValue back later. If one segment's
        // read fails, the method returns false, and segments read before it keep their new values.
        if (CalibrationStatus.Status == CalibrationCaseCommon.ViewModels.GridViewModel.CalibrationStatus.NoCalibration)
          foreach (var cPar in CalibrationParameters)
          {
            var calibr = await ReadCoefficients(cPar.Index);
            if (calibr == null)
              return false;

            cPar.K.Value = calibr.K;
            cPar.B.Value = calibr.B;
            cPar.SavePrevious();
          }

        Device.IsDeviceOnline = true;
        return true;
      }
      catch (Exception exception)
      {
        // Any exception, including one from a coefficient read, ends in false after the log entry
        // and the notification.
        JalmenexLogging.LogErrorException(GetType(), "SetGenericPreset", "", exception);
        UiInteraction.ShowNotification(new NotificationViewModel(
          Resources.NotificationWriteParametersErrorTitle, Resources.NotificationWritePresetParametersError,
          false));
      }

      return false;
    }

    protected override async Task<bool> RestoreGenericPreset()
    {
      try
      {
        // Uses the same selection as SetGenericPreset, so backups go back to the same parameters
        // that were overwritten.
        var preset = new List<Parameter>(GenericParameters.Where(p => p.Options.OfType<PresetOption>().Any()));
        preset.AddRange(ValueParameters.Where(p => p.Options.OfType<PresetOption>().Any() &&
          ValueParameters.All(e => e.TreeId != p.TreeParentId)));

        // No presets, or none marked RestoreValue, counts as a successful restore with no device
        // access.
        if (preset.Count == 0)
          return true;

        var backupV = preset.Where(p => p.Options.OfType<PresetOption>().First().RestoreValue).ToList();

        if (backupV.Count == 0)
          return true;

        // Each backed-up parameter is written through an object from CreateFromTemplate whose
        // DefaultValue is the BackupValue stored by SetGenericPreset, since DefaultValue is the
        // value logged and written.
        var backupN = backupV.Select(p =>
        {
          var cf = (p.CreateFromTemplate(0, 0) as Parameter);
          cf.DefaultValue = p.BackupValue;
          return cf;
        }).ToList();

        JalmenexLogging.LogTraceMessage(GetType(), "RestoreGenericPreset",
          string.Join(",", backupN.Select(p => string.Format("[{0}={1}]", p.Name, Convert.ToString(p.DefaultValue)))),
          Resources.LogRestoreOriginalPresets);

        var writeResult = await Device.WriteParameters(backupN);
        // A failed restore only notifies and still returns true. Unlike the coefficient writes, it
        // is not reported as failure to the caller.
        if (writeResult.Status == ReadWriteStatus.Fail || writeResult.Status == ReadWriteStatus.DeviceFail)
          UiInteraction.ShowNotification(new NotificationViewModel(
            Resources.NotificationWriteParametersErrorTitle, Resources.NotificationRestorePresetParametersError + ":\n" +
            writeResult.GetFailedParameterList(), false));

        Device.IsDeviceOnline = true;
        return true;
      }
      catch (Exception exception)
      {
        JalmenexLogging.LogErrorException(GetType(), "RestoreGenericPreset", "", exception);
        UiInteraction.ShowNotification(new NotificationViewModel(
          Resources.NotificationWriteParametersErrorTitle, Resources.NotificationRestorePresetParametersError,
          false));
      }

      return false;
    }

    protected override async Task<bool> SetDefCoefficientPreset()
    {
      // The "Manually" case type skips writing default coefficients and succeeds. A missing parent
      // compares as "" and proceeds. Each segment then gets a fresh CalibrationSetting, and the
      // loop stops at the first segment that fails.
      if (((ParentViewModel as GridViewModel)?.CalibrationCaseType ?? "") == "Manually")
        return true;
      foreach (var cPar in CalibrationParameters)
      {
        if (!await WriteCoefficients(cPar.Index, new CalibrationSetting()))
          return false;
      }

      return true;
    }

    /// <summary>
    /// Writes the K and B currently held in each CalibrationParameters entry, one segment at a
    /// time. On the first failure it calls the fail hook, sets status Fail, refreshes that entry
    /// and returns false; segments written before it stay written. After all segments succeed,
    /// checkpoints are unfixed and reset and the signal and measured value are cleared, discarding
    /// data measured under the old coefficients.
    /// </summary>
    public override async Task<bool> WriteCoefficients()
    {
      #region Logging
      JalmenexLogging.LogTraceMessage(GetType(), "WriteCoefficients", "",
      Resources.LogWriteNewCalibrationParameters);
      #endregion
      foreach (var cPar in CalibrationParameters)
      {
        var calibr = new CalibrationSetting { K = cPar.K.ValueNotNullable, B = cPar.B.ValueNotNullable };
        if (!await WriteCoefficients(cPar.Index, calibr))
        {
          CalibrationWrittenFailNotification(cPar.Index);
          SetCalibrationStatus(CalibrationCaseCommon.ViewModels.GridViewModel.CalibrationStatus.Fail);
          cPar.UpdateUI();
          return false;
        }

        cPar.UpdateUI();
        CalibrationWrittenNotification(cPar.Index);
      }

      SetCalibrationStatus(CalibrationCaseCommon.ViewModels.GridViewModel.CalibrationStatus.Ok);
      CheckPoints.ForEach(p => { p.Fixed = false; p.ResetValue(); });
      Signal.SetSignal(null);
      MeasuringValue.MeasuringValue = null;

      // DefCoefficientApplied is reset only for the selected row.
      if (IsSelected)
        DefCoefficientApplied = false;

      return true;
    }

    /// <summary>
    /// For segment idx, collects every value parameter whose CoefOption has that Segment. Each one
    /// is preceded by its preset child parameters, and its DefaultValue is set to K or B by its
    /// CoefKOption or CoefBOption. Everything goes out in one write. Example: a K parameter with
    /// one preset child plus a B parameter without children gives [K preset, K, B].
    /// </summary>
    private async Task<bool> WriteCoefficients(int idx, CalibrationSetting calibration)
    {
      try
      {
        var calParameters = new List<Parameter>();
        foreach (var p in ValueParameters.Where(p => p.Options.OfType<CoefOption>().Any(cf => cf.Segment == idx)))
        {
          var presets = ValueParameters.Where(e =>
            (e.TreeParentId == p.TreeId) && e.Options.OfType<PresetOption>().Any());
          calParameters.AddRange(presets);

          // The assignment changes the parameter held in ValueParameters itself, so DefaultValue
          // keeps the last written coefficient. A coefficient parameter with neither K nor B
          // option is written with its current DefaultValue.
          if (p.Options.OfType<CoefKOption>().Any())
            p.DefaultValue = calibration.K;
          else if (p.Options.OfType<CoefBOption>().Any())
            p.DefaultValue = calibration.B;

          calParameters.Add(p);
        }

        JalmenexLogging.LogTraceMessage(GetType(), "WriteCoefficients",
        string.Format("Channel {0}, segment {1} ", Number, idx) + string.Join(",", calParameters.Select(p => string.Format("[{0}={1}]", p.Name, Convert.ToString(p.DefaultValue)))),
        Resources.LogWriteCalibrationParameters);
        var writeResult = await Device.WriteParameters(calParameters);
        // Only Fail and DeviceFail count as failure; any other status is treated as success.
        if (writeResult.Status == ReadWriteStatus.Fail || writeResult.Status == ReadWriteStatus.DeviceFail)
        {
          UiInteraction.ShowNotification(new NotificationViewModel(
            Resources.NotificationWriteParametersErrorTitle, Resources.NotificationWriteCalibrationParametersError + ":\n" +
            writeResult.GetFailedParameterList(), false));
          return false;
        }

        Device.IsDeviceOnline = true;
        return true;
      }
      catch (Exception exception)
      {
        JalmenexLogging.LogErrorException(GetType(), "WriteCoefficients", "", exception);
        UiInteraction.ShowNotification(new NotificationViewModel(
          Resources.NotificationWriteParametersErrorTitle, Resources.NotificationWriteCalibrationParametersError,
          false));
      }

      return false;
    }

    /// <summary>
    /// For each coefficient parameter of segment idx, first writes its preset children, then reads
    /// that one parameter and converts the value to double as K or B. A segment without a K or B
    /// parameter keeps that field at the new CalibrationSetting's value. Returns null on a failed
    /// preset write or on any exception, which SetGenericPreset treats as failure.
    /// </summary>
    private async Task<CalibrationSetting> ReadCoefficients(int idx)
    {
      try
      {
        var calibration = new CalibrationSetting();
        var result = ValueParameters.Where(p => p.Options.OfType<CoefOption>().Any(cf => cf.Segment == idx));
        foreach (var p in result)
        {
          var presets = ValueParameters.Where(e =>
            (e.TreeParentId == p.TreeId) && e.Options.OfType<PresetOption>().Any());

          // The presets query is lazy; it is evaluated again by WriteParameters, which reads the
          // current ValueParameters.
          if (presets.Any())
          {
            var writeResult = await Device.WriteParameters(presets);
            if (writeResult.Status == ReadWriteStatus.Fail || writeResult.Status == ReadWriteStatus.DeviceFail)
            {
              UiInteraction.ShowNotification(new NotificationViewModel(
                Resources.NotificationReadParametersErrorTitle, Resources.NotificationWriteParametersError + ":\n" +
                writeResult.GetFailedParameterList(), false));
              return null;
            }
          }

          var readVals = await Device.ReadParameters(new[] { p });

          // Separate ifs mean a parameter carrying both K and B options fills both fields from the
          // same read.
          if (p.Options.OfType<CoefKOption>().Any())
            calibration.K = Convert.ToDouble(readVals.First().Value);
          if (p.Options.OfType<CoefBOption>().Any())
            calibration.B = Convert.ToDouble(readVals.First().Value);

          JalmenexLogging.LogTraceMessage(GetType(), "ReadCoefficients",
          string.Format("Channel {0}, segment {1} ", Number, idx) + string.Join(",", readVals.Select(pt => string.Format("[{0}={1}]", pt.Key.Name, Convert.ToString(pt.Value)))),
          Resources.LogReadCalibrationParameters);
        }

        Device.IsDeviceOnline = true;
        return calibration;
      }
      catch (Exception exception)
      {
        JalmenexLogging.LogErrorException(GetType(), "ReadCoefficients", "", exception);
        UiInteraction.ShowNotification(new NotificationViewModel(
          Resources.NotificationReadParametersErrorTitle, Resources.NotificationReadCalibrationParametersError,
          false));
      }

      return null;
    }

    /// <summary>
    /// Writes the PrevValue pairs saved in SetGenericPreset back segment by segment and stops at
    /// the first failure. Unlike the public WriteCoefficients, it changes no status and calls no
    /// notification hooks.
    /// </summary>
    protected override async Task<bool> RestoreCoefficientPreset()
    {
      JalmenexLogging.LogTraceMessage(GetType(), "RestoreCoefficientPreset", "",
      Resources.LogRestorePrevCalibrationParameters);
      foreach (var cPar in CalibrationParameters)
      {
        var calibr = new CalibrationSetting { K = cPar.K.PrevValue, B = cPar.B.PrevValue};
        if (!await WriteCoefficients(cPar.Index, calibr))
        {
          return false;
        }
      }
      return true;
    }
    #endregion

    #region Property Change Methods

    /// <summary>
    /// При изменении выбора строки уведомляет класс потомок о необходимости искать сигнал
    /// </summary>
    protected override void OnRowSelectedChanged()
    {
      // GiveSignalNotification is empty here, so a row selection change has effect only in derived
      // rows that override it.
      GiveSignalNotification();
    }
    /// <summary>
    /// Уведомляет класс потомок о том, что контрольная точка закреплена, для фиксации сигнала
    /// или освобождена для сброса
    /// </summary>
    /// <param name="idx">Индекс контрольной точки</param>
    /// <param name="value">Состояние контрольной точки</param>
    protected override void OnCheckpointFixedChanged(int idx, bool value)
    {
      // The fix or reset hook runs before base.OnCheckpointFixedChanged. The calculation hook runs
      // after it, and only when a checkpoint is fixed while the status is Calculation.
      if (value)
        FixedChekpointNotification(idx);
      else
        ChekpointResetNotification(idx);

      base.OnCheckpointFixedChanged(idx, value);
      if (value && CalibrationStatus.Status == CalibrationCaseCommon.ViewModels.GridViewModel.CalibrationStatus.Calculation)
        CalibrationCalcNotification();
    }
    #endregion

    #region Notification Methods

    /// <summary>
    /// Уведомить класс потомок о необходимости искать сигнал
    /// при изменении выбора строки
    /// </summary>
    public virtual void GiveSignalNotification()
    { }

    /// <summary>
    /// Уведомляет класс потомок, что выбранная контрольная точка закреплена, для необходимости фиксации сигнала
    /// </summary>
    /// <param name="idx">Индекс контрольной точки</param>
    protected virtual void FixedChekpointNotification(int idx)
    { }

    /// <summary>
    /// Уведомляет класс потомок, что выбранная контрольная точка сброшена, и сигнал освобожден
    /// </summary>
    /// <param name="idx">Индекс контрольной точки</param>
    protected virtual void ChekpointResetNotification(int idx)
    { }

    /// <summary>
    /// Уведомляет класс потомок о том, что отдельные коэффициенты записаны в модуль, 
    /// на случай если логика требует записывать и какие-либо внешние коэффициенты 
    /// после записи внутренних коэффициентов
    /// </summary>
    /// <param name="idx">Индекс записанного отдельного коэффициента</param>
    protected virtual void CalibrationWrittenNotification(int idx)
    { }

    /// <summary>
    /// Уведомляет класс потомок о том, что при записи отдельных коэффициентов 
    /// произошла ошибка записи в модуль, на случай если логика требует записывать 
    /// и какие-либо внешние коэффициенты после записи внутренних коэффициентов, 
    /// в случае ошибки внутренних коэффициентов выполним необходимые действия 
    /// для внешних
    /// </summary>
    /// <param name="idx">Индекс записанного отдельного коэффициента</param>
    protected virtual void CalibrationWrittenFailNotification(int idx)
    { }

    /// <summary>
    /// Уведомляет класс потомок о том, что контрольная точка закреплена в режиме расчета,
    /// для выполнения необходимых расчетных операций
    /// </summary>
    protected virtual void CalibrationCalcNotification()
    { }
    #endregion

    #region Interface parameters and methods

    /// <summary>
    /// Returns an empty string unless a derived row supplies a text for segment idx.
    /// </summary>
    protected virtual string GetCalibrationParametersValueStringPresent(int idx)
    {
      return string.Empty;
    }
    #endregion
  }
}
