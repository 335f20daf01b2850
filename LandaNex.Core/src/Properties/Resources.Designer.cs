namespace TelnoVik.GARLENOR.LandaNex.Core.Properties
{
    /// <summary>
    ///   Класс ресурса со строгой типизацией для поиска локализованных строк и пр.
    /// </summary>
    // Этот класс создан автоматически при помощи StronglyTypedResourceBuilder
    // класс посредством такого средства, как ResGen или Visual Studio.
    // Чтобы добавить или удалить член, измените файл .ResX и снова запустите ResGen
    // с параметром /str или перестройте свой проект VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources
    {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources()
        {
        }
        
        /// <summary>
        ///   Возвращает кэшированный экземпляр ResourceManager, использованный этим классом.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if ((resourceMan == null))
                {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("TelnoVik.GARLENOR.LandaNex.Core.Properties.Resources", typeof(Resources).Assembly);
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
        internal static global::System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }

        internal static string PrintedForms_2NDFL_4_00001
        {
            get
            {
                return ResourceManager.GetString("PrintedForms_2NDFL_4_00001", resourceCulture);
            }
        }

        internal static string MNSReportProtocolToText {
            get {
                return ResourceManager.GetString("MNSReportProtocolToText", resourceCulture);
            }
        }
        
        internal static string ErrorMessageToText {
            get {
                return ResourceManager.GetString("ErrorMessageToText", resourceCulture);
            }
        }

        internal static string DateConfirmationToText
        {
            get
            {
                return ResourceManager.GetString("DateConfirmationToText", resourceCulture);
            }
        }

        internal static string DeliveryNotificationToText
        {
            get
            {
                return ResourceManager.GetString("DeliveryNotificationToText", resourceCulture);
            }
        }

        internal static string FnsAcceptanceResultNegativeToText {
            get {
                return ResourceManager.GetString("FnsAcceptanceResultNegativeToText", resourceCulture);
            }
        }

        internal static string FnsAcceptanceResultPositiveToText {
            get {
                return ResourceManager.GetString("FnsAcceptanceResultPositiveToText", resourceCulture);
            }
        }
        
        internal static string FnsIonResponseSPKRToHTML
        {
            get
            {
                return ResourceManager.GetString("FnsIonResponseSPKRToHTML", resourceCulture);
            }
        }

        internal static string FnsProcessingResultNegativeToText {
            get {
                return ResourceManager.GetString("FnsProcessingResultNegativeToText", resourceCulture);
            }
        }

        internal static string FnsProcessingResultPositiveToText {
            get {
                return ResourceManager.GetString("FnsProcessingResultPositiveToText", resourceCulture);
            }
        }

        internal static string FssCheckDocumentToText {
            get {
                return ResourceManager.GetString("FssCheckDocumentToText", resourceCulture);
            }
        }

        internal static string IonAcceptanceResultNegativeToText {
            get {
                return ResourceManager.GetString("IonAcceptanceResultNegativeToText", resourceCulture);
            }
        }

        internal static string IonAcceptanceResultPositiveToText {
            get {
                return ResourceManager.GetString("IonAcceptanceResultPositiveToText", resourceCulture);
            }
        }
        
        internal static string StatReportDateConfirmationToText
        {
            get
            {
                return ResourceManager.GetString("StatReportDateConfirmationToText", resourceCulture);
            }
        }

        internal static string StatReportDeliveryNotificationToText
        {
            get
            {
                return ResourceManager.GetString("StatReportDeliveryNotificationToText", resourceCulture);
            }
        }

	    internal static string StatReportProtocolToText
	    {
		    get
		    {
			    return ResourceManager.GetString("StatReportProtocolToText", resourceCulture);
		    }
	    }
    }
}
