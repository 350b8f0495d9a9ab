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
    public class ErrorCodeResources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal ErrorCodeResources() {
        }
        
        /// <summary>
        ///   Возвращает кэшированный экземпляр ResourceManager, использованный этим классом.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("CommonMxCommunication.Properties.ErrorCodeResources", typeof(ErrorCodeResources).Assembly);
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
        ///   Ищет локализованную строку, похожую на [Err]Ошибка.
        /// </summary>
        public static string Err {
            get {
                return ResourceManager.GetString("Err", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Err240]Ошибка при чтении.
        /// </summary>
        public static string Err240 {
            get {
                return ResourceManager.GetString("Err240", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Err246]Неизвестная команда.
        /// </summary>
        public static string Err246 {
            get {
                return ResourceManager.GetString("Err246", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Err247]Недопустимый диапазон.
        /// </summary>
        public static string Err247 {
            get {
                return ResourceManager.GetString("Err247", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Err248]Защищён от записи.
        /// </summary>
        public static string Err248 {
            get {
                return ResourceManager.GetString("Err248", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Err249]Неверный пароль.
        /// </summary>
        public static string Err249 {
            get {
                return ResourceManager.GetString("Err249", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Err250]Нет доступа.
        /// </summary>
        public static string Err250 {
            get {
                return ResourceManager.GetString("Err250", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Err251]Неизвестная функция.
        /// </summary>
        public static string Err251 {
            get {
                return ResourceManager.GetString("Err251", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Err252]Неизвестный параметр.
        /// </summary>
        public static string Err252 {
            get {
                return ResourceManager.GetString("Err252", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Err253]Неверное число байт.
        /// </summary>
        public static string Err253 {
            get {
                return ResourceManager.GetString("Err253", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Err254]Неизвестная ошибка.
        /// </summary>
        public static string Err254 {
            get {
                return ResourceManager.GetString("Err254", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Err255]Сетевая ошибка.
        /// </summary>
        public static string Err255 {
            get {
                return ResourceManager.GetString("Err255", resourceCulture);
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
    }
}
