/*
 * Exposes localized message strings from the embedded resource set named after this class. Each
 * string property looks up its own key through one lazily created ResourceManager and passes the
 * shared culture. When that culture is null, the lookup falls back to the thread's current UI
 * culture. Both fields are static, so setting Culture affects every later lookup in the program.
 */
namespace ObleTia.TradeStudio.Tools
{
    using System.Resources;

    public class Messages
    {
        /// <summary>
        /// Created on the first read of ResourceManager and reused afterwards.
        /// </summary>
        private static ResourceManager _resMgr;
        private static System.Globalization.CultureInfo _resCulture = null;

        /// <summary>
        /// The internal constructor stops code outside this assembly from creating instances, and
        /// every other member is static.
        /// </summary>
        internal Messages() {}

        ///<summary>
        ///Get resource manager.
        ///</summary>
        public static ResourceManager ResourceManager 
        {
            get 
            {
                if (_resMgr == null) 
                {
                    // The base name must match the embedded resources in this assembly, or
                    // GetString throws MissingManifestResourceException.
                    _resMgr = new ResourceManager("ObleTia.TradeStudio.Tools.Messages", typeof(Messages).Assembly);
                }
                return _resMgr;
            }
        }

        ///<summary>
        ///Get and set the culture.
        ///</summary>
        public static System.Globalization.CultureInfo Culture
        {
            get 
            {
                return _resCulture;
            }
            set 
            {
                // Null is allowed and makes lookups use the current UI culture.
                _resCulture = value;
            }
        }

        /// <summary>
        /// Each property runs the lookup again on every read, so a Culture change shows on the next
        /// access. A key missing from the resources yields null rather than an exception.
        /// </summary>
        public static string LicenseInvalid         {get {return ResourceManager.GetString("LicenseInvalid"       , _resCulture);}}
		public static string CantFetchLicense       {get {return ResourceManager.GetString("CantFetchLicense"     , _resCulture);}}
		public static string NewerLicenseAviable    {get {return ResourceManager.GetString("NewerLicenseAviable"  , _resCulture);}}
		public static string NewerLicenseAviableCapition{get {return ResourceManager.GetString("NewerLicenseAviableCapition", _resCulture);}}
		public static string CantLogin              {get {return ResourceManager.GetString("CantLogin"            , _resCulture);}}
        public static string LicenseNotExist        {get {return ResourceManager.GetString("LicenseNotExist"      , _resCulture);}}
		public static string AlreadyExist           {get {return ResourceManager.GetString("AlreadyExist"         , _resCulture);}}
		public static string VersionTooOld          {get {return ResourceManager.GetString("VersionTooOld"        , _resCulture);}}
		public static string MustUpdate             {get {return ResourceManager.GetString("MustUpdate"           , _resCulture);}}
		public static string MustUpdateCapition     {get {return ResourceManager.GetString("MustUpdateCapition"   , _resCulture);}}
		public static string NewVersionAviable      {get {return ResourceManager.GetString("NewVersionAviable"	  , _resCulture);}}
		public static string NewVersionAviableCapition{get {return ResourceManager.GetString("NewVersionAviableCapition", _resCulture);}}
		public static string EmailExist             {get {return ResourceManager.GetString("EmailExist"           , _resCulture);}}
		public static string LoginExist             {get {return ResourceManager.GetString("LoginExist"           , _resCulture);}}
		public static string ServerError            {get {return ResourceManager.GetString("ServerError"          , _resCulture);}}
        public static string CantRestore            {get {return ResourceManager.GetString("CantRestore"          , _resCulture);}}
    }
}
