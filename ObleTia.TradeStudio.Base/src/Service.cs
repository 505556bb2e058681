/*
 * Wraps two shared web service proxies: one for license and account calls, one for trade studio
 * calls. Both are static, so every Service instance uses the same proxies and the same cookie
 * containers. License and account calls are synchronous and return the proxy's result directly.
 * Trade studio login and portfolio fetch are asynchronous; their callbacks raise LoginEvent or
 * PortfolioEvent, carrying the result in LoginArgs or PortfolioArgs.
 */
namespace ObleTia.TradeStudio.Base
{
	using System;
	using System.Data;
	using System.Runtime.CompilerServices;

	using ObleTia.TradeStudio.Base.LicenseWebService;
	using ObleTia.TradeStudio.Base.TradeStudioWebService;

	public class Service
	{
		private static TradeStudioService _tradeStudioService = new TradeStudioService();
		private static LicenseService _licenseSevice = new LicenseService();

		/// <summary>
		/// Gives each proxy a cookie container once, before any instance is used. Cookies from one
		/// response are then sent on later calls through the same proxy; without a container the
		/// proxy keeps no cookies.
		/// </summary>
		static Service()
		{
			_licenseSevice.CookieContainer=new System.Net.CookieContainer();
			_tradeStudioService.CookieContainer=new System.Net.CookieContainer();
		}

		//Проверка лицензии
		public GetLicenseResult GetLicense(Guid typeGUID,string clientPublicKey,out byte[] licenseFile)
		{
			return _licenseSevice.GetLicense(typeGUID,clientPublicKey,out licenseFile);
		}


		//Проверка лицензии
		public bool GetSecureServerTime(string clientPublicKey,out byte[] time,out byte[] timeSig)
		{			
			return _licenseSevice.GetSecureServerTime(clientPublicKey,out time,out timeSig);
		}

		//Проверка лицензии
		public bool MarkTimestamp(Guid licGUID)
		{			
			return _licenseSevice.MarkTimestamp(licGUID);
		}

		public RegisterUserResult RegisterUser(string usrFirstName,string usrLastName,string usrFullName,string usrEmail,string usrLoginName,string usrPassword,string usrAddress1,string usrAddress2,string usrCity, string usrState,bool usrOptSiteNews,Guid cntGUID, Guid usrGUID)
		{			
			return _licenseSevice.RegisterUser(usrFirstName,usrLastName,usrFullName,usrEmail,usrLoginName,usrPassword,usrAddress1,usrAddress2,usrCity,usrState,usrOptSiteNews,cntGUID,usrGUID);
		}

		public DataSet GetCountryList()
		{
			return _licenseSevice.GetCountryList();
		}

		public LoginResult Login(string usrLoginName, string usrPassword)
		{
			return _licenseSevice.Login(usrLoginName,usrPassword);
		}

		public Guid GetUsrGUID()
		{
			return _licenseSevice.GetUserGUID();
		}

		public GetTrialLicenseResult GetTrialLicense(Guid appGUID)
		{
			return _licenseSevice.GetTrialLicense(appGUID);
		}

		public VersionInfo GetCurrentVersionInfo(Guid appGUID)
		{
			return _licenseSevice.GetCurrentVersionInfo(appGUID);
		}

		public void LoginTradeStudio(string usrLoginName, string usrPassword)
		{
			AsyncCallback ac=new AsyncCallback(LoginCallback);
			// Passes the proxy as the async state so the callback can finish the call on it. This
			// method returns at once, and the user GUID arrives later through LoginEvent on
			// whichever thread runs the callback.
			_tradeStudioService.BeginLogin(usrLoginName, usrPassword, ac, _tradeStudioService);			
		}

		private void LoginCallback(IAsyncResult ar)
		{
			TradeStudioService service=(TradeStudioService)ar.AsyncState;
			Guid usrGUID = service.EndLogin(ar);
			// Copies the delegate to a local first, so a handler removed on another thread between
			// the null check and the call cannot make the call hit null.
			EventHandler handler = _loginEvent;
			if (handler != null)
				handler(this, new LoginArgs(usrGUID));
		}
        /// <summary>
        /// Backing field for LoginEvent. The add and remove accessors are synchronized on the
        /// instance, so concurrent subscribers do not overwrite each other's changes.
        /// </summary>
        private EventHandler _loginEvent;
		public event EventHandler LoginEvent
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add{_loginEvent+=value;}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove{_loginEvent-=value;}
		}

		/// <summary>
		/// Like the name-and-password overload, it returns nothing and reports the GUID through
		/// LoginEvent.
		/// </summary>
		public void LoginTradeStudio(Guid usrGuid)
		{
			AsyncCallback ac=new AsyncCallback(LoginViaGuidCallback);
			_tradeStudioService.BeginLoginViaGuid(usrGuid, ac, _tradeStudioService);			
		}

		private void LoginViaGuidCallback(IAsyncResult ar)
		{
			Guid usrGUID = _tradeStudioService.EndLogin(ar);
			EventHandler handler = _loginEvent;
			if (handler != null)
				handler(this, new LoginArgs(usrGUID));
		}

		public void GetPortfolioForUser()
		{
			AsyncCallback ac=new AsyncCallback(GetPortfolioCallback);
			// The fetched portfolio DataSet reaches subscribers only through PortfolioEvent.
			_tradeStudioService.BeginGetPortfolioForUser(ac, _tradeStudioService);

		}
		
		private void GetPortfolioCallback(IAsyncResult ar)
		{
			TradeStudioService service=(TradeStudioService)ar.AsyncState;
			DataSet ds = service.EndGetPortfolioForUser(ar);
			EventHandler handler = _portfolioEvent;
			if (handler != null)
				handler(this, new PortfolioArgs(ds));
		}
		
		private EventHandler _portfolioEvent;
		public event EventHandler PortfolioEvent
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add{_portfolioEvent+=value;}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove{_portfolioEvent-=value;}
		}

		public void UpdatePortfolio(DataSet ds)
		{
			// GetChanges returns null when no row has the given state. For example, a set whose
			// only change is one edited row sends one modified set and two nulls.
			DataSet modifiedDataset = ds.GetChanges(DataRowState.Modified);
			DataSet addDataset = ds.GetChanges(DataRowState.Added);
			DataSet deletedDataset = ds.GetChanges(DataRowState.Deleted);
			// This call is synchronous. The passed DataSet is not accepted here, so its rows keep
			// their pending states afterwards.
			_tradeStudioService.UpdatePortfolioForUser(modifiedDataset,addDataset,deletedDataset);	
		}
		
		private void UpdatePortfolioCallback(IAsyncResult ar)
		{
			TradeStudioService service=(TradeStudioService)ar.AsyncState;
			service.EndGetPortfolioForUser(ar);
		}



		//	Восстановить забытые логин и пароль
		public bool RestorePassword(string email , string login)
		{
			return _tradeStudioService.RestoreLoginInfo(email, login );			
		}
	}

	/// <summary>
	/// Hands the GUID returned by a trade studio login to LoginEvent handlers.
	/// </summary>
	public class LoginArgs:EventArgs
	{
		private Guid _usrGUID;
		public LoginArgs(Guid usrGUID)
		{
			this._usrGUID = usrGUID;
		}

		public Guid UsrGUID
		{
			get
			{
				return _usrGUID;
			}
		}
	}
	
	/// <summary>
	/// Hands the DataSet returned by the portfolio fetch to PortfolioEvent handlers.
	/// </summary>
	public class PortfolioArgs:EventArgs
	{
		private DataSet _ds;
		public PortfolioArgs(DataSet ds)
		{
			this._ds = ds;
		}

		public DataSet Dataset
		{
			get
			{
				return _ds;
			}
		}
	}
}
