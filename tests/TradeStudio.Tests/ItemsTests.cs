/*
 * Tests the watch-list and Today controls and the shared commodity manager against quotes read
 * from CSV files in a private cache folder. WriteQuotes registers a YahooDataManager that reads
 * from that folder and writes a two-day file per ticker; the last close in that file is what the
 * watch list shows. The controls sit on a shown form so their handles exist, and the inner
 * ListView is reached by its name. The collection attribute keeps these tests from running
 * alongside any other class in the CommodityManager collection, since they all use the manager's
 * static state.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using ObleTia.Charts.Finance.DataProvider;
using ObleTia.TradeStudio.Items;
using Xunit;

namespace TradeStudio.Tests
{
	[Collection("CommodityManager")]
	public class ItemsTests
	{
		static string cache = Path.Combine(Path.GetTempPath(), "ItemsTests" + Guid.NewGuid().ToString("N"));

		static void WriteQuotes(string code, double lastClose)
		{
			Directory.CreateDirectory(cache);
			((YahooDataManager)CommodityManager.AddDataManager(new YahooDataManager())).CacheRoot = cache;
			// The close is written with the invariant culture, so the CSV keeps a decimal point in
			// any locale.
			File.WriteAllText(Path.Combine(cache, code + ".csv"), "Date,Open,High,Low,Close,Volume\n2024-01-02,9,11,8,10,1000\n2024-01-03,10,13,9," + lastClose.ToString(System.Globalization.CultureInfo.InvariantCulture) + ",1200\n");
		}

		static ListView List(StockWatchControl sw)
		{
			// Passing true searches nested controls as well.
			return (ListView)sw.Controls.Find("listView", true)[0];
		}

		[Fact]
		public void StockWatchListsKnownTickersAndRaisesTickerClicked()
		{
			WriteQuotes("AAA", 12.5);
			using (Form form = new Form())
			{
				StockWatchControl sw = new StockWatchControl();
				form.Controls.Add(sw);
				form.Show();
				sw.Codes = new string[] { "AAA", "NOPE" };
				ListView list = List(sw);
				// NOPE has no file, so only AAA gets a row, yet Codes still returns both tickers.
				Assert.Single(list.Items);
				Assert.Equal("AAA", list.Items[0].Text);
				Assert.Equal(12.5.ToString("F2"), list.Items[0].SubItems[1].Text);
				Assert.Equal(new string[] { "AAA", "NOPE" }, sw.Codes);
				string clicked = null;
				sw.TickerClicked += delegate(object s, TickerClickedEventArgs e) { clicked = e.Code; };
				list.Items[0].Selected = true;
				// OnClick is protected, so reflection raises the list's click with the item
				// already selected, as a user click would.
				typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(list, new object[] { EventArgs.Empty });
				Assert.Equal("AAA", clicked);
			}
		}

		[Fact]
		public void TodayControlCollapsesToItsCaptionAndRestoresItsHeight()
		{
			using (TodayControl today = new TodayControl())
			{
				today.Height = 300;
				today.minimized = true;
				// While minimized, the height stays at the 24-pixel caption even when set to 200.
				// Restoring brings back 300, the height from before minimizing, not the 200 set in
				// between.
				Assert.Equal(24, today.Height);
				today.Height = 200;
				Assert.Equal(24, today.Height);
				today.minimized = false;
				Assert.Equal(300, today.Height);
			}
		}

		// The only test that waits for the manager's timer (Normal: every 5 s).
		[Fact]
		public void WatchersShareOneFetchRemovingTheFetchedOneHandsOverAndTheWatchFollows()
		{
			WriteQuotes("BBB", 10);
			Assert.Null(CommodityManager.GetCommodity("NOPE", false, CommodityRefreshRate.Normal));
			Commodity a = CommodityManager.GetCommodity("BBB", false, CommodityRefreshRate.Normal);
			Commodity b = CommodityManager.GetCommodity("BBB", false, CommodityRefreshRate.Normal);
			CommodityManager.RemoveCommodity(a);
			Commodity c = CommodityManager.GetCommodity("BBB", false, CommodityRefreshRate.Normal);
			// After a is removed, c must get the fetch that b still holds. The handler on c checks
			// that its data is b's very provider, and the counter on a checks that the removed
			// commodity gets no data at all.
			int removedChanged = 0;
			bool shared = false;
			a.DataChanged += delegate { removedChanged++; };
			c.DataChanged += delegate(object s, CommodityEventArgs e) { shared = ReferenceEquals(e.DataProvider, b.LastDataProvider); };
			using (Form form = new Form())
			{
				StockWatchControl sw = new StockWatchControl();
				form.Controls.Add(sw);
				sw.Codes = new string[] { "BBB" };
				form.Show();
				// Without an intraday data manager the commodity cannot be made; the ticks go on.
				Assert.Throws<NullReferenceException>(() => CommodityManager.GetCommodity("BBB", true, CommodityRefreshRate.Normal));
				WriteQuotes("BBB", 20);
				Stopwatch watch = Stopwatch.StartNew();
				// Polls for up to 7 s, past one 5 s tick, pumping messages so the control can
				// redraw with the rewritten close of 20.
				while (List(sw).Items[0].SubItems[1].Text != 20.0.ToString("F2") && watch.ElapsedMilliseconds < 7000)
				{
					Application.DoEvents();
					Thread.Sleep(20);
				}
				Assert.Equal(20.0.ToString("F2"), List(sw).Items[0].SubItems[1].Text);
			}
			// Removing both leaves the manager with no BBB watcher for later tests.
			CommodityManager.RemoveCommodity(b);
			CommodityManager.RemoveCommodity(c);
			Assert.True(shared);
			Assert.Equal(0, removedChanged);
		}
	}
}
