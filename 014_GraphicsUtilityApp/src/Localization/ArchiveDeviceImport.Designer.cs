namespace GraphicsUtility.App.Localization {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "18.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public class ArchiveDeviceImport {
        private static System.Resources.ResourceManager resourceMan;
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal ArchiveDeviceImport() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    System.Resources.ResourceManager temp = new System.Resources.ResourceManager("GraphicsUtility.App.Localization.ArchiveDeviceImport", typeof(ArchiveDeviceImport).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Не все значения архива отображены на графике в связи с ограничениями оборудования.
        /// </summary>
        public static string ArchiveDeviceCutWarning {
            get {
                return ResourceManager.GetString("ArchiveDeviceCutWarning", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Не удалось получить доступ к файлу. Возможно, файл используется другим процессом..
        /// </summary>
        public static string ArchiveDeviceFileUnavailable {
            get {
                return ResourceManager.GetString("ArchiveDeviceFileUnavailable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Импорт архива.
        /// </summary>
        public static string ArchiveDeviceImportTitle {
            get {
                return ResourceManager.GetString("ArchiveDeviceImportTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Отмена.
        /// </summary>
        public static string Cancel {
            get {
                return ResourceManager.GetString("Cancel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Для построения графика доступны первые {0} параметров..
        /// </summary>
        public static string ChartBuildInfo {
            get {
                return ResourceManager.GetString("ChartBuildInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Номер колонки.
        /// </summary>
        public static string ColumnNumber {
            get {
                return ResourceManager.GetString("ColumnNumber", resourceCulture);
            }
        }
        
        public static string Done {
            get {
                return ResourceManager.GetString("Done", resourceCulture);
            }
        }
        
        public static string FieldName {
            get {
                return ResourceManager.GetString("FieldName", resourceCulture);
            }
        }
        
        public static string ImportFileRequirementDescription {
            get {
                return ResourceManager.GetString("ImportFileRequirementDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Невозможно загрузить архив. Выбранный файл не является архивом файлом от Графикон Утилиты..
        /// </summary>
        public static string InvalidArchiveDeviceError {
            get {
                return ResourceManager.GetString("InvalidArchiveDeviceError", resourceCulture);
            }
        }
        
        public static string InvalidComputerTimeField {
            get {
                return ResourceManager.GetString("InvalidComputerTimeField", resourceCulture);
            }
        }
        
        public static string LoadArchive {
            get {
                return ResourceManager.GetString("LoadArchive", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Указанные значения будут переопределены при использовании архивного времени..
        /// </summary>
        public static string ManualSetChartStartTime {
            get {
                return ResourceManager.GetString("ManualSetChartStartTime", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Указанные значения будут переопределены при использовании архивного времени..
        /// </summary>
        public static string ManualSetChartUpdateFrequency {
            get {
                return ResourceManager.GetString("ManualSetChartUpdateFrequency", resourceCulture);
            }
        }
        
        public static string ManualSettingsValidationError {
            get {
                return ResourceManager.GetString("ManualSettingsValidationError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Невозможно восстановить время архивных записей. Возможно, записи архива или их информация повреждены, поэтому требуется ручная настройка времени для корректного построения графика..
        /// </summary>
        public static string ManualTimeSettingsWarning {
            get {
                return ResourceManager.GetString("ManualTimeSettingsWarning", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Превышено максимальное количество параметров для данного узла..
        /// </summary>
        public static string MaxParametersCount {
            get {
                return ResourceManager.GetString("MaxParametersCount", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Нет.
        /// </summary>
        public static string No {
            get {
                return ResourceManager.GetString("No", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Недостаточно значений для построения графика..
        /// </summary>
        public static string NotEnoughValuesError {
            get {
                return ResourceManager.GetString("NotEnoughValuesError", resourceCulture);
            }
        }
        
        public static string ParameterNames {
            get {
                return ResourceManager.GetString("ParameterNames", resourceCulture);
            }
        }
        
        public static string ParametersFillRequirement {
            get {
                return ResourceManager.GetString("ParametersFillRequirement", resourceCulture);
            }
        }
        
        public static string Requirement {
            get {
                return ResourceManager.GetString("Requirement", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Выбрать файл архива.
        /// </summary>
        public static string SelectArchiveFile {
            get {
                return ResourceManager.GetString("SelectArchiveFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Настроить время.
        /// </summary>
        public static string SetTimeSettings {
            get {
                return ResourceManager.GetString("SetTimeSettings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Дата и время должны быть заполнены вместе.
        /// </summary>
        public static string StartTimeValidationTooltip {
            get {
                return ResourceManager.GetString("StartTimeValidationTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Поддерживаемые форматы:
        ///1. Файлы с архивами УСПД: именем вида Adrn.arc;
        ///2. Файлы с архивами Конфигуратора Модулей КАСКАД-2М: именем вида ModAdrn.hsa.
        /// </summary>
        public static string SupportedFormatsDescription {
            get {
                return ResourceManager.GetString("SupportedFormatsDescription", resourceCulture);
            }
        }
        
        public static string TimeFieldsAnnotation {
            get {
                return ResourceManager.GetString("TimeFieldsAnnotation", resourceCulture);
            }
        }
        
        public static string UseArchiveSettings {
            get {
                return ResourceManager.GetString("UseArchiveSettings", resourceCulture);
            }
        }
        
        public static string UseManualSettings {
            get {
                return ResourceManager.GetString("UseManualSettings", resourceCulture);
            }
        }
        
        public static string Yes {
            get {
                return ResourceManager.GetString("Yes", resourceCulture);
            }
        }
    }
}
