namespace CalibrationCaseMx210.Properties {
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
    internal class InstructionResources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal InstructionResources() {
        }
        
        /// <summary>
        ///   Возвращает кэшированный экземпляр ResourceManager, использованный этим классом.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("CalibrationCaseMx210.Properties.InstructionResources", typeof(InstructionResources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Перезаписывает свойство CurrentUICulture текущего потока для всех
        ///   обращений к ресурсу с помощью этого класса ресурса со строгой типизацией.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string AllCheckPointsFixedMessage {
            get {
                return ResourceManager.GetString("AllCheckPointsFixedMessage", resourceCulture);
            }
        }
        
        internal static string BeginCalibrationMessageMan {
            get {
                return ResourceManager.GetString("BeginCalibrationMessageMan", resourceCulture);
            }
        }
        
        internal static string BeginCalibrationMessageMm {
            get {
                return ResourceManager.GetString("BeginCalibrationMessageMm", resourceCulture);
            }
        }
        
        internal static string BeginCalibrationMessageRs {
            get {
                return ResourceManager.GetString("BeginCalibrationMessageRs", resourceCulture);
            }
        }
        
        internal static string EndCalibrationMessageMan {
            get {
                return ResourceManager.GetString("EndCalibrationMessageMan", resourceCulture);
            }
        }
        
        internal static string EndCalibrationMessageMm {
            get {
                return ResourceManager.GetString("EndCalibrationMessageMm", resourceCulture);
            }
        }
        
        internal static string EndCalibrationMessageRs {
            get {
                return ResourceManager.GetString("EndCalibrationMessageRs", resourceCulture);
            }
        }
        
        internal static string GiveSignalMessageMan {
            get {
                return ResourceManager.GetString("GiveSignalMessageMan", resourceCulture);
            }
        }
        
        internal static string GiveSignalMessageMm {
            get {
                return ResourceManager.GetString("GiveSignalMessageMm", resourceCulture);
            }
        }
        
        internal static string GiveSignalMessageRs {
            get {
                return ResourceManager.GetString("GiveSignalMessageRs", resourceCulture);
            }
        }
        
        internal static string GiveSignalMessageTcjMan {
            get {
                return ResourceManager.GetString("GiveSignalMessageTcjMan", resourceCulture);
            }
        }
        
        internal static string GiveSignalMessageTcjMm {
            get {
                return ResourceManager.GetString("GiveSignalMessageTcjMm", resourceCulture);
            }
        }
        
        internal static string GiveSignalMessageTcjRs {
            get {
                return ResourceManager.GetString("GiveSignalMessageTcjRs", resourceCulture);
            }
        }
        
        internal static string IGridSelectedMessage {
            get {
                return ResourceManager.GetString("IGridSelectedMessage", resourceCulture);
            }
        }
        
        internal static string LogCalculateCoefMessage {
            get {
                return ResourceManager.GetString("LogCalculateCoefMessage", resourceCulture);
            }
        }
        
        internal static string LogFixedCheckPointMessage {
            get {
                return ResourceManager.GetString("LogFixedCheckPointMessage", resourceCulture);
            }
        }
        
        internal static string LogResetAllcalibrationMessage {
            get {
                return ResourceManager.GetString("LogResetAllcalibrationMessage", resourceCulture);
            }
        }
        
        internal static string LogResetAllCheckPointMessage {
            get {
                return ResourceManager.GetString("LogResetAllCheckPointMessage", resourceCulture);
            }
        }
        
        internal static string LogResetCheckPointMessage {
            get {
                return ResourceManager.GetString("LogResetCheckPointMessage", resourceCulture);
            }
        }
        
        internal static string LogSetCoefficientDeviceFailMessage {
            get {
                return ResourceManager.GetString("LogSetCoefficientDeviceFailMessage", resourceCulture);
            }
        }
        
        internal static string LogSetCoefficientDeviceMessage {
            get {
                return ResourceManager.GetString("LogSetCoefficientDeviceMessage", resourceCulture);
            }
        }
        
        internal static string RGridSelectedMessage {
            get {
                return ResourceManager.GetString("RGridSelectedMessage", resourceCulture);
            }
        }
        
        internal static string TCJGridSelectedMessage {
            get {
                return ResourceManager.GetString("TCJGridSelectedMessage", resourceCulture);
            }
        }
        
        internal static string UGridSelectedMessage {
            get {
                return ResourceManager.GetString("UGridSelectedMessage", resourceCulture);
            }
        }
    }
}
