namespace ObleTia.TradeStudio.Base.LicenseWebService {
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public enum GetLicenseResult {
        
        /// <remarks/>
        Success,
        
        /// <remarks/>
        LicenseNotExist,
        
        /// <remarks/>
        Error,
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public enum RegisterUserResult {
        
        /// <remarks/>
        Success,
        
        /// <remarks/>
        LoginExist,
        
        /// <remarks/>
        EmailExist,
        
        /// <remarks/>
        Error,
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public enum LoginResult {
        
        /// <remarks/>
        Success,
        
        /// <remarks/>
        Error,
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public enum GetTrialLicenseResult {
        
        /// <remarks/>
        Success,
        
        /// <remarks/>
        AlreadyExist,
        
        /// <remarks/>
        Error,
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public enum ConfirmRegisterUserResult {
        
        /// <remarks/>
        Success,
        
        /// <remarks/>
        Error,
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public class VersionInfo {
        
        /// <remarks/>
        public string CurrentVersion;
        
        /// <remarks/>
        public string MinimalVersion;
    }
}
