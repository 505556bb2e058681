// Stand-in for the licence server's web-service proxy (the server cannot be had here).
// It always refuses: no licence, no trial, no secure time, no sign-in, no registration.
namespace ObleTia.TradeStudio.Base.LicenseWebService
{
	using System;
	using System.Data;
	using System.Net;

	public class LicenseService
	{
		private CookieContainer cookieContainer;

		public CookieContainer CookieContainer
		{
			get { return cookieContainer; }
			set { cookieContainer = value; }
		}

		public GetLicenseResult GetLicense(Guid typeGUID, string clientPublicKey, out byte[] licenseFile)
		{
			licenseFile = null;
			return GetLicenseResult.Error;
		}

		public bool GetSecureServerTime(string clientPublicKey, out byte[] time, out byte[] timeSig)
		{
			time = null;
			timeSig = null;
			return false;
		}

		public bool MarkTimestamp(Guid licGUID)
		{
			return false;
		}

		public RegisterUserResult RegisterUser(string usrFirstName, string usrLastName, string usrFullName, string usrEmail, string usrLoginName, string usrPassword, string usrAddress1, string usrAddress2, string usrCity, string usrState, bool usrOptSiteNews, Guid cntGUID, Guid usrGUID)
		{
			return RegisterUserResult.Error;
		}

		public DataSet GetCountryList()
		{
			DataSet ds = new DataSet();
			DataTable countries = ds.Tables.Add("tblCountry");
			countries.Columns.Add("cntGUID", typeof(Guid));
			countries.Columns.Add("cntName", typeof(string));
			return ds;
		}

		public LoginResult Login(string usrLoginName, string usrPassword)
		{
			return LoginResult.Error;
		}

		public Guid GetUserGUID()
		{
			return Guid.Empty;
		}

		public GetTrialLicenseResult GetTrialLicense(Guid appGUID)
		{
			return GetTrialLicenseResult.Error;
		}

		public VersionInfo GetCurrentVersionInfo(Guid appGUID)
		{
			return null;
		}
	}
}
