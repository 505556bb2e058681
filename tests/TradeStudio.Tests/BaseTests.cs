/*
 * Checks the Service wrapper against the in-process service: sign-in by name, by GUID and with an
 * empty name, then one portfolio row that is added, changed and deleted. Every step goes through
 * Await, which hooks a handler on the event, makes the call, waits up to five seconds and unhooks
 * the handler, so each step sees only the event raised by its own call.
 */
using System;
using System.Data;
using System.Threading;
using ObleTia.TradeStudio.Base;
using Xunit;

namespace TradeStudio.Tests
{
	[Collection("Service")]
	public class BaseTests
	{
		/// <summary>
		/// T must be the args type the event really carries, or the handler's cast throws. The
		/// unhook runs in finally, so a handler from a timed-out step cannot fire into a later one.
		/// </summary>
		internal static T Await<T>(Action<EventHandler> subscribe, Action<EventHandler> unsubscribe, Action call) where T : EventArgs
		{
			T got = null;
			ManualResetEvent done = new ManualResetEvent(false);
			EventHandler handler = delegate(object s, EventArgs e) { got = (T)e; done.Set(); };
			subscribe(handler);
			try
			{
				call();
				Assert.True(done.WaitOne(5000), "no event");
			}
			finally { unsubscribe(handler); }
			return got;
		}

		[Fact]
		public void LoginByNameAndByGuidRaiseLoginEventWithTheUsersGuid()
		{
			Service service = new Service();
			Guid first = Await<LoginArgs>(h => service.LoginEvent += h, h => service.LoginEvent -= h, () => service.LoginTradeStudio("alice", "pw")).UsrGUID;
			Assert.NotEqual(Guid.Empty, first);
			// The service hashes the lower-cased name and ignores the password, so "Alice" with
			// another password maps to the same GUID.
			Assert.Equal(first, Await<LoginArgs>(h => service.LoginEvent += h, h => service.LoginEvent -= h, () => service.LoginTradeStudio("Alice", "other")).UsrGUID);
			Assert.Equal(first, Await<LoginArgs>(h => service.LoginEvent += h, h => service.LoginEvent -= h, () => service.LoginTradeStudio(first)).UsrGUID);
			Assert.Equal(Guid.Empty, Await<LoginArgs>(h => service.LoginEvent += h, h => service.LoginEvent -= h, () => service.LoginTradeStudio("", "")).UsrGUID);
		}

		[Fact]
		public void PortfolioChangesComeBackFromTheServer()
		{
			Service service = new Service();
			Await<LoginArgs>(h => service.LoginEvent += h, h => service.LoginEvent -= h, () => service.LoginTradeStudio("bob", "pw"));
			Func<DataTable> fetch = () => Await<PortfolioArgs>(h => service.PortfolioEvent += h, h => service.PortfolioEvent -= h, service.GetPortfolioForUser).Dataset.Tables["tblPortfolio"];
			DatasetTradeStudio ds = new DatasetTradeStudio();
			Guid id = Guid.NewGuid();
			ds.tblPortfolio.Rows.Add(id, "MSFT", 10, 25.5);
			service.UpdatePortfolio(ds);
			// AcceptChanges after each upload leaves the row Unchanged, so the next edit marks it
			// Modified instead of leaving it Added.
			ds.AcceptChanges();
			Assert.Equal("MSFT", fetch().Rows.Find(id)["porTicker"]);

			ds.tblPortfolio.Rows.Find(id)["porShares"] = 20;
			service.UpdatePortfolio(ds);
			ds.AcceptChanges();
			DataTable table = fetch();
			Assert.Equal(1, table.Rows.Count);
			Assert.Equal(20, table.Rows.Find(id)["porShares"]);

			// A deleted row has no current values, which is why the service finds it by the
			// Original version of porGUID.
			ds.tblPortfolio.Rows.Find(id).Delete();
			service.UpdatePortfolio(ds);
			Assert.Equal(0, fetch().Rows.Count);
		}
	}
}
