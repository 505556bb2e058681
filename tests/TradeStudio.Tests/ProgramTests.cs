/*
 * Drives the program's forms and state classes directly: chart documents, their saved state, the
 * saved application state, the diary, the portfolio and the Today panel. Each test makes a fresh
 * temp folder current, with 60 days of TST quotes under Cache. Private fields and handlers are
 * reached through the Private and Call reflection helpers. The current folder belongs to the whole
 * process, and the assembly attribute below turns off parallel runs for every test class. NewDoc
 * gives a document its dataset before Show and its state after it.
 */
using System;
using System.Collections;
using System.Data;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using ObleTia.Charts.Finance;
using ObleTia.Charts.Finance.DataProvider;
using ObleTia.Charts.Finance.Win;
using ObleTia.TradeStudio;
using ObleTia.TradeStudio.Base;
using ObleTia.TradeStudio.Items;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TradeStudio.Tests
{
	/// <summary>
	/// The program's documents, built directly as the program joins them (never TradeStudio
	/// itself, which stays behind the licence check). Quotes are read from Cache under the
	/// current folder, as the program does.
	/// </summary>
	[Collection("Service")]
	public class ProgramTests
	{
		/// <summary>
		/// xUnit builds a new instance for each test, so each test gets its own folder. Closes
		/// cycle through 10 + i % 7, that is 10 to 16, with open 10 and volume 1000 on every row.
		/// </summary>
		public ProgramTests()
		{
			string dir = Path.Combine(Path.GetTempPath(), "ProgramTests" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(Path.Combine(dir, "Cache"));
			using (StreamWriter w = new StreamWriter(Path.Combine(dir, "Cache", "TST.csv")))
			{
				w.WriteLine("Date,Open,High,Low,Close,Volume");
				for (int i = 0; i < 60; i++)
					w.WriteLine("{0:yyyy-MM-dd},10,12,9,{1},1000", new DateTime(2024, 1, 1).AddDays(i), 10 + i % 7);
			}
			Environment.CurrentDirectory = dir;
		}

		static object Private(object o, string name)
		{
			// GetField returns null for a name that does not exist, so a renamed field shows up
			// here as a NullReferenceException.
			return o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
		}

		static void Call(object o, string name, params object[] args)
		{
			o.GetType().GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(o, args);
		}

		static TradeDoc NewDoc(DatasetTradeStudio ds, TradeDocState state)
		{
			TradeDoc doc = new TradeDoc();
			doc.DatasetTradeStudio = ds;
			doc.Show();
			doc.DocState = state;
			return doc;
		}

		[Fact]
		public void ChartDocumentShowsATickerFromQuotes()
		{
			DatasetTradeStudio ds = new DatasetTradeStudio();
			TradeDoc doc = NewDoc(ds, new TradeDocState());
			// The CSV has 60 rows, so the chart gets 60 bars. The ticker also goes into the title,
			// the document state and the first ticker-history row.
			doc.DrawChart("TST");
			Assert.Equal("TST", doc.Text);
			Assert.Equal("TST", doc.DocState.Ticker);
			Assert.Equal("TST", ds.tblTickerHistory.Rows[0]["tihTicker"]);
			Assert.Equal(60, ((ChartWinControl)Private(doc, "ChartControl")).Chart.DataProvider.Count);
			doc.Close();
			// PluginManager's private static event field is read to check that closing the
			// document took its handler off. With no handlers at all the field is null, which the
			// test treats as an empty list.
			Delegate pluginChanged = (Delegate)typeof(PluginManager).GetField("OnPluginChanged", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
			Assert.DoesNotContain(doc, pluginChanged == null ? new object[0] : Array.ConvertAll(pluginChanged.GetInvocationList(), d => d.Target));
		}

		[Fact]
		public void DocStateWithDataCycleAndIndicatorAreaComesBackOntoANewChart()
		{
			TradeDocState state = new TradeDocState();
			state.Ticker = "TST";
			state.Datacycle = "Week";
			TradeDoc doc = NewDoc(new DatasetTradeStudio(), state);
			ChartWinControl chart = (ChartWinControl)Private(doc, "ChartControl");
			FormulaArea area = new FormulaArea(chart.Chart);
			area.HeightPercent = 0.3;
			area.AddFormula(FormulaBase.GetFormulaByName("RSI(9)"));
			chart.Chart.Areas.Add(area);
			// StartBar, the new area's height share and RSI's parameter must all survive
			// SerializeDocState and DeserializeDocState. The area sits at index 1, after the
			// chart's main area.
			chart.StartBar = 40000;
			string saved = TradeDocState.SerializeDocState(doc.DocState);
			doc.Close();

			TradeDoc back = NewDoc(new DatasetTradeStudio(), TradeDocState.DeserializeDocState(saved));
			chart = (ChartWinControl)Private(back, "ChartControl");
			Assert.Equal("TST", back.Text);
			Assert.Equal("Week", chart.CurrentDataCycle);
			// The 60 days grouped by week give 9 bars here: 8 full weeks and 4 days more.
			Assert.Equal(9, chart.Chart.DataProvider.Count);
			Assert.Equal(40000, chart.StartBar);
			Assert.Equal(2, chart.AreaCount);
			Assert.Equal(0.3, chart.Chart.Areas[1].HeightPercent);
			Assert.Equal("(9)", ((FormulaBase)chart.Chart.Areas[1].Formulas[0]).GetParamString());
			back.Close();

			TradeDocState named = new TradeDocState();
			// A non-ASCII ticker checks that the serialized text keeps its characters.
			named.Ticker = "Nestlé";
			Assert.Equal("Nestlé", TradeDocState.DeserializeDocState(TradeDocState.SerializeDocState(named)).Ticker);
		}

		[Fact]
		public void AppStateSurvivesStateFileWithTypedRows()
		{
			AppState state = new AppState();
			Guid dia = Guid.NewGuid();
			state.datasetTradeStudio.tblDiary.Rows.Add(dia, DateTime.Now, "Earnings", "Note");
			// The attachment row carries the diary row's GUID, so after the round trip the
			// relation tblDiarytblAttachments must still link the two rows.
			state.datasetTradeStudio.tblAttachments.Rows.Add(Guid.NewGuid(), dia, "TST");
			TradeDocState doc = new TradeDocState();
			doc.Ticker = "TST";
			state.DocStates.Add(doc);
			state.TodayState.Codes = new string[] { "TST" };
			string file = Path.GetTempFileName();
			AppState.SerializeState(state, file);
			AppState back = AppState.DeserializeState(file);
			File.Delete(file);

			DatasetTradeStudio.tblDiaryRow row = (DatasetTradeStudio.tblDiaryRow)back.datasetTradeStudio.tblDiary.Rows[0];
			Assert.Equal("Earnings", row.diaSubject);
			Assert.Single(row.GetChildRows("tblDiarytblAttachments"));
			Assert.Equal("TST", ((TradeDocState)back.DocStates[0]).Ticker);
			Assert.Equal(new string[] { "TST" }, back.TodayState.Codes);
		}

		[Fact]
		public void DiaryNoteWithAChartAttachedOpensItAgain()
		{
			DatasetTradeStudio ds = new DatasetTradeStudio();
			TradeDocState state = new TradeDocState();
			state.Ticker = "TST";
			TradeDoc doc = NewDoc(ds, state);
			Diary diary = new Diary();
			diary.DatasetTradeStudio = ds;
			// The list also holds the diary itself, but only the chart document is chosen as the
			// attachment.
			diary.OpenDocuments = new ArrayList(new Form[] { diary, doc });
			// A note dated a year back is added straight to the dataset. The grid below still
			// holds only one row, so that older note is not listed.
			ds.tblDiary.Rows.Add(Guid.NewGuid(), DateTime.Now.AddYears(-1), "Last year", "Note");
			((TextBox)Private(diary, "textSubject")).Text = "Breakout";
			((ComboBox)Private(diary, "comboAttach")).SelectedItem = doc;
			Call(diary, "buttonAdd_Click", null, EventArgs.Empty);

			DataGridView grid = (DataGridView)Private(diary, "gridNotes");
			Assert.Equal(1, grid.Rows.Count);
			Assert.Equal("Breakout", grid.Rows[0].Cells[1].Value);
			// The third cell reads "1" for the one attached document, and clicking it raises
			// AttachClicked with that document's state.
			Assert.Equal("1", grid.Rows[0].Cells[2].Value);
			TradeDocState opened = null;
			diary.AttachClicked += delegate(object s, AttachClickedEventArgs e) { opened = e.State; };
			Call(diary, "gridNotes_CellClick", null, new DataGridViewCellEventArgs(2, 0));
			Assert.Equal("TST", opened.Ticker);
			doc.Close();
		}

		[Fact]
		public void PortfolioSavesEditsAndShowsTheServersRows()
		{
			Service service = new Service();
			DatasetTradeStudio ds = new DatasetTradeStudio();
			Portfolio portfolio = new Portfolio();
			portfolio.DatasetTradeStudio = ds;
			portfolio.Show();
			Guid id = Guid.NewGuid();
			ds.tblPortfolio.Rows.Add(id, "TST", 5, 10.5);
			Call(portfolio, "buttonSave_Click", null, EventArgs.Empty);
			// After the save, the dataset holds no pending changes.
			Assert.False(ds.HasChanges());

			DatasetTradeStudio fresh = new DatasetTradeStudio();
			Portfolio shown = new Portfolio();
			shown.DatasetTradeStudio = fresh;
			shown.Show();
			ManualResetEvent merged = new ManualResetEvent(false);
			// The handler merges the fetched rows into the second dataset, rebinds that form and
			// wakes the test thread.
			EventHandler handler = delegate(object s, EventArgs e)
			{
				fresh.Merge(((PortfolioArgs)e).Dataset);
				shown.RebindControls();
				merged.Set();
			};
			service.PortfolioEvent += handler;
			service.GetPortfolioForUser();
			Assert.True(merged.WaitOne(5000), "no portfolio");
			service.PortfolioEvent -= handler;
			// DoEvents lets the form handle pending messages before the grid is read.
			Application.DoEvents();
			Assert.Equal("TST", fresh.tblPortfolio.Rows.Find(id)["porTicker"]);
			DataGridView grid = (DataGridView)Private(shown, "gridPortfolio");
			// The grid row is looked up at the index of the matching row within the table.
			Assert.Equal("TST", grid.Rows[fresh.tblPortfolio.Rows.IndexOf(fresh.tblPortfolio.Rows.Find(id))].Cells["porTicker"].Value);
			portfolio.Close();
			shown.Close();
		}

		[Fact]
		public void TodayStateGoesThroughTheStockWatch()
		{
			// Registers a quotes manager so the watch list inside Today can look the codes up.
			// NONE has no file, yet both codes come back from TodayState, as does Minimized.
			CommodityManager.AddDataManager(new YahooDataManager());
			Today today = new Today();
			TodayState state = new TodayState();
			state.Codes = new string[] { "TST", "NONE" };
			state.Minimized = true;
			today.TodayState = state;
			Assert.Equal(state.Codes, today.TodayState.Codes);
			Assert.True(today.TodayState.Minimized);
			today.Dispose();
		}
	}
}
