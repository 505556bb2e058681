/*
 * A Windows Forms child window that shows one financial chart and wires its Syncfusion menu bars
 * to printing, image export, saving and loading drawn chart objects, data-cycle switching,
 * indicator areas and view toggles. DrawChart fetches a ticker's data through YahooDataManager,
 * hands it to ChartControl, records the ticker in the TradeDocState and appends a history row to
 * the shared dataset. The TradeDocState holds the current ticker, data cycle, object manager and
 * chart control, and assigning DocState replays the saved ticker and cycle onto the window. The
 * ObjectManager exists only after the Load event, so the save, open and export paths depend on the
 * form having loaded.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace ObleTia.TradeStudio
{
	public class TradeDoc : System.Windows.Forms.Form
	{
		private ObleTia.Charts.Finance.Win.ChartWinControl ChartControl;
		private ObleTia.Charts.Finance.Objects.ObjectToolPanel ToolPanel;
		private ObleTia.Charts.Finance.Objects.ObjectManager Manager;
		private ObleTia.Charts.Finance.Win.SizeToolControl sizeToolControl;
		private System.Windows.Forms.PropertyGrid pg;
		private Syncfusion.Windows.Forms.Tools.XPMenus.ChildFrameBarManager childFrameBarManager1;
		private Syncfusion.Windows.Forms.Tools.XPMenus.Bar barChart;
		private Syncfusion.Windows.Forms.Tools.XPMenus.Bar barMenu;
		private Syncfusion.Windows.Forms.Tools.XPMenus.ParentBarItem parentBarItemFile;
		private Syncfusion.Windows.Forms.Tools.XPMenus.ParentBarItem parentBarItemChart;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem barItemAddIndicator;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem barItemRemoveIndicator;
		private Syncfusion.Windows.Forms.Tools.XPMenus.ParentBarItem parentBarItemDataCycles;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem barItemDay;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem barItemMonth;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem barItemWeek;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem barItemQuarter;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem barItemYear;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem barItemSave;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem barItemDrawOnChart;
		private Syncfusion.Windows.Forms.Tools.XPMenus.ComboBoxBarItem comboBoxBarItemTicker;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem barItemView;
		private Syncfusion.Windows.Forms.Tools.XPMenus.Bar barTicker;
		private Syncfusion.Windows.Forms.Tools.XPMenus.ParentBarItem parentBarItemView;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem barItemCrosshair;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem barItemStatistics;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem barItemPrintPreview;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem barItemPrint;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem barItemExportChart;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem barItemOpen;
		private IContainer components;

		public TradeDoc()
		{
			// Subscribing to a static event means the plugin manager holds a reference to this
			// form until Dispose removes the handler.
			ObleTia.Charts.Finance.PluginManager.OnPluginChanged +=new System.IO.FileSystemEventHandler(PluginManager_OnPluginChanged);			
			
			InitializeComponent();

			// The designer docks pg right and ToolPanel left; hiding both here makes the window
			// open with drawing tools off, matching _bDrawTools starting false.
			ChartControl.Dock = DockStyle.Fill;
			pg.Dock = DockStyle.None;
			pg.Visible = false;
			ToolPanel.Dock = DockStyle.None;
			ToolPanel.Visible = false;

			// The check marks are read back from the chart, so with the designer values Crosshair
			// starts checked and Statistics unchecked.
			barItemCrosshair.Checked = Crosshair;
			barItemStatistics.Checked = Statistics;


			ObleTia.Charts.Finance.Win.KeyMessageFilter.AddMessageFilter(ChartControl);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if(disposing)
			{
				if(components != null)
				{
					components.Dispose();
				}
				// A new delegate instance still removes the earlier subscription because delegates
				// compare equal by target and method.
				ObleTia.Charts.Finance.PluginManager.OnPluginChanged -= new System.IO.FileSystemEventHandler(PluginManager_OnPluginChanged);
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(TradeDoc));
			this.pg = new System.Windows.Forms.PropertyGrid();
			this.childFrameBarManager1 = new Syncfusion.Windows.Forms.Tools.XPMenus.ChildFrameBarManager(this.components, this);
			this.barChart = new Syncfusion.Windows.Forms.Tools.XPMenus.Bar(this.childFrameBarManager1, "ChartBarMenu");
			this.barItemDrawOnChart = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.barItemAddIndicator = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.barItemRemoveIndicator = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.barMenu = new Syncfusion.Windows.Forms.Tools.XPMenus.Bar(this.childFrameBarManager1, "Menu Bar");
			this.parentBarItemFile = new Syncfusion.Windows.Forms.Tools.XPMenus.ParentBarItem();
			this.barItemSave = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.barItemOpen = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.barItemExportChart = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.barItemPrintPreview = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.barItemPrint = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.parentBarItemChart = new Syncfusion.Windows.Forms.Tools.XPMenus.ParentBarItem();
			this.parentBarItemDataCycles = new Syncfusion.Windows.Forms.Tools.XPMenus.ParentBarItem();
			this.barItemDay = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.barItemWeek = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.barItemMonth = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.barItemQuarter = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.barItemYear = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.parentBarItemView = new Syncfusion.Windows.Forms.Tools.XPMenus.ParentBarItem();
			this.barItemCrosshair = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.barItemStatistics = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.barTicker = new Syncfusion.Windows.Forms.Tools.XPMenus.Bar(this.childFrameBarManager1, "Tickerbar");
			this.comboBoxBarItemTicker = new Syncfusion.Windows.Forms.Tools.XPMenus.ComboBoxBarItem();
			this.barItemView = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.ChartControl = new ObleTia.Charts.Finance.Win.ChartWinControl();
			this.sizeToolControl = new ObleTia.Charts.Finance.Win.SizeToolControl();
			this.ToolPanel = new ObleTia.Charts.Finance.Objects.ObjectToolPanel();
			((System.ComponentModel.ISupportInitialize)(this.childFrameBarManager1)).BeginInit();
			this.SuspendLayout();
			// 
			// pg
			// 
			this.pg.CommandsVisibleIfAvailable = true;
			this.pg.Dock = System.Windows.Forms.DockStyle.Right;
			this.pg.LargeButtons = false;
			this.pg.LineColor = System.Drawing.SystemColors.ScrollBar;
			this.pg.Location = new System.Drawing.Point(848, 0);
			this.pg.Name = "pg";
			this.pg.Size = new System.Drawing.Size(180, 638);
			this.pg.TabIndex = 3;
			this.pg.Text = "PropertyGrid";
			this.pg.ViewBackColor = System.Drawing.SystemColors.Window;
			this.pg.ViewForeColor = System.Drawing.SystemColors.WindowText;
			// 
			// childFrameBarManager1
			// 
			this.childFrameBarManager1.BarPositionInfo = ((System.IO.MemoryStream)(resources.GetObject("childFrameBarManager1.BarPositionInfo")));
			this.childFrameBarManager1.Bars.Add(this.barChart);
			this.childFrameBarManager1.Bars.Add(this.barMenu);
			this.childFrameBarManager1.Bars.Add(this.barTicker);
			this.childFrameBarManager1.Categories.Add("File");
			this.childFrameBarManager1.Categories.Add("Chart");
			this.childFrameBarManager1.Categories.Add("Menus");
			this.childFrameBarManager1.Categories.Add("DataCycles");
			this.childFrameBarManager1.Categories.Add("Toolbar");
			this.childFrameBarManager1.Categories.Add("View");
			this.childFrameBarManager1.CurrentBaseFormType = "System.Windows.Forms.Form";
			this.childFrameBarManager1.Form = this;
			this.childFrameBarManager1.ImageList = null;
			this.childFrameBarManager1.Items.AddRange(new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem[] {
																											  this.barItemSave,
																											  this.barItemOpen,
																											  this.barItemDrawOnChart,
																											  this.barItemExportChart,
																											  this.barItemPrintPreview,
																											  this.barItemDay,
																											  this.barItemPrint,
																											  this.barItemView,
																											  this.barItemWeek,
																											  this.comboBoxBarItemTicker,
																											  this.barItemMonth,
																											  this.barItemQuarter,
																											  this.barItemYear,
																											  this.barItemAddIndicator,
																											  this.barItemRemoveIndicator,
																											  this.parentBarItemFile,
																											  this.parentBarItemChart,
																											  this.parentBarItemDataCycles,
																											  this.parentBarItemView,
																											  this.barItemCrosshair,
																											  this.barItemStatistics});
			this.childFrameBarManager1.LargeImageList = null;
			this.childFrameBarManager1.Style = Syncfusion.Windows.Forms.VisualStyle.Office2003;
			// 
			// barChart
			// 
			this.barChart.BarName = "ChartBarMenu";
			this.barChart.Items.AddRange(new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem[] {
																							  this.barItemDrawOnChart,
																							  this.barItemAddIndicator,
																							  this.barItemRemoveIndicator});
			this.barChart.Manager = this.childFrameBarManager1;
			// 
			// barItemDrawOnChart
			// 
			this.barItemDrawOnChart.CategoryIndex = 4;
			this.barItemDrawOnChart.ID = "Draw on chart";
			this.barItemDrawOnChart.Text = "Draw on chart";
			this.barItemDrawOnChart.Click += new System.EventHandler(this.barItemDrawOnChart_Click);
			// 
			// barItemAddIndicator
			// 
			this.barItemAddIndicator.CategoryIndex = 1;
			this.barItemAddIndicator.ID = "Add chart";
			this.barItemAddIndicator.Text = "&Add indicator";
			this.barItemAddIndicator.Click += new System.EventHandler(this.barItemAddIndicator_Click);
			// 
			// barItemRemoveIndicator
			// 
			this.barItemRemoveIndicator.CategoryIndex = 1;
			this.barItemRemoveIndicator.ID = "Remove chart";
			this.barItemRemoveIndicator.Text = "&Remove indicator";
			this.barItemRemoveIndicator.Click += new System.EventHandler(this.barItemRemoveIndicator_Click);
			// 
			// barMenu
			// 
			this.barMenu.BarName = "Menu Bar";
			this.barMenu.BarStyle = ((Syncfusion.Windows.Forms.Tools.XPMenus.BarStyle)(((Syncfusion.Windows.Forms.Tools.XPMenus.BarStyle.StatusBar | Syncfusion.Windows.Forms.Tools.XPMenus.BarStyle.AllowQuickCustomizing) 
				| Syncfusion.Windows.Forms.Tools.XPMenus.BarStyle.UseWholeRow)));
			this.barMenu.Items.AddRange(new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem[] {
																							  this.parentBarItemFile,
																							  this.parentBarItemChart,
																							  this.parentBarItemView});
			this.barMenu.Manager = this.childFrameBarManager1;
			// 
			// parentBarItemFile
			// 
			this.parentBarItemFile.CategoryIndex = 2;
			this.parentBarItemFile.ID = "&File";
			this.parentBarItemFile.Items.AddRange(new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem[] {
																										this.barItemSave,
																										this.barItemOpen,
																										this.barItemExportChart,
																										this.barItemPrintPreview,
																										this.barItemPrint});
			this.parentBarItemFile.SeparatorIndices.AddRange(new int[] {
																		3});
			this.parentBarItemFile.Text = "&File";
			// 
			// barItemSave
			// 
			this.barItemSave.CategoryIndex = 0;
			this.barItemSave.ID = "Save";
			this.barItemSave.Text = "Save";
			this.barItemSave.Click += new System.EventHandler(this.barItemSave_Click);
			// 
			// barItemOpen
			// 
			this.barItemOpen.CategoryIndex = 0;
			this.barItemOpen.ID = "Open";
			this.barItemOpen.Text = "Open";
			this.barItemOpen.Click += new System.EventHandler(this.barItemOpen_Click);
			// 
			// barItemExportChart
			// 
			this.barItemExportChart.CategoryIndex = 0;
			this.barItemExportChart.ID = "Export chart";
			this.barItemExportChart.Text = "Export chart";
			this.barItemExportChart.Click += new System.EventHandler(this.barItemExportChart_Click);
			// 
			// barItemPrintPreview
			// 
			this.barItemPrintPreview.CategoryIndex = 0;
			this.barItemPrintPreview.ID = "Print Preview";
			this.barItemPrintPreview.Text = "Print Preview";
			this.barItemPrintPreview.Click += new System.EventHandler(this.barItemPrintPreview_Click);
			// 
			// barItemPrint
			// 
			this.barItemPrint.CategoryIndex = 0;
			this.barItemPrint.ID = "Print";
			this.barItemPrint.Text = "Print";
			this.barItemPrint.Click += new System.EventHandler(this.barItemPrint_Click);
			// 
			// parentBarItemChart
			// 
			this.parentBarItemChart.CategoryIndex = 2;
			this.parentBarItemChart.ID = "Chart";
			this.parentBarItemChart.Items.AddRange(new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem[] {
																										this.parentBarItemDataCycles,
																										this.barItemAddIndicator,
																										this.barItemRemoveIndicator});
			this.parentBarItemChart.Text = "&Chart";
			// 
			// parentBarItemDataCycles
			// 
			this.parentBarItemDataCycles.CategoryIndex = 1;
			this.parentBarItemDataCycles.ID = "&DataCycles";
			this.parentBarItemDataCycles.Items.AddRange(new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem[] {
																										this.barItemDay,
																										this.barItemWeek,
																										this.barItemMonth,
																										this.barItemQuarter,
																										this.barItemYear});
			this.parentBarItemDataCycles.Text = "&DataCycles";
			// 
			// barItemDay
			// 
			this.barItemDay.CategoryIndex = 3;
			this.barItemDay.Checked = true;
			this.barItemDay.ID = "Day";
			this.barItemDay.Tag = "Day";
			this.barItemDay.Text = "Day";
			this.barItemDay.Click += new System.EventHandler(this.barItemDataCycles_Click);
			// 
			// barItemWeek
			// 
			this.barItemWeek.CategoryIndex = 3;
			this.barItemWeek.ID = "Week";
			this.barItemWeek.Tag = "Week";
			this.barItemWeek.Text = "Week";
			this.barItemWeek.Click += new System.EventHandler(this.barItemDataCycles_Click);
			// 
			// barItemMonth
			// 
			this.barItemMonth.CategoryIndex = 3;
			this.barItemMonth.ID = "Month";
			this.barItemMonth.Tag = "Month";
			this.barItemMonth.Text = "Month";
			this.barItemMonth.Click += new System.EventHandler(this.barItemDataCycles_Click);
			// 
			// barItemQuarter
			// 
			this.barItemQuarter.CategoryIndex = 3;
			this.barItemQuarter.ID = "Quarter";
			this.barItemQuarter.Tag = "Quarter";
			this.barItemQuarter.Text = "Quarter";
			this.barItemQuarter.Click += new System.EventHandler(this.barItemDataCycles_Click);
			// 
			// barItemYear
			// 
			this.barItemYear.CategoryIndex = 3;
			this.barItemYear.ID = "Year";
			this.barItemYear.Tag = "Year";
			this.barItemYear.Text = "Year";
			this.barItemYear.Click += new System.EventHandler(this.barItemDataCycles_Click);
			// 
			// parentBarItemView
			// 
			this.parentBarItemView.CategoryIndex = 2;
			this.parentBarItemView.ID = "View_1";
			this.parentBarItemView.Items.AddRange(new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem[] {
																										this.barItemCrosshair,
																										this.barItemStatistics});
			this.parentBarItemView.Text = "View";
			// 
			// barItemCrosshair
			// 
			this.barItemCrosshair.CategoryIndex = 5;
			this.barItemCrosshair.ID = "&Crosshair";
			this.barItemCrosshair.Text = "&Crosshair";
			this.barItemCrosshair.Click += new System.EventHandler(this.barItemCrosshair_Click);
			// 
			// barItemStatistics
			// 
			this.barItemStatistics.CategoryIndex = 5;
			this.barItemStatistics.ID = "&Statistics";
			this.barItemStatistics.Text = "&Statistics";
			this.barItemStatistics.Click += new System.EventHandler(this.barItemStatistics_Click);
			// 
			// barTicker
			// 
			this.barTicker.BarName = "Tickerbar";
			this.barTicker.Items.AddRange(new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem[] {
																							  this.comboBoxBarItemTicker,
																							  this.barItemView});
			this.barTicker.Manager = this.childFrameBarManager1;
			// 
			// comboBoxBarItemTicker
			// 
			this.comboBoxBarItemTicker.CategoryIndex = 4;
			this.comboBoxBarItemTicker.ID = "Ticker";
			this.comboBoxBarItemTicker.Text = "Ticker";
			// 
			// barItemView
			// 
			this.barItemView.CategoryIndex = 4;
			this.barItemView.ID = "View";
			this.barItemView.Text = "View";
			this.barItemView.Click += new System.EventHandler(this.barItemView_Click);
			// 
			// ChartControl
			// 
			this.ChartControl.AdjustData = true;
			this.ChartControl.AreaCount = 1;
			this.ChartControl.CausesValidation = false;
			this.ChartControl.ChartDragMode = ObleTia.Charts.Finance.ChartDragMode.NoDrag;
			this.ChartControl.ColumnWidth = 4;
			this.ChartControl.DefaultFormulas = "VOLMA;SlowSTO;MACD";
			this.ChartControl.Designing = false;
			this.ChartControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ChartControl.FavoriteFormulas = "VOLMA;EXTEND.RSI;DEMO.MACD;CCI;DEMO.FUNC1;DEMO.FUNC2;DEMO.FUNC3;OBV;ATR;FastSTO;"
				+"SlowSTO;ROC;TRIX;WR;AD;CMF;PPO;StochRSI;ULT;BBWidth;PVO";
			this.ChartControl.LatestValueType = ObleTia.Charts.Finance.LatestValueType.Value;
			this.ChartControl.Location = new System.Drawing.Point(0, 0);
			this.ChartControl.MaxColumnWidth = 500;
			this.ChartControl.MinColumnWidth = 0.01;
			this.ChartControl.Name = "ChartControl";
			this.ChartControl.OverlayFormulas = "";
			this.ChartControl.ShowCrossCursor = true;
			this.ChartControl.ShowCursorLabel = true;
			this.ChartControl.ShowIndicatorValues = false;
			this.ChartControl.ShowOverlayValues = false;
			this.ChartControl.ShowStatistic = false;
			this.ChartControl.ShowTopLine = false;
			this.ChartControl.Size = new System.Drawing.Size(1028, 638);
			this.ChartControl.Skin = "RedWhite";
			this.ChartControl.StartBar = 0;
			this.ChartControl.TabIndex = 0;
			// 
			// sizeToolControl
			// 
			this.sizeToolControl.ChartControl = this.ChartControl;
			this.sizeToolControl.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.sizeToolControl.Location = new System.Drawing.Point(0, 638);
			this.sizeToolControl.Name = "sizeToolControl";
			this.sizeToolControl.Size = new System.Drawing.Size(1028, 24);
			this.sizeToolControl.TabIndex = 0;
			// 
			// ToolPanel
			// 
			this.ToolPanel.Dock = System.Windows.Forms.DockStyle.Left;
			this.ToolPanel.Location = new System.Drawing.Point(0, 0);
			this.ToolPanel.Name = "ToolPanel";
			this.ToolPanel.ResetAfterEachDraw = true;
			this.ToolPanel.Size = new System.Drawing.Size(140, 638);
			this.ToolPanel.TabIndex = 0;
			// 
			// TradeDoc
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(1028, 662);
			this.Controls.Add(this.ToolPanel);
			this.Controls.Add(this.pg);
			this.Controls.Add(this.ChartControl);
			this.Controls.Add(this.sizeToolControl);
			this.Name = "TradeDoc";
			this.Text = "New Chart";
			this.Load += new System.EventHandler(this.TradeDoc_Load);
			((System.ComponentModel.ISupportInitialize)(this.childFrameBarManager1)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Printing goes through printdoc_PrintPage and runs only when the dialog returns OK;
		/// exceptions are traced, not shown to the user.
		/// </summary>
		private void barItemPrint_Click(object sender, System.EventArgs e)
		{
			try
			{
				PrintDialog pd = new PrintDialog();
                System.Drawing.Printing.PrintDocument printdoc = new System.Drawing.Printing.PrintDocument();
				printdoc.PrintPage += new System.Drawing.Printing.PrintPageEventHandler(this.printdoc_PrintPage);
				
				pd.Document = printdoc;
                if (pd.ShowDialog(this) == DialogResult.OK)
                {
                    printdoc.Print();
                }
				pd.Dispose();
				printdoc.Dispose();
			}  
			catch (System.Exception ex)
			{
				ObleTia.TradeStudio.Tools.Utility.TraceFormatter.TraceUnhandled(ex);
			}		
		}

		/// <summary>
		/// Preview uses the same printdoc_PrintPage handler as printing, so the preview shows
		/// exactly the single page that would print.
		/// </summary>
		private void barItemPrintPreview_Click(object sender, System.EventArgs e)
		{
			try
			{
				PrintPreviewDialog ppd = new PrintPreviewDialog();
                System.Drawing.Printing.PrintDocument printdoc = new System.Drawing.Printing.PrintDocument();
				printdoc.PrintPage += new System.Drawing.Printing.PrintPageEventHandler(this.printdoc_PrintPage);
				ppd.Document = printdoc;
				ppd.ShowDialog(this);
				ppd.Dispose();
				printdoc.Dispose();
			}  
			catch (System.Exception ex)
			{
				ObleTia.TradeStudio.Tools.Utility.TraceFormatter.TraceUnhandled(ex);
			}		
		}

		/// <summary>
		/// Renders the chart at its on-screen size and shrinks only the dimensions that exceed the
		/// page. For example, a 1028x638 chart on an 850x1100 page takes the first branch and
		/// becomes 850x638. The three conditions are mutually exclusive, so at most one resize
		/// happens. The image is drawn at the page origin, and the output is always a single page.
		/// </summary>
		private void printdoc_PrintPage(object sender, System.Drawing.Printing.PrintPageEventArgs ev)
		{
			Bitmap bitmap = ChartControl.Chart.GetBitmap(ChartControl.Width,ChartControl.Height);
			Bitmap original = bitmap;

			if (ChartControl.Width > ev.PageBounds.Width  && ChartControl.Height <= ev.PageBounds.Height)
			{
				bitmap = ObleTia.TradeStudio.Tools.Utility.BitmapConverter.Resize(bitmap, ev.PageBounds.Width, ChartControl.Height, true);
			}

			if (ChartControl.Width > ev.PageBounds.Width && ChartControl.Height > ev.PageBounds.Height)
			{
				bitmap = ObleTia.TradeStudio.Tools.Utility.BitmapConverter.Resize(bitmap, ev.PageBounds.Width, ev.PageBounds.Height, true);
			}
			if (ChartControl.Width <= ev.PageBounds.Width && ChartControl.Height > ev.PageBounds.Height)
			{
				bitmap = ObleTia.TradeStudio.Tools.Utility.BitmapConverter.Resize(bitmap, ChartControl.Width, ev.PageBounds.Height, true);
			}

			ev.Graphics.DrawImage(bitmap,0,0,bitmap.Width,bitmap.Height);
			bitmap.Dispose();
			original.Dispose();
			ev.HasMorePages = false;
		}

		/// <summary>
		/// Writes the drawn objects to the file name with ".xml" appended, so "chart.jpg" also
		/// produces "chart.jpg.xml". The image is saved as BMP when the extension is ".bmp" in any
		/// case, and as JPEG otherwise. Errors are traced and also shown in a message box.
		/// </summary>
		public void SaveChart(string filename)
		{
			try
			{
				Manager.WriteXml(filename + ".xml");

				using (Bitmap bitmap = ChartControl.Chart.GetBitmap(ChartControl.Width,ChartControl.Height))
				{
					bitmap.Save(filename, System.IO.Path.GetExtension(filename).ToLower() == ".bmp" ? System.Drawing.Imaging.ImageFormat.Bmp : System.Drawing.Imaging.ImageFormat.Jpeg);
				}
			}  
			catch (System.Exception ex)
			{
				ObleTia.TradeStudio.Tools.Utility.TraceFormatter.TraceUnhandled(ex);
				MessageBox.Show(this, ex.Message);
			}
		}

		/// <summary>
		/// The dialog has a single filter, and FilterIndex is 1-based after the dialog closes, so
		/// OK always reaches case 1.
		/// </summary>
		private void barItemSave_Click(object sender, System.EventArgs e)
		{
			try
			{
				SaveFileDialog fileDlg = new SaveFileDialog();
				fileDlg.AddExtension = true;
				fileDlg.CheckPathExists = true; 
				fileDlg.DefaultExt = ".tsc";
				fileDlg.Filter = "TradeStudioObjects (*.tsc)|*.tsc";
				fileDlg.FilterIndex = 0;
				fileDlg.Title = "Save As";
				fileDlg.FileName = "";
				fileDlg.OverwritePrompt = true;
				DialogResult dg = fileDlg.ShowDialog(this);
				if(dg == DialogResult.OK)
				{
					int index = fileDlg.FilterIndex;
					switch(index)
					{
						case 1:
							Manager.WriteXml(fileDlg.FileName);
							break;
					}
				}	
			}
			catch (System.Exception ex)
			{
				ObleTia.TradeStudio.Tools.Utility.TraceFormatter.TraceUnhandled(ex);
			}	
		}

		/// <summary>
		/// Both filter choices go to SaveChart, which picks the image format from the typed
		/// extension rather than from the chosen filter.
		/// </summary>
		private void barItemExportChart_Click(object sender, System.EventArgs e)
		{
			try
			{
				SaveFileDialog fileDlg = new SaveFileDialog();
				fileDlg.AddExtension = true;
				fileDlg.CheckPathExists = true; 
				fileDlg.DefaultExt = ".JPG";
				fileDlg.Filter = "JPG (*.jpg)|*.jpg|GIF (*.bmp)|*.bmp";
				fileDlg.FilterIndex = 0;
				fileDlg.Title = "Save As";
				fileDlg.FileName = "test";
				fileDlg.OverwritePrompt = true;
				DialogResult dg = fileDlg.ShowDialog(this);
				if(dg == DialogResult.OK)
				{
					int index = fileDlg.FilterIndex;
					switch(index)
					{
						case 1:
						case 2:
							SaveChart(fileDlg.FileName);
							break;
					}
				}	
			}
			catch (System.Exception ex)
			{
				ObleTia.TradeStudio.Tools.Utility.TraceFormatter.TraceUnhandled(ex);
			}	
		}

		/// <summary>
		/// Loading reads the chosen objects file into the ObjectManager, which then holds the drawn
		/// objects for this chart.
		/// </summary>
		private void barItemOpen_Click(object sender, System.EventArgs e)
		{
			try
			{
				OpenFileDialog fileDlg = new OpenFileDialog();
				fileDlg.AddExtension = true;
				fileDlg.CheckPathExists = true; 
				fileDlg.DefaultExt = ".tsc";
				fileDlg.Filter = "TradeStudioObjects (*.tsc)|*.tsc";
				fileDlg.FilterIndex = 0;
				fileDlg.Title = "Open";
				fileDlg.FileName = "";
				DialogResult dg = fileDlg.ShowDialog(this);
				if(dg == DialogResult.OK)
				{
					int index = fileDlg.FilterIndex;
					switch(index)
					{
						case 1:
							Manager.ReadXml(fileDlg.FileName);
							break;
					}
				}	
			}
			catch (System.Exception ex)
			{
				ObleTia.TradeStudio.Tools.Utility.TraceFormatter.TraceUnhandled(ex);
			}	
		}

		/// <summary>
		/// Any plugin file change only marks the chart for refresh; the event arguments are not
		/// inspected.
		/// </summary>
		private void PluginManager_OnPluginChanged(object sender, System.IO.FileSystemEventArgs e)
		{
			ChartControl.NeedRefresh();
		}

		/// <summary>
		/// If DocState was assigned before Load, BindDocstate stored a null manager, so the newly
		/// built Manager is pushed into the state here.
		/// </summary>
		private void TradeDoc_Load(object sender, System.EventArgs e)
		{
			Manager = new ObleTia.Charts.Finance.Objects.ObjectManager(ChartControl, pg,ToolPanel);
			if (_docState != null)
			{
				_docState.ObjectManager = Manager;
			}

			ChartControl.SetScaleType(ObleTia.Charts.Finance.ScaleType.Uniform);
		}

		/// <summary>
		/// True while the property grid and tool panel are shown.
		/// </summary>
		private bool _bDrawTools = false;
		public bool DrawTools
		{
			get
			{
				return _bDrawTools;
			}
		}

		/// <summary>
		/// Each call flips between showing and hiding pg and ToolPanel, and re-docks the chart to
		/// Fill in both states.
		/// </summary>
		public void ToggleDrawItems()
		{
			if (!_bDrawTools)
			{
				ChartControl.Dock = DockStyle.Fill;
				pg.Dock = DockStyle.Right;
				pg.Visible = true;
				ToolPanel.Dock = DockStyle.Left;
				ToolPanel.Visible = true;
			}
			else
			{
				ChartControl.Dock = DockStyle.Fill;
				pg.Dock = DockStyle.None;
				pg.Visible = false;
				ToolPanel.Dock = DockStyle.None;
				ToolPanel.Visible = false;
			}


			_bDrawTools = !_bDrawTools;	
		}

		/// <summary>
		/// The cache folder is built from the current working directory, so its location changes if
		/// the process directory changes. A null provider from the indexer means the ticker could
		/// not be loaded and only a message is shown. A successful load updates the combo box, the
		/// document state and the window title, raises DrawChartComplete, then adds a history row
		/// with a new GUID and the local time; every successful call adds a row, repeats included.
		/// </summary>
		public void DrawChart(string ticker)
		{
			comboBoxBarItemTicker.TextBoxValue = ticker;

			ObleTia.Charts.Finance.DataProvider.CommonDataProvider  pointsDataProvider;
			ObleTia.Charts.Finance.DataProvider.YahooDataManager yahooManager = new ObleTia.Charts.Finance.DataProvider.YahooDataManager();
			yahooManager.CacheRoot = System.Environment.CurrentDirectory + "\\Cache";
			pointsDataProvider = (ObleTia.Charts.Finance.DataProvider.CommonDataProvider)yahooManager[ticker];
			if (pointsDataProvider != null)
			{
				pointsDataProvider.SetStringData("Code",ticker + "@Yahoo");
				ChartControl.ShowChart(pointsDataProvider);
				_docState.Ticker = ticker;
				this.Text = ticker;

				if (DrawChartComplete!=null)
				{
					DrawChartComplete(this, new EventArgs());
				}

				datasetTradeStudio.tblTickerHistory.AddtblTickerHistoryRow(Guid.NewGuid().ToString(),ticker,DateTime.Now);
			}
			else
			{
				MessageBox.Show(this,Messages.CantLoadTicker,Messages.CantLoadTickerCapition);
			}
		}

		/// <summary>
		/// Stores nothing locally; the chart flag is the single source, so callers must resync the
		/// menu check after setting it.
		/// </summary>
		public bool Statistics
		{
			get
			{
				return ChartControl.ShowStatistic;
			}
			set
			{
				ChartControl.ShowStatistic = value;
			}
		}

		public bool Crosshair
		{
			get
			{
				return ChartControl.ShowCrossCursor;
			}
			set
			{
				ChartControl.ShowCrossCursor = value;
			}
		}

		/// <summary>
		/// Unchecks the item for the chart's current cycle before applying the new one, so a single
		/// cycle item stays checked. An unrecognised current cycle unchecks Day. For example, with
		/// "Week" current and Month clicked, Week is unchecked, the chart switches to "Month",
		/// Month is checked, and "Month" is stored in the state. The item's Tag must be a cycle
		/// string.
		/// </summary>
		public void SetDataCycle(Syncfusion.Windows.Forms.Tools.XPMenus.BarItem item)
		{
			try
			{
				switch(ChartControl.CurrentDataCycle)
				{		
					case "Day":
						barItemDay.Checked = false;
						break;	
					case "Week":
						barItemWeek.Checked = false;
						break;							
					case "Month":
						barItemMonth.Checked = false;
						break;
					case "Quarter":
						barItemQuarter.Checked = false;
						break;
					case "Year":
						barItemYear.Checked = false;
						break;
					default:
						barItemDay.Checked = false;
						break;
				}

				ChartControl.SetDataCycle((string)item.Tag);
				item.Checked = true;
				_docState.Datacycle = (string)item.Tag;
			}  
			catch (System.Exception ex)
			{
				ObleTia.TradeStudio.Tools.Utility.TraceFormatter.TraceUnhandled(ex);
			}
        }

		private void barItemAddIndicator_Click(object sender, System.EventArgs e)
		{
			try
			{
				ChartControl.AddIndicator();
			}  
			catch (System.Exception ex)
			{
				ObleTia.TradeStudio.Tools.Utility.TraceFormatter.TraceUnhandled(ex);
			}
		}

		/// <summary>
		/// The first chart area is never removed, because the count only drops while it is above 1.
		/// </summary>
		private void barItemRemoveIndicator_Click(object sender, System.EventArgs e)
		{
			try
			{
				if (ChartControl.AreaCount > 1)
				{
					ChartControl.AreaCount = ChartControl.AreaCount - 1;
				}
			}  
			catch (System.Exception ex)
			{
				ObleTia.TradeStudio.Tools.Utility.TraceFormatter.TraceUnhandled(ex);
			}		
		}


		/// <summary>
		/// Only the five data-cycle items are wired to this handler, so the sender cast holds.
		/// </summary>
		private void barItemDataCycles_Click(object sender, System.EventArgs e)
		{
			SetDataCycle((Syncfusion.Windows.Forms.Tools.XPMenus.BarItem) sender);
		}

		private void barItemDrawOnChart_Click(object sender, System.EventArgs e)
		{
			try
			{
				ToggleDrawItems();
				// DrawTools is read after the toggle, so the check mark shows the new state.
				barItemDrawOnChart.Checked = DrawTools;
			}  
			catch (System.Exception ex)
			{
				ObleTia.TradeStudio.Tools.Utility.TraceFormatter.TraceUnhandled(ex);
			}
		}

		private void barItemView_Click(object sender, System.EventArgs e)
		{
			try
			{
				DrawChart(comboBoxBarItemTicker.TextBoxValue);
			}  
			catch (System.Exception ex)
			{
				ObleTia.TradeStudio.Tools.Utility.TraceFormatter.TraceUnhandled(ex);
			}
		}

		private void barItemStatistics_Click(object sender, System.EventArgs e)
		{
			try
			{
				// The property is flipped and then read back, keeping the check mark equal to the
				// chart's actual flag.
				Statistics = ! Statistics;
				barItemStatistics.Checked = Statistics;
			}  
			catch (System.Exception ex)
			{
				ObleTia.TradeStudio.Tools.Utility.TraceFormatter.TraceUnhandled(ex);
			}
		}

		private void barItemCrosshair_Click(object sender, System.EventArgs e)
		{
			try
			{
				Crosshair = ! Crosshair;
				barItemCrosshair.Checked = Crosshair;
			}  
			catch (System.Exception ex)
			{
				ObleTia.TradeStudio.Tools.Utility.TraceFormatter.TraceUnhandled(ex);
			}	
		}

		/// <summary>
		/// Must be set before a successful DrawChart, which appends to its tblTickerHistory table.
		/// </summary>
		private ObleTia.TradeStudio.Base.DatasetTradeStudio datasetTradeStudio;
		public ObleTia.TradeStudio.Base.DatasetTradeStudio DatasetTradeStudio
		{
			get
			{
				return datasetTradeStudio;
			}
			set
			{
				datasetTradeStudio = value;
			}
		}

		
		private TradeDocState _docState;

		/// <summary>
		/// Draws the chart first and then reapplies the saved cycle, so the cycle is set on the
		/// freshly loaded data; a missing or unknown cycle falls back to Day. DrawChart and
		/// SetDataCycle write the same ticker and cycle back into the state. The manager and chart
		/// references are stored even when no ticker was saved.
		/// </summary>
		private void BindDocstate()
		{
			if (_docState.Ticker != null)
			{
				DrawChart(_docState.Ticker);

				Syncfusion.Windows.Forms.Tools.XPMenus.BarItem bi;
				switch(_docState.Datacycle)
				{		
					case "Day":
						bi = barItemDay;
						break;	
					case "Week":
                        bi = barItemWeek;
						break;							
					case "Month":
						bi = barItemMonth;
						break;
					case "Quarter":
						bi = barItemQuarter;
						break;
					case "Year":
						bi = barItemYear;
						break;
					default:
						bi = barItemDay;
						break;
				}
				SetDataCycle(bi);
			}

			_docState.ObjectManager = Manager;
			_docState.ChartControl  = ChartControl;
		}

		/// <summary>
		/// Assigning a state immediately rebinds the window to it, so the value must not be null.
		/// </summary>
		public TradeDocState DocState
		{
			get
			{
				return _docState;
			}
			set
			{
				_docState = value;
				BindDocstate();
			}
		}

        /// <summary>
        /// Raised synchronously inside DrawChart after the chart is shown and the title is set, but
        /// before the history row is added.
        /// </summary>
        public event System.EventHandler DrawChartComplete;
	}
}
