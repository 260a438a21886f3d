/*
 * Holds per-device descriptive and session values as plain get/set properties over private fields.
 * System.ComponentModel attributes decide which properties a property grid shows and whether it
 * lets them be edited. Shown properties get their captions and help text from two nested
 * attributes, which pass a resource key and the current UI culture name to
 * NativeLangSupport.GetMessages. No setter validates input or raises change notifications, so
 * callers may fill values in any order and read back exactly what they stored.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace DRAVEVIO.PCM.CP.ObjectTypes.Classes
{
    /// <summary>
    /// No access modifier is given, so the class is internal to its assembly; the parameterless
    /// constructor leaves every field at its initializer.
    /// </summary>
    class PropertyHandler
    {
        #region Declaration

        private string _cpLocation = string.Empty;
        private string _iedFamily = string.Empty;
        private string _terminalVersion = string.Empty;
        private string _iedRevision = string.Empty;
        private string _iedNameForConnPack = string.Empty;
        private string _templateIdentifier = string.Empty;
        private bool _displayInfoAvailable = true;
        private string _orderCode = string.Empty;

        /// <summary>
        /// Both filter maps start null and no member creates them, so readers of FilterInfo or
        /// FilterInfoWithFlagNames must handle null until a caller assigns a dictionary.
        /// </summary>
        private Dictionary<string, List<string>> _filterInfo = null;
        private Dictionary<string, List<string>> _filterInfoWithFlagName = null;
        private string _ipAddress = string.Empty;
        private bool _configuarionFinished = false;
        private string _cultureName = string.Empty;
        private bool _isCommonRWEnabled = false;
        private bool _isCancelOperation = false;

        /// <summary>
        /// NoOfSettingGroup returns 4 until a caller sets another count; the setter accepts any
        /// int, including zero or negative values.
        /// </summary>
        private int _noOfSettingGroup = 4;
        private string _iedSerialNumber = string.Empty;
        private string _iedFirmwareVersion = string.Empty;

        private DRAVEVIO.PCM.CP.CommonResources.NativeLangSupport _langSupport = new DRAVEVIO.PCM.CP.CommonResources.NativeLangSupport();
        private string _family = string.Empty;
        private string _series = string.Empty;
        private string _productType = string.Empty;
        /// <summary>
        /// This is a non-generic Hashtable, so keys and values come back as object and callers must
        /// cast them; it stays null until assigned through SupportedIEDDescriptionFiles.
        /// </summary>
        private System.Collections.Hashtable _supportedIEDDescriptionFiles = null;
        private string _connpackLocation=string.Empty;
        /// <summary>
        /// The timestamp is kept as a string with no format enforced, so writers and readers must
        /// agree on its layout themselves.
        /// </summary>
        private string _iedInteractionTimestamp = string.Empty;
        private string _loginUserName = string.Empty;
        private string _loginPwd = string.Empty;

        #endregion

        #region Constructor

        public PropertyHandler()
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// ReadOnly only affects how a property grid treats the value; combined with
        /// Browsable(false) it has no visible effect, and code can still assign through the public
        /// setter.
        /// </summary>
        [ReadOnly(true)]
        [Browsable(false)]
        public string IEDFamily
        {
            get { return _iedFamily; }
            set { _iedFamily = value; }
        }

        [Browsable(false)]
        public string CPLocation
        {
            get { return _cpLocation; }
            set { _cpLocation = value; }
        }
        
        [Browsable(false)]
        public bool IsCommonRWEnabled
        {
            get { return _isCommonRWEnabled; }
            set { _isCommonRWEnabled = value; }
        }
        
        [Browsable(false)]
        public bool IsCancelOperation
        {
            get { return _isCancelOperation; }
            set { _isCancelOperation = value; }
        }
        
        [Browsable(false)]
        public bool DisplayInfoAvailable
        {
            get { return _displayInfoAvailable; }
            set { _displayInfoAvailable = value; }
        }

        /// <summary>
        /// The string arguments are resource keys, not text: the nested localized attributes turn
        /// them into the caption and help text when each attribute instance is constructed.
        /// </summary>
        [Localizable(true), LocalizedDisplayName("900787"), LocalizedDescription("900788")]
        [Browsable(true), ReadOnly(true)]
        public string TerminalVersion
        {
            get { return _terminalVersion; }
            set { _terminalVersion = value; }
        }

        [Browsable(true), ReadOnly(true), Localizable(true)]
        [LocalizedDisplayName("900759")]
        public string OrderCode
        {
            get { return _orderCode; }
            set { _orderCode = value; }
        }
        
        [Browsable(false)]
        public Dictionary<string, List<string>> FilterInfo
        {
            get { return _filterInfo; }
            set { _filterInfo = value; }
        }

        [ReadOnly(true)]
        [Browsable(false)]
        public string IEDRevision
        {
            get { return _iedRevision; }
            set { _iedRevision = value; }
        }
        
        [Browsable(false)]
        public string IEDNameForConnPack
        {
            get { return _iedNameForConnPack; }
            set { _iedNameForConnPack = value; }
        }

        [Browsable(false)]
        public Dictionary<string, List<string>> FilterInfoWithFlagNames
        {
            get { return _filterInfoWithFlagName; }
            set { _filterInfoWithFlagName = value; }
        }

        [Browsable(false)]
        public int NoOfSettingGroup
        {
            get { return _noOfSettingGroup; }
            set { _noOfSettingGroup = value; }
        }

        /// <summary>
        /// This value is stored independently of the thread culture; the localized attributes read
        /// CurrentUICulture directly and ignore it.
        /// </summary>
        [Browsable(false)]
        public string CurrentCultureName
        {
            get { return _cultureName; }
            set { _cultureName = value; }
        }

        [Browsable(false)]
        public bool ConfigurationFinished
        {
            // The property is backed by the field spelled _configuarionFinished, so search for
            // both names when tracing where the flag changes.
            get {return _configuarionFinished;}
            set {_configuarionFinished = value;}
        }
        
        [Browsable(false)]
        public string TemplateIdentifier
        {
            get { return _templateIdentifier;}
            set { _templateIdentifier = value;}
        }

        [Localizable(true), ReadOnly(true), Browsable(true)]
        [LocalizedDisplayName("900762")]
        public string Family
        {
            get { return _family; }
            set { _family = value; }
        }

        /// <summary>
        /// No Browsable attribute is given, so the default of browsable applies and the grid lists
        /// this read-only value alongside Family; ProductType, IEDSerialNumber and
        /// IEDFirmwareVersion behave the same way.
        /// </summary>
        [Localizable(true), ReadOnly(true)]
        [LocalizedDisplayName("900763")]
        public string IEDSeries
        {
            get { return _series; }
            set { _series = value; }
        }

        [Localizable(true), ReadOnly(true)]
        [LocalizedDisplayName("900764")]
        public string ProductType
        {
            get { return _productType; }
            set { _productType = value; }
        }

        [Browsable(false)]
        public System.Collections.Hashtable SupportedIEDDescriptionFiles
        {
            get { return _supportedIEDDescriptionFiles; }
            set { _supportedIEDDescriptionFiles = value; }
        }

        [Browsable(false)]
        public string ConnPackLocation
        {
            get { return _connpackLocation; }
            set { _connpackLocation = value; }
        }
        
        [Browsable(false)]
        public string IEDInteractionTimeStamp
        {
            get { return _iedInteractionTimestamp; }
            set { _iedInteractionTimestamp = value; }
        }

        [Browsable(false)]
        public string LoginUserName
        {
            get { return _loginUserName; }
            set { _loginUserName = value; }
        }

        /// <summary>
        /// The value is stored and returned as a plain string with no transformation;
        /// Browsable(false) only keeps it out of the property grid.
        /// </summary>
        [Browsable(false)]
        public string LoginPwd
        {
            get { return _loginPwd; }
            set { _loginPwd = value; }
        }

        
        [ReadOnly(true), Localizable(true)]
        [LocalizedDisplayName("900962"), LocalizedDescription("901092")]
        public string IEDSerialNumber
        {
            get { return _iedSerialNumber; }
            set { _iedSerialNumber = value; }
        }

        [ReadOnly(true), Localizable(true)]
        [LocalizedDisplayName("901018"), LocalizedDescription("901093")]
        public string IEDFirmwareVersion
        {
            get { return _iedFirmwareVersion; }
            set { _iedFirmwareVersion= value; }
        }
        
        #endregion
        
        #region Nested Types

        /// <summary>
        /// With AllowMultiple false, a property carries at most one localized caption; with
        /// Inherited false, an overriding property in a derived class does not pick the caption up
        /// from the base property.
        /// </summary>
        [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = false)]
        public class LocalizedDisplayNameAttribute : DisplayNameAttribute
        {
            /// <summary>
            /// Constructor that uses <paramref name="resourceStringName"/> to lookup the 
            /// display name in the associated resource file.
            /// </summary>
            /// <param name="resourceStringName">The name used to look up in the associated resource file.</param>
            public LocalizedDisplayNameAttribute(string resourceStringName) : base(GetResourceStringValue(resourceStringName))
            {
            }

            /// <summary>
            /// Creates a fresh NativeLangSupport on every call and reads the thread's
            /// CurrentUICulture at that moment, so the caption is fixed in the language active when
            /// this attribute instance was built. Changing the culture later does not alter an
            /// existing instance. Whatever GetMessages returns is passed unchanged to the
            /// DisplayNameAttribute base.
            /// </summary>
            private static string GetResourceStringValue(string resourceStringName)
            {
                CommonResources.NativeLangSupport m_LangSupport = new CommonResources.NativeLangSupport();
                return m_LangSupport.GetMessages(resourceStringName, System.Threading.Thread.CurrentThread.CurrentUICulture.Name);
            }
        }

        [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = false)]
        public class LocalizedDescriptionAttribute : DescriptionAttribute
        {
            /// <summary>
            /// Constructor that uses <paramref name="resourceStringName"/> to lookup the 
            /// description in the associated resource file.
            /// </summary>
            /// <param name="resourceStringName">The name used to look up in the associated resource file.</param>
            public LocalizedDescriptionAttribute(string resourceStringName)
                : base(GetResourceStringValue(resourceStringName))
            {
            }

            /// <summary>
            /// Repeats the display-name lookup in this class's own private helper, so any change to
            /// how keys are resolved must be made in both nested attributes to keep captions and
            /// descriptions consistent.
            /// </summary>
            private static string GetResourceStringValue(string resourceStringName)
            {
                CommonResources.NativeLangSupport m_LangSupport = new CommonResources.NativeLangSupport();
                return m_LangSupport.GetMessages(resourceStringName, System.Threading.Thread.CurrentThread.CurrentUICulture.Name);
            }
        }

        #endregion
   }
}
