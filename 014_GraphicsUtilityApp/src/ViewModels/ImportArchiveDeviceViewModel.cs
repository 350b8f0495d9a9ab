/*
 * Drives an archive-import dialog in two steps: a preview command and an import command. The
 * preview command asks the view for a file through an interaction, parses its metadata and fills
 * counts, time-mode flags and error texts. The import command reopens the same file and parses its
 * values with the stored metadata. Import is enabled only after a valid preview, and only while
 * archive time is chosen or the manual start time matches the time mask. A validation rule marks a
 * bad manual start time on the StartTime field.
 */
using Avalonia.Platform.Storage;
using DynamicData;
using GraphicsUtility.App.Constants;
using GraphicsUtility.App.Localization;
using GraphicsUtility.App.Models;
using GraphicsUtility.App.Wrappers.Localization;
using GraphicsUtility.ArchiveProtocol.Exceptions;
using GraphicsUtility.ArchiveProtocol.Models;
using GraphicsUtility.ArchiveProtocol.Services;
using GraphicsUtility.Services.Extensions;
using ReactiveUI;
using ReactiveUI.SourceGenerators;
using ReactiveUI.Validation.Extensions;
using System.Collections.ObjectModel;
using System.Reactive;
using System.Reactive.Linq;
using System.Text.RegularExpressions;

namespace GraphicsUtility.App.ViewModels;

public partial class ImportArchiveDeviceViewModel : ValidatableViewModel
{
    /// <summary>
    /// Accepts HH:MM:SS followed by ':' or '.' and one or two digits, for example "13:05:09.5" or
    /// "23:59:59:07". Because the lazy quantifier still needs at least one digit, "13:05:09" fails.
    /// </summary>
    [GeneratedRegex("^([01][0-9]|2[0-3]):([0-5][0-9]):([0-5][0-9])(:|\\.)\\d{1,2}?$")]
    private static partial Regex TimeMaskRegex();

    [Reactive]
    private int _parametersCount;
    [Reactive]
    private int _recordsCount;
    [Reactive]
    private string _devicePath = string.Empty;
    [Reactive]
    private bool _showDeviceInfo;
    [Reactive]
    private bool _isValid;
    [Reactive]
    private bool _archiveDeviceFieldsInvalid;
    [Reactive]
    private bool _hasWarnings;
    [Reactive]
    private bool _isError;
    [Reactive]
    private ObservableCollection<string> _errorTexts = [];
    [Reactive]
    private bool _canUseArchiveTime;
    [Reactive]
    private bool _useArchiveTime;
    [Reactive]
    private bool _useManualTime;
    [Reactive]
    private string _startTime = string.Empty;
    [Reactive]
    private bool _canImportDevice;
    [Reactive]
    private FrequencyItem _selectedFrequency = ParameterConstants.DefaultFrequencyItem;

    /// <summary>
    /// Emits true once the preview is valid and either archive time is chosen or StartTime matches
    /// the mask.
    /// </summary>
    private readonly IObservable<bool> _canImportArchive;
    private readonly ArchiveDeviceLocalizator _archiveDeviceLocalizator;
    private IStorageFile? _selectedFile;
    /// <summary>
    /// Is set by a successful preview and reused by the import, so the import must follow a
    /// preview.
    /// </summary>
    private ArchiveDeviceMetadata _metadata = default!;

    internal Interaction<Unit, IStorageFile?> SelectArchiveFileInteraction { get; } = new();

    public ImportArchiveDeviceViewModel()
    {
        _canImportArchive = this.WhenAnyValue(
            x => x.IsValid,
            x => x.UseArchiveTime,
            x => x.StartTime,
            (isValid, useArchiveTime, startTime) =>
            {
                return isValid && (useArchiveTime || TimeMaskRegex().IsMatch(startTime));
            });

        _archiveDeviceLocalizator = new ArchiveDeviceLocalizator(
            ArchiveDeviceWrapper.NumberKey,
            ArchiveDeviceWrapper.ComputerTimeKey,
            ArchiveDeviceWrapper.MeasurementTimeKey,
            ArchiveDeviceWrapper.LocalizationStringsDictionary);

        var isValidManualTimeObservable = this.WhenAnyValue(
            x => x.IsValid,
            x => x.UseManualTime,
            x => x.StartTime,
            (isValid, useManualTime, startTime) =>
            {
                // Passes when there is no valid preview or manual time is off, so the tooltip only
                // shows for a bad time in manual mode.
                return !isValid || !useManualTime || TimeMaskRegex().IsMatch(startTime);
            });

        this.ValidationRule(
            x => x.StartTime,
            isValidManualTimeObservable,
            ArchiveDeviceImport.StartTimeValidationTooltip);
    }

    [ReactiveCommand]
    private async Task LoadArchiveDevicePreviewAsync()
    {
        var selectedFile = await SelectArchiveFileInteraction.Handle(Unit.Default);
        if (selectedFile != null)
        {
            _selectedFile = selectedFile;
            // Backslashes become forward slashes, so a Windows path such as C:\a\b.arc shows as
            // C:/a/b.arc.
            DevicePath = _selectedFile.Path.LocalPath.Replace('\\', '/');
            ShowDeviceInfo = true;
            // Clears the texts and flags from any previous file before this file is parsed.
            ResetImportState();
        }
        else
        {
            return;
        }

        try
        {
            var stream = await _selectedFile.OpenReadAsync();
            // The preview reads only metadata; values are parsed again during import.
            using var reader = new ArchiveDeviceStreamParser(stream, _archiveDeviceLocalizator);
            _metadata = await reader.GetArchiveDeviceMetadataAsync();
        }
        catch (IOException)
        {
            ErrorTexts.Add(ArchiveDeviceImport.ArchiveDeviceFileUnavailable);
            SetFailImportState();
            return;
        }
        catch (ArchiveDeviceInvalidSizeException e)
        {
            e.LogException(nameof(ImportArchiveDeviceViewModel), nameof(LoadArchiveDevicePreviewAsync));
            ErrorTexts.Add(ArchiveDeviceImport.NotEnoughValuesError);
            SetFailImportState();
            return;
        }
        catch (InvalidArchiveDeviceException e)
        {
            e.LogException(nameof(ImportArchiveDeviceViewModel), nameof(LoadArchiveDevicePreviewAsync));
            ErrorTexts.Add(ArchiveDeviceImport.InvalidArchiveDeviceError);
            SetFailImportState();
            return;
        }
        catch (ArchiveDeviceInvalidFieldsException e)
        {
            e.LogException(nameof(ImportArchiveDeviceViewModel), nameof(LoadArchiveDevicePreviewAsync));
            // Unlike the other failures, this one also sets a flag and posts a notification on the
            // message bus.
            ErrorTexts.Add($"{Notifications.FailedToAddArchive}. {Notifications.ArchiveFieldsErrorText}.");
            ArchiveDeviceFieldsInvalid = true;
            MessageBus.Current.SendMessage(new ErrorAddingArchiveDeviceArgs(Notifications.FailedToAddArchive, Notifications.ArchiveFieldsErrorText));
            SetFailImportState();
            return;
        }
        catch (Exception exception)
        {
            ErrorTexts.Add(exception.Message);
            SetFailImportState();
            return;
        }

        // The row range is inclusive, so rows 3 through 12 give 10 records.
        RecordsCount = _metadata.LastValidRow - _metadata.FirstValidRow + 1;
        ParametersCount = _metadata.ParametersCount;
        CanUseArchiveTime = _metadata.CanUseArchiveTime;
        ArchiveDeviceFieldsInvalid = false;

        HasWarnings = _metadata.Warnings.Count > 0;
        IsValid = true;

        // Archive time is preferred when the archive supports it; otherwise manual time is
        // selected and the start-time rule applies.
        if (CanUseArchiveTime)
        {
            UseArchiveTime = true;
        }
        else
        {
            UseManualTime = true;
        }

        foreach (var warning in _metadata.Warnings)
        {
            // A warning type with no mapping adds an empty string to the list.
            var text = warning.Type switch
            {
                WarningTypeEnum.InvalidComputerTime => ArchiveDeviceImport.InvalidComputerTimeField,
                WarningTypeEnum.CutRecord => ArchiveDeviceImport.ArchiveDeviceCutWarning,
                _ => string.Empty
            };

            ErrorTexts.Add(text);

            if (warning.RequiresNotification)
            {
                // Only InvalidComputerTime has notification text; other warnings that ask for a
                // notification send an empty message.
                var notification = warning.Type switch
                {
                    WarningTypeEnum.InvalidComputerTime => Notifications.InvalidComputerTimeField,
                    _ => string.Empty
                };

                MessageBus.Current.SendMessage(new ErrorAddingArchiveDeviceArgs(string.Empty, notification));
            }
        }
    }

    [ReactiveCommand(CanExecute = nameof(_canImportArchive))]
    private async Task<ImportArchiveDeviceModel> ImportArchiveDeviceAsync()
    {
        // The file is reopened here and parsed again with the metadata from the last preview.
        var stream = await _selectedFile!.OpenReadAsync();

        using var reader = new ArchiveDeviceStreamParser(stream, _archiveDeviceLocalizator);
        var values = await reader.GetDeviceValuesAsync(_metadata);

        var deviceName = Path.GetFileNameWithoutExtension(_selectedFile.Name);

        // Each parameter keeps its position in the metadata as its index and gets a fresh id.
        var parameterNames = _metadata.ParameterNames
            .Select((name, i) => new ArchiveDeviceParameterModel(Guid.NewGuid(), name, i))
            .ToList();

        var device = new ArchiveDeviceModel(Guid.NewGuid(), deviceName)
        {
            DeviceConnectionSettings = new ArchiveDeviceConnectionSettings()
        };

        var model = new ImportArchiveDeviceModel
        {
            DeviceModel = device,
            ParameterModels = parameterNames,
            Values = values,
            CanUseArchiveTime = CanUseArchiveTime,
            UseArchiveTime = UseArchiveTime,
            Frequency = SelectedFrequency,
            StartTime = TimeMaskRegex().IsMatch(StartTime) ? StartTime : string.Empty,
        };

        return model;
    }

    [ReactiveCommand]
    private ImportArchiveDeviceModel? CloseDialog()
    {
        // Gives the command result no import model.
        return null;
    }

    /// <summary>
    /// Unlike ResetImportState, this keeps the collected error texts and sets IsError, so the
    /// failure stays visible.
    /// </summary>
    private void SetFailImportState()
    {
        IsError = true;
        IsValid = false;
        CanImportDevice = false;
        UseManualTime = false;
        UseArchiveTime = false;
    }

    private void ResetImportState()
    {
        HasWarnings = false;
        IsValid = false;
        IsError = false;
        CanImportDevice = false;
        UseManualTime = false;
        UseArchiveTime = false;
        ErrorTexts.Clear();
    }
}
