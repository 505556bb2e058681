// Stand-in for the TradeStudio server's web-service proxy (the server cannot be had here).
// It runs in this process: signs users in by name, keeps each user's portfolio in memory and
// runs the Begin/End calls on a worker thread. It sends no mail.
namespace ObleTia.TradeStudio.Base.TradeStudioWebService
{
	using System;
	using System.Collections;
	using System.Data;
	using System.Net;
	using System.Security.Cryptography;
	using System.Text;
	using System.Threading;

	public class TradeStudioService
	{
		private static Hashtable loginGUIDs = Hashtable.Synchronized(new Hashtable());
		private static Hashtable portfolios = Hashtable.Synchronized(new Hashtable());
		private CookieContainer cookieContainer;
		private Guid usrGUID = Guid.Empty;

		/// <summary>
		/// The container is only stored, because no request is sent, so its cookies are never sent
		/// or filled; a generated SOAP proxy sends and stores cookies on each call.
		/// </summary>
		public CookieContainer CookieContainer
		{
			get { return cookieContainer; }
			set { cookieContainer = value; }
		}

		#region Sign-in
		/// <summary>
		/// The password is ignored: the user's id is the MD5 hash of the lower-cased name, so the
		/// same name always gives the same id, whatever password is given.
		/// </summary>
		private Guid Login(string usrLoginName, string usrPassword)
		{
			if (usrLoginName == null || usrLoginName == "")
				return usrGUID = Guid.Empty;
			usrGUID = new Guid(MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(usrLoginName.ToLower())));
			loginGUIDs[usrLoginName.ToLower()] = usrGUID;
			return usrGUID;
		}

		public IAsyncResult BeginLogin(string usrLoginName, string usrPassword, AsyncCallback callback, object asyncState)
		{
			return AsyncCall.Start(delegate { return Login(usrLoginName, usrPassword); }, callback, asyncState);
		}

		public IAsyncResult BeginLoginViaGuid(Guid usrGuid, AsyncCallback callback, object asyncState)
		{
			return AsyncCall.Start(delegate { return usrGUID = usrGuid; }, callback, asyncState);
		}

		public Guid EndLogin(IAsyncResult ar)
		{
			return (Guid)AsyncCall.End(ar);
		}

		public bool RestoreLoginInfo(string email, string login)
		{
			return email != null && email != "" && login != null && loginGUIDs.ContainsKey(login.ToLower());
		}
		#endregion

		#region Portfolio
		private DataTable Portfolio()
		{
			lock (portfolios)
			{
				DataTable table = (DataTable)portfolios[usrGUID];
				if (table == null)
				{
					table = new DataTable("tblPortfolio");
					table.Columns.Add("porGUID", typeof(Guid));
					table.Columns.Add("porTicker", typeof(string));
					table.Columns.Add("porShares", typeof(int));
					table.Columns.Add("porPrice", typeof(double));
					table.PrimaryKey = new DataColumn[] { table.Columns["porGUID"] };
					portfolios[usrGUID] = table;
				}
				return table;
			}
		}

		public IAsyncResult BeginGetPortfolioForUser(AsyncCallback callback, object asyncState)
		{
			return AsyncCall.Start(delegate
			{
				DataTable table = Portfolio();
				DataSet ds = new DataSet();
				lock (table)
					ds.Tables.Add(table.Copy());
				return ds;
			}, callback, asyncState);
		}

		public DataSet EndGetPortfolioForUser(IAsyncResult ar)
		{
			return (DataSet)AsyncCall.End(ar);
		}

		public void UpdatePortfolioForUser(DataSet modified, DataSet added, DataSet deleted)
		{
			DataTable table = Portfolio();
			lock (table)
			{
				foreach (DataSet ds in new DataSet[] { modified, added })
					if (ds != null)
						foreach (DataRow row in ds.Tables["tblPortfolio"].Rows)
							table.LoadDataRow(row.ItemArray, true);
				if (deleted != null)
					foreach (DataRow row in deleted.Tables["tblPortfolio"].Rows)
					{
						DataRow found = table.Rows.Find(row["porGUID", DataRowVersion.Original]);
						if (found != null)
							table.Rows.Remove(found);
					}
			}
		}
		#endregion

		/// <summary>
		/// A call run on a worker thread; the callback gets it as its IAsyncResult.
		/// </summary>
		private class AsyncCall : IAsyncResult
		{
			private object asyncState;
			private object result;
			private ManualResetEvent done = new ManualResetEvent(false);

			public static IAsyncResult Start(Func<object> call, AsyncCallback callback, object asyncState)
			{
				AsyncCall ar = new AsyncCall();
				ar.asyncState = asyncState;
				ThreadPool.QueueUserWorkItem(delegate
				{
					ar.result = call();
					ar.done.Set();
					if (callback != null)
						callback(ar);
				});
				return ar;
			}

			public static object End(IAsyncResult ar)
			{
				AsyncCall call = (AsyncCall)ar;
				call.done.WaitOne();
				return call.result;
			}

			public object AsyncState { get { return asyncState; } }
			public WaitHandle AsyncWaitHandle { get { return done; } }
			public bool CompletedSynchronously { get { return false; } }
			public bool IsCompleted { get { return done.WaitOne(0); } }
		}
	}
}
