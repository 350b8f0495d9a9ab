namespace CommonMxCommunication.Properties {
    /// <summary>
    ///   Класс ресурса со строгой типизацией для поиска локализованных строк и пр.
    /// </summary>
    // Этот класс создан автоматически классом StronglyTypedResourceBuilder
    // с помощью такого средства, как ResGen или Visual Studio.
    // Чтобы добавить или удалить член, измените файл .ResX и снова запустите ResGen
    // с параметром /str или перестройте свой проект VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   Возвращает кэшированный экземпляр ResourceManager, использованный этим классом.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("CommonMxCommunication.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Переопределяет свойство CurrentUICulture текущего потока для всех
        ///   обращений к ресурсу с помощью этого класса ресурса со строгой типизацией.
        /// </summary>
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
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap Mx200Offline {
            get {
                object obj = ResourceManager.GetObject("Mx200Offline", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap Mx200Online {
            get {
                object obj = ResourceManager.GetObject("Mx200Online", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на MBusProtocol.
        /// </summary>
        public static string MxProtocol {
            get {
                return ResourceManager.GetString("MxProtocol", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Имя параметра по-умолчанию.
        /// </summary>
        public static string NodeNameDeafultModificator {
            get {
                return ResourceManager.GetString("NodeNameDeafultModificator", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Встраиваемое отображение.
        /// </summary>
        public static string NodeNameEmbedViewModificator {
            get {
                return ResourceManager.GetString("NodeNameEmbedViewModificator", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Имя параметра на английском языке.
        /// </summary>
        public static string NodeNameEnModificator {
            get {
                return ResourceManager.GetString("NodeNameEnModificator", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Имя параметра на русском языке.
        /// </summary>
        public static string NodeNameRuModificator {
            get {
                return ResourceManager.GetString("NodeNameRuModificator", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на JalmenexHash параметра.
        /// </summary>
        public static string JalmenexHashNameModificator {
            get {
                return ResourceManager.GetString("JalmenexHashNameModificator", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Параметр.
        /// </summary>
        public static string Parameter {
            get {
                return ResourceManager.GetString("Parameter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Индекс первого параметра.
        /// </summary>
        public static string ParameterIndexModificator {
            get {
                return ResourceManager.GetString("ParameterIndexModificator", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Параметры.
        /// </summary>
        public static string Parameters {
            get {
                return ResourceManager.GetString("Parameters", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Пароль чтения/записи параметра.
        /// </summary>
        public static string PasswordModificator {
            get {
                return ResourceManager.GetString("PasswordModificator", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Предпочитаемый вид представления параметра.
        /// </summary>
        public static string PreferedViewModificator {
            get {
                return ResourceManager.GetString("PreferedViewModificator", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Протокол.
        /// </summary>
        public static string Protocol {
            get {
                return ResourceManager.GetString("Protocol", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Старший байт в начале.
        /// </summary>
        public static string ProtocolBigEndianByteOrder {
            get {
                return ResourceManager.GetString("ProtocolBigEndianByteOrder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Порядок байт в слове.
        /// </summary>
        public static string ProtocolByteOrderTitle {
            get {
                return ResourceManager.GetString("ProtocolByteOrderTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Младшее слово в начале.
        /// </summary>
        public static string ProtocolLittleEndianWordOrder {
            get {
                return ResourceManager.GetString("ProtocolLittleEndianWordOrder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Порядок слов в dword.
        /// </summary>
        public static string ProtocolWordOrderTitle {
            get {
                return ResourceManager.GetString("ProtocolWordOrderTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Функция чтения.
        /// </summary>
        public static string ReadFunction {
            get {
                return ResourceManager.GetString("ReadFunction", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Только чтение.
        /// </summary>
        public static string ReadOnly {
            get {
                return ResourceManager.GetString("ReadOnly", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Чтение и запись.
        /// </summary>
        public static string ReadWrite {
            get {
                return ResourceManager.GetString("ReadWrite", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Количество регистров.
        /// </summary>
        public static string RegistryCount {
            get {
                return ResourceManager.GetString("RegistryCount", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Перезагрузка устройства произошла с ошибкой. Всё равно перезагрузить устройство?.
        /// </summary>
        public static string ReloadDeviceError {
            get {
                return ResourceManager.GetString("ReloadDeviceError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Ошибка.
        /// </summary>
        public static string ReloadDeviceErrorTitle {
            get {
                return ResourceManager.GetString("ReloadDeviceErrorTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Перезагрузить и...
        /// </summary>
        public static string ReloadDeviceNow {
            get {
                return ResourceManager.GetString("ReloadDeviceNow", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Серийный номер.
        /// </summary>
        public static string SerialNumberInfo {
            get {
                return ResourceManager.GetString("SerialNumberInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Ошибка создания сервиса.
        /// </summary>
        public static string ServiceCreationError {
            get {
                return ResourceManager.GetString("ServiceCreationError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Знаковый.
        /// </summary>
        public static string SignedValueType {
            get {
                return ResourceManager.GetString("SignedValueType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Версия прошивки.
        /// </summary>
        public static string SoftwareVersionInfo {
            get {
                return ResourceManager.GetString("SoftwareVersionInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Bad quality.
        /// </summary>
        public static string StatusBadQuality {
            get {
                return ResourceManager.GetString("StatusBadQuality", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Не найден контейнер хранения значения.
        /// </summary>
        public static string StorageContainerMissingError {
            get {
                return ResourceManager.GetString("StorageContainerMissingError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Произошла ошибка. Максимальная длина строки {0} символов..
        /// </summary>
        public static string StringMaxLengthError {
            get {
                return ResourceManager.GetString("StringMaxLengthError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Количество символов строки - старший вес.
        /// </summary>
        public static string StringValueNumberModificator {
            get {
                return ResourceManager.GetString("StringValueNumberModificator", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Строковый.
        /// </summary>
        public static string StringValueType {
            get {
                return ResourceManager.GetString("StringValueType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Суффикс.
        /// </summary>
        public static string SuffixAttributeName {
            get {
                return ResourceManager.GetString("SuffixAttributeName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Информация о времени.
        /// </summary>
        public static string TimeInfo {
            get {
                return ResourceManager.GetString("TimeInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Временной.
        /// </summary>
        public static string TimeValueType {
            get {
                return ResourceManager.GetString("TimeValueType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Ошибка десериализации дерева параметров.
        /// </summary>
        public static string TreeDeserializationError {
            get {
                return ResourceManager.GetString("TreeDeserializationError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Ошибки конфигурации дерева параметров.
        /// </summary>
        public static string TreeOptionsError {
            get {
                return ResourceManager.GetString("TreeOptionsError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Произошла неизвестная ошибка..
        /// </summary>
        public static string UnknownError {
            get {
                return ResourceManager.GetString("UnknownError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Беззнаковый.
        /// </summary>
        public static string UnsignedValueType {
            get {
                return ResourceManager.GetString("UnsignedValueType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Функция записи.
        /// </summary>
        public static string WriteFunction {
            get {
                return ResourceManager.GetString("WriteFunction", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Только запись.
        /// </summary>
        public static string WriteOnly {
            get {
                return ResourceManager.GetString("WriteOnly", resourceCulture);
            }
        }
    }
}
