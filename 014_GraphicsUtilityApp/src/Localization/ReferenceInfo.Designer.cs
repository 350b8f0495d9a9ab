namespace GraphicsUtility.App.Localization {
    /// <summary>
    ///   Класс ресурса со строгой типизацией для поиска локализованных строк справки.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public class ReferenceInfo {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal ReferenceInfo() {
        }
        
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("GraphicsUtility.App.Localization.ReferenceInfo", typeof(ReferenceInfo).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Масштабировать
        /// </summary>
        public static string AdjustScale {
            get {
                return ResourceManager.GetString("AdjustScale", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Возвращает исходный масштаб и переносит график к последним полученным значениям.
        /// </summary>
        public static string AdjustScaleDescription {
            get {
                return ResourceManager.GetString("AdjustScaleDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Перемещение по осям
        /// </summary>
        public static string AxisMovement {
            get {
                return ResourceManager.GetString("AxisMovement", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Масштабирование осей
        /// </summary>
        public static string AxisScaling {
            get {
                return ResourceManager.GetString("AxisScaling", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Быстрое масштабирование: колесо мыши над областью графика.
        /// </summary>
        public static string FastScaling {
            get {
                return ResourceManager.GetString("FastScaling", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Масштабирование выделением
        /// </summary>
        public static string HighlightScaling {
            get {
                return ResourceManager.GetString("HighlightScaling", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Удерживая Ctrl, выделите мышью область графика, чтобы увеличить её.
        /// </summary>
        public static string HighlightScalingDescription {
            get {
                return ResourceManager.GetString("HighlightScalingDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Импорт архива
        /// </summary>
        public static string ImportArchiveDevice {
            get {
                return ResourceManager.GetString("ImportArchiveDevice", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Загружает файл архива и строит по нему график устройства.
        /// </summary>
        public static string ImportArchiveDeviceDescription {
            get {
                return ResourceManager.GetString("ImportArchiveDeviceDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Открыть папку результатов
        /// </summary>
        public static string OpenSavedFiles {
            get {
                return ResourceManager.GetString("OpenSavedFiles", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Открывает папку, в которую сохраняются файлы с результатами опроса.
        /// </summary>
        public static string OpenSavedFilesDescription {
            get {
                return ResourceManager.GetString("OpenSavedFilesDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Пауза
        /// </summary>
        public static string Pause {
            get {
                return ResourceManager.GetString("Pause", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Приостанавливает опрос устройств; на графике отмечается разрыв.
        /// </summary>
        public static string PauseDescription {
            get {
                return ResourceManager.GetString("PauseDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Сброс
        /// </summary>
        public static string Reset {
            get {
                return ResourceManager.GetString("Reset", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Останавливает опрос и очищает график.
        /// </summary>
        public static string ResetDescription {
            get {
                return ResourceManager.GetString("ResetDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Перетаскивание графика мышью перемещает обе оси одновременно.
        /// </summary>
        public static string SimultaneousAxisMovementMethods {
            get {
                return ResourceManager.GetString("SimultaneousAxisMovementMethods", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Одновременно по обеим осям
        /// </summary>
        public static string SimultaneousAxisScaling {
            get {
                return ResourceManager.GetString("SimultaneousAxisScaling", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Колесо мыши над областью графика масштабирует обе оси.
        /// </summary>
        public static string SimultaneousAxisScalingDescription {
            get {
                return ResourceManager.GetString("SimultaneousAxisScalingDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Медленное масштабирование: колесо мыши над осью времени.
        /// </summary>
        public static string SlowScaling {
            get {
                return ResourceManager.GetString("SlowScaling", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Старт
        /// </summary>
        public static string Start {
            get {
                return ResourceManager.GetString("Start", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Запускает опрос отмеченных параметров.
        /// </summary>
        public static string StartDescription {
            get {
                return ResourceManager.GetString("StartDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Ось времени
        /// </summary>
        public static string TimeAxis {
            get {
                return ResourceManager.GetString("TimeAxis", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Перетаскивание графика мышью влево или вправо.
        /// </summary>
        public static string TimeAxisMovementMethods {
            get {
                return ResourceManager.GetString("TimeAxisMovementMethods", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Колесо мыши над подписями оси времени.
        /// </summary>
        public static string TimeAxisScalingDescription {
            get {
                return ResourceManager.GetString("TimeAxisScalingDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Справка
        /// </summary>
        public static string Title {
            get {
                return ResourceManager.GetString("Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Два способа:
        /// </summary>
        public static string TwoMethods {
            get {
                return ResourceManager.GetString("TwoMethods", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Ось значений
        /// </summary>
        public static string ValueAxis {
            get {
                return ResourceManager.GetString("ValueAxis", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Перетаскивание графика мышью вверх или вниз.
        /// </summary>
        public static string ValueAxisMovementMethods {
            get {
                return ResourceManager.GetString("ValueAxisMovementMethods", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Колесо мыши над подписями оси значений.
        /// </summary>
        public static string ValueAxisScalingDescription {
            get {
                return ResourceManager.GetString("ValueAxisScalingDescription", resourceCulture);
            }
        }
    }
}
