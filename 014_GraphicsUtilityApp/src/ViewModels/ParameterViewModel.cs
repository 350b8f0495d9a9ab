/*
 * Holds the display and interaction state of one parameter row and reports user actions outward
 * through events. The public constructor attaches the caller's handlers, takes identity and
 * default value from the parameter model, applies the initial colour and line, and starts a timed
 * fade-in with highlight. The check, select, expand and pointer setters raise events that carry
 * only the parameter id. Changes to colour, line or the K and B coefficients raise
 * ParameterUpdated, which carries the row's full style and scaling so a listener can redraw from a
 * single event. Two dispatcher timers run in a chain: the row becomes visible after 100 ms, and
 * its highlight clears one second later.
 */
using Avalonia.Threading;
using GraphicsUtility.App.Constants;
using GraphicsUtility.App.Extensions;
using GraphicsUtility.App.Localization;
using GraphicsUtility.App.Models;
using GraphicsUtility.Models.Parameters;
using ReactiveUI;
using System;
using System.Reactive;

namespace GraphicsUtility.App.ViewModels
{
    public class ParameterViewModel : ViewModelBase
    {
        /// <summary>
        /// Raised by SetParameterPanelHeight with the row's id, so listeners read the new value
        /// through GetHeight.
        /// </summary>
        public event EventHandler<ParameterEventArgs>? OnParameterHeightChanged;

        /// <summary>
        /// Backing field for ParameterSubPanelHeight, which the IsOpened setter sets to 70 when
        /// expanded and 0 when collapsed.
        /// </summary>
        private double _parameterSubPanelHeight;

        public ReactiveCommand<Unit, Unit> ExpandCommand { get; }

        public ReactiveCommand<Unit, Unit> CheckCommand { get; }

        /// <summary>
        /// Routes a line number to SelectedLine, which raises ParameterUpdated only when the number
        /// actually differs.
        /// </summary>
        public ReactiveCommand<int, Unit> SelectLineCommand { get; }

        public ReactiveCommand<string, Unit> SelectColorCommand { get; }

        private ReactiveCommand<Unit, Unit> RemoveParameterCommand { get; }

        /// <summary>
        /// Builds a placeholder row with empty identity and no handlers attached. Only the removal
        /// command is created, and it does nothing; the highlight sequence is not started.
        /// </summary>
        internal ParameterViewModel()
        {
            ParameterId = Guid.Empty;
            Name = string.Empty;
            DisplayName = string.Empty;
            FullName = string.Empty;
            _isChecked = false;
            CurrentValue = "-";
            ParameterType = ElementType.NOT;
            Number = 0;

            RemoveParameterCommand = ReactiveCommand.Create(() => { });
        }

        public ParameterViewModel(
            ParameterModel parameterModel,
            string leastUsedColor,
            int leastUsedLine,
            EventHandler<ParameterEventArgs> onParameterChecked,
            EventHandler<ParameterEventArgs> onParameterUnchecked,
            EventHandler<ParameterEventArgs> onParameterSelected,
            EventHandler<ParameterEventArgs> onParameterDeselected,
            EventHandler<ParameterEventArgs> onParameterPointerEntered, 
            EventHandler<ParameterEventArgs> onParameterPointerExited,
            EventHandler<ParameterUpdatedEventArgs> onParameterUpdated,
            EventHandler<ParameterEventArgs> onDelete)
        {
            // Handlers are attached before SelectColor and SelectLine run below, so an initial
            // colour or line that differs from the defaults already reaches onParameterUpdated.
            // ParameterChecked is private, so onParameterChecked is the only subscriber it can
            // have.
            ParameterChecked += onParameterChecked;
            ParameterUnchecked += onParameterUnchecked;
            ParamterSelected += onParameterSelected;
            ParameterDeselected += onParameterDeselected;
            ParameterPointerEntered += onParameterPointerEntered;
            ParameterPointerExited += onParameterPointerExited;
            ParameterUpdated += onParameterUpdated;
            // Assigning the field rather than IsChecked starts the row checked without raising
            // ParameterChecked or a change notification.
            _isChecked = true;

            ParameterId = parameterModel.Id;
            Name = parameterModel.Name;
            FullName = parameterModel.FullName.Trim();
            // Falls back to the short name when the trimmed full name is blank, e.g. a FullName of
            // "  " gives DisplayName = Name.
            DisplayName = string.IsNullOrWhiteSpace(FullName) ? Name : FullName;
            CurrentValue = "-";
            ParameterType = parameterModel.ElementType;

            ExpandCommand = ReactiveCommand.Create(Expand);
            CheckCommand = ReactiveCommand.Create(CheckParameter);
            SelectLineCommand = ReactiveCommand.Create<int>(SelectLine);
            SelectColorCommand = ReactiveCommand.Create<string>(SelectColor);

            // Compared against the "#000000" field default, so any other colour raises
            // ParameterUpdated once here, carrying K = 1 and B = 0; the same holds for a line
            // number other than the default.
            SelectColor(leastUsedColor);
            SelectLine(leastUsedLine);

            HighlightParameter();

            // The row is selected first, raising ParamterSelected if it was not already selected,
            // and then the captured delete handler receives the id.
            RemoveParameterCommand = ReactiveCommand.Create(() =>
            {
                Select();
                var parameterEventArgs = GetParameterEventArgs();
                onDelete.Invoke(this, parameterEventArgs);
            });

            ParameterSubPanelHeight = 0;

            // Replaces the "-" placeholder and sizes the text; DefaultValue must be non-null
            // because SetCurrentValue trims it.
            SetCurrentValue(parameterModel.DefaultValue);
        }

        /// <summary>
        /// Second stage of the add animation: it keeps the row highlighted for one second after it
        /// becomes visible.
        /// </summary>
        private readonly DispatcherTimer highlightParamTimer = new DispatcherTimer
        {
            Interval = TimeSpan.FromSeconds(1)
        };

        /// <summary>
        /// First stage: the row stays transparent for 100 ms before it is shown.
        /// </summary>
        private readonly DispatcherTimer isVisibleParamTimer = new DispatcherTimer
        {
            Interval = TimeSpan.FromMilliseconds(100)
        };

        /// <summary>
        /// Stays 0 until SetNumber is called.
        /// </summary>
        public int Number { get; private set; }

        private event EventHandler<ParameterEventArgs>? ParameterChecked;

        public event EventHandler<ParameterEventArgs>? ParameterUnchecked;

        public event EventHandler<ParameterEventArgs>? ParamterSelected;

        public event EventHandler<ParameterEventArgs>? ParameterDeselected;

        public event EventHandler<ParameterEventArgs>? ParameterPointerEntered;

        public event EventHandler<ParameterEventArgs>? ParameterPointerExited;

        public event EventHandler<ParameterUpdatedEventArgs>? ParameterUpdated;

        public event EventHandler<ParameterEventArgs>? ParameterExpanded;

        public event EventHandler<ParameterEventArgs>? ParameterCollapsed;

        public Guid ParameterId { get; }

        public string Name { get; protected set; }

        public string DisplayName { get; protected set; }

        private string FullName { get; }

        public void SetNumber(int number)
        {
            Number = number;
        }

        public string GetFullName() => FullName;

        public double ParameterSubPanelHeight
        {
            get => _parameterSubPanelHeight;
            set => this.RaiseAndSetIfChanged(ref _parameterSubPanelHeight, value);
        }

        /// <summary>
        /// This is a plain property without change notification, so consumers learn of changes only
        /// through OnParameterHeightChanged.
        /// </summary>
        private double ParamterPanelHeight { get; set; }

        public void SetParameterPanelHeight(double height)
        {
            ParamterPanelHeight = height;
            OnParameterHeightChanged?.Invoke(this, GetParameterEventArgs());
        }

        public double GetHeight() => ParamterPanelHeight;

        /// <summary>
        /// Starts hidden and highlighted. About 0.1 s later the first tick sets Opacity to 1 and
        /// starts the one-second timer, and about 1.1 s after the call the highlight is cleared and
        /// IsDefault is restored. Each tick handler stops its own timer, so every stage runs once.
        /// </summary>
        private void HighlightParameter()
        {
            IsHighlighted = true;
            IsDefault = false;
            Opacity = 0d;

            isVisibleParamTimer.Tick += (_, _) =>
            {
                IsDefault = false;
                Opacity = 1d;
                isVisibleParamTimer.Stop();
                highlightParamTimer.Start();
            };
            highlightParamTimer.Tick += (_, _) =>
            {
                IsHighlighted = false;
                IsDefault = true;
                highlightParamTimer.Stop();
            };

            isVisibleParamTimer.Start();
        }

        /// <summary>
        /// A snapshot of the current field values, so a listener sees the state after the change
        /// that raised it.
        /// </summary>
        private ParameterUpdatedEventArgs GetParameterUpdatedEventArgs() =>
            new(Name, ParameterId, _selectedColor, _selectedLine, _coeffK, _coeffB);

        private ParameterEventArgs GetParameterEventArgs() => new(ParameterId);

        private void Expand() => IsOpened = !IsOpened;

        private bool _isOpened;
        /// <summary>
        /// The expand or collapse event and the height update run on every assignment, even when
        /// the value is unchanged, because RaiseAndSetIfChanged guards only the property
        /// notification.
        /// </summary>
        public bool IsOpened
        {
            get => _isOpened;
            set
            {
                this.RaiseAndSetIfChanged(ref _isOpened, value);

                var parameterEventArgs = GetParameterEventArgs();

                if (_isOpened)
                {
                    ParameterSubPanelHeight = 70;
                    ParameterExpanded?.Invoke(this, parameterEventArgs);
                }
                else
                {
                    ParameterSubPanelHeight = 0;
                    ParameterCollapsed?.Invoke(this, parameterEventArgs);
                }
            }
        }

        /// <summary>
        /// IsDefault is reset even when the row was not selected, while ParameterDeselected fires
        /// only on a real change.
        /// </summary>
        public void Deselect()
        {
            IsDefault = true;
            if (!_isSelected)
                return;
            IsSelected = false;
        }

        /// <summary>
        /// Clears both idle looks before the guard, so an already-selected row still loses its
        /// hover styling.
        /// </summary>
        public void Select()
        {
            IsDefault = false;
            IsDefaultUnderCursor = false;
            if (_isSelected)
                return;
            IsSelected = true;
        }

        private bool _isSelected = false;
        /// <summary>
        /// Every assignment sets IsDefault to the opposite of the selection and raises
        /// ParamterSelected or ParameterDeselected, even for a repeated value; Select and Deselect
        /// guard against repeats.
        /// </summary>
        public bool IsSelected
        {
            get => _isSelected;
            set
            {
                this.RaiseAndSetIfChanged(ref _isSelected, value);
                IsDefault = !value;

                var parameterEventArgs = GetParameterEventArgs();

                if (_isSelected)
                {
                    ParamterSelected?.Invoke(this, parameterEventArgs);
                }
                else
                {
                    ParameterDeselected?.Invoke(this, parameterEventArgs);
                }
            }
        }

        private bool _isDefault;
        public bool IsDefault
        {
            get => _isDefault;
            set => this.RaiseAndSetIfChanged(ref _isDefault, value);
        }

        private void CheckParameter() => IsChecked = !IsChecked;

        private bool _isChecked;
        /// <summary>
        /// The setter is private, so CheckCommand toggling is the only outside route, and each
        /// toggle raises ParameterChecked or ParameterUnchecked.
        /// </summary>
        public bool IsChecked
        {
            get => _isChecked;
            private set
            {
                this.RaiseAndSetIfChanged(ref _isChecked, value);

                var parameterEventArgs = GetParameterEventArgs();

                if (_isChecked)
                {
                    ParameterChecked?.Invoke(this, parameterEventArgs);
                }
                else
                {
                    ParameterUnchecked?.Invoke(this, parameterEventArgs);
                }
            }
        }

        private string _selectedColor = "#000000";
        public string SelectedColor
        {
            get => _selectedColor;
            private set
            {
                // Inequality is checked before assignment because RaiseAndSetIfChanged does not
                // report whether it changed the value; assigning "#000000" to a new row raises
                // nothing.
                var variableChanged = _selectedColor != value;
                this.RaiseAndSetIfChanged(ref _selectedColor, value);

                if (!variableChanged)
                    return;
                    
                RaiseParameterUpdated();
            }
        }

        private string _currentValue = "-";
        public string CurrentValue
        {
            get => _currentValue;
            set
            {
                this.RaiseAndSetIfChanged(ref _currentValue, value);
                // For example, the value 12.5 gives a tooltip made of the localized label, a colon
                // and 12.5.
                CurrentValueTooltip = $"{Localization.DeviceList.CurrentValue}: {value}";
            }
        }

        /// <summary>
        /// Shows the bare label until the first value arrives.
        /// </summary>
        private string _currentValueTooltip = Localization.DeviceList.CurrentValue;
        public string CurrentValueTooltip
        {
            get => _currentValueTooltip;
            set => this.RaiseAndSetIfChanged(ref _currentValueTooltip, value);
        }

        public void SetCurrentValue(string value)
        {
            CurrentValue = value.Trim();

            // The result of CalculateStringWidthForBlockWidth for a 70-wide block in the main
            // chart font, starting from size 13, becomes the value's font size.
            var expectedFieldSize = 70d;
            var mainFont = ChartConstants.MainFont;
            var defaultFontSize = 13;
            var fontSize = CurrentValue.CalculateStringWidthForBlockWidth(expectedFieldSize, mainFont, defaultFontSize);
            CurrentValueFontSize = fontSize;
        }

        public ElementType ParameterType { get; }

        /// <summary>
        /// A new row starts on the default line, so SelectLine raises ParameterUpdated only for a
        /// different number.
        /// </summary>
        private int _selectedLine = ParameterConstants.DefaultLine.Number;

        private bool _isHighlighted;
        public bool IsHighlighted
        {
            get => _isHighlighted;
            set => this.RaiseAndSetIfChanged(ref _isHighlighted, value);
        }

        /// <summary>
        /// Set when the pointer enters a row that is idle and not selected, and cleared on exit and
        /// by Select.
        /// </summary>
        private bool _isDefaultUnderCursor;
        public bool IsDefaultUnderCursor
        {
            get => _isDefaultUnderCursor;
            set => this.RaiseAndSetIfChanged(ref _isDefaultUnderCursor, value);
        }

        private double _opacity;
        public double Opacity
        {
            get => _opacity;
            set => this.RaiseAndSetIfChanged(ref _opacity, value);
        }

        private bool _isPointerOver;
        public bool IsPointerOver
        {
            get => _isPointerOver;
            set
            {
                var variableChanged = value != _isPointerOver;
                this.RaiseAndSetIfChanged(ref _isPointerOver, value);

                if (!variableChanged)
                    return;

                // Acts only on real changes. Enter handlers run before the hover flag is set, and
                // exit handlers run before IsDefault is restored to true, which happens whatever
                // the selection.
                var parameterEventArgs = GetParameterEventArgs();
                if (_isPointerOver)
                {
                    ParameterPointerEntered?.Invoke(this, parameterEventArgs);
                    if (_isDefault && !IsSelected)
                    {
                        IsDefaultUnderCursor = true;
                    }
                }
                else
                {
                    IsDefaultUnderCursor = false;
                    ParameterPointerExited?.Invoke(this, parameterEventArgs);
                    IsDefault = true;
                }
            }
        }
        private bool _isChartItemUnderCursor;
        /// <summary>
        /// Toggled by HighlightChartItem and HideHighlightChartItem when the matching chart item is
        /// under the cursor.
        /// </summary>
        public bool IsChartItemUnderCursor
        {
            get => _isChartItemUnderCursor;
            set => this.RaiseAndSetIfChanged(ref _isChartItemUnderCursor, value);
        }

        private void SelectColor(string selectedColor) => SelectedColor = selectedColor;

        public int SelectedLine
        {
            get => _selectedLine;
            private set
            {
                var variableChanged = _selectedLine != value;
                this.RaiseAndSetIfChanged(ref _selectedLine, value);

                if (!variableChanged)
                    return;

                RaiseParameterUpdated();
            }
        }

        private void SelectLine(int selectedLineId)
        {
            SelectedLine = selectedLineId;
        }

        private decimal _coeffK = 1;
        public decimal CoeffK
        {
            get => _coeffK; 
            set
            {
                // decimal.Equals compares numeric value, so changing K from 1 to 1.00 raises no
                // ParameterUpdated. K starts at 1 and B starts at 0.
                var variableChanged = !_coeffK.Equals(value);
                this.RaiseAndSetIfChanged(ref _coeffK, value);
                if (!variableChanged)
                    return;
                RaiseParameterUpdated();
            } 
        }

        private decimal _coeffB = 0;
        public decimal CoeffB
        {
            get => _coeffB;
            set
            {
                var variableChanged = !_coeffB.Equals(value);
                this.RaiseAndSetIfChanged(ref _coeffB, value);
                if (!variableChanged)
                    return;
                RaiseParameterUpdated();
            }
        }

        protected void RaiseParameterUpdated()
        {
            var parameterUpdatedEventArgs = GetParameterUpdatedEventArgs();
            ParameterUpdated?.Invoke(this, parameterUpdatedEventArgs);
        }

        public void HighlightChartItem()
        {
            IsChartItemUnderCursor = true;
        }

        public void HideHighlightChartItem()
        {
            IsChartItemUnderCursor = false;
        }

        /// <summary>
        /// Starts at 13, the same base size that SetCurrentValue passes to the width calculation.
        /// </summary>
        private double _currentValueFontSize = 13;
        public double CurrentValueFontSize
        {
            get => _currentValueFontSize;
            set => this.RaiseAndSetIfChanged(ref _currentValueFontSize, value);
        }
    }
}
