/*
 * The application's main MDI window. The constructor validates the license and loads plugins. It
 * then restores AppState from state.bin beside the assembly, or starts a new one, logs the user in
 * and restores window geometry. It opens the Today, Diary and Portfolio documents, then one
 * TradeDoc for each saved TradeDocState. _arrActiveDocs lists open child forms, and
 * _state.DocStates lists the chart states that are written back when the window closes. Closing a
 * TradeDoc removes it from both lists. After a successful login, the service's portfolio data is
 * merged into the shared dataset.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using Syncfusion.Windows.Forms.Tools;
using Syncfusion.Windows.Forms.Tools.XPMenus;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Runtime.Serialization.Formatters.Soap;
using System.Xml.Serialization;
using System.Reflection;
using System.Resources;
using ObleTia.Charts.Finance.DataProvider;
using ObleTia.Charts.Finance;
using ObleTia.Charts.Finance.Data;
using ObleTia.Charts.Finance.Win;
using ObleTia.Charts.Finance.Objects;
using ObleTia.TradeStudio.Tools.Licensing;
using ObleTia.TradeStudio.Tools.Utility;
using ObleTia.TradeStudio.Items;
using ObleTia.TradeStudio.Base;
using ObleTia.TradeStudio.Tools.Login;
namespace ObleTia.TradeStudio
{
    /// <summary>
    /// The LicenseProvider attribute makes LicenseManager.Validate in the constructor use
    /// CSLicenseProvider for this type.
    /// </summary>
    [GuidAttribute("cd502ab1-12ed-3909-b0b8-0682eadf464b")]

    [LicenseProvider(typeof(CSLicenseProvider))] 
	public class TradeStudio : Form 
	{
	    private StatusBarAdv statusBarAdv1;
	    private StatusBarAdvPanel statusBarAdvPanel1;
	    private Syncfusion.Windows.Forms.Tools.DockingManager dockingManager1;
	    private Syncfusion.Windows.Forms.Tools.XPMenus.MainFrameBarManager mainFrameBarManager1;
	    private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem barItemExit;
	    private Syncfusion.Windows.Forms.Tools.XPMenus.ParentBarItem parentBarItemFile;
	    private Syncfusion.Windows.Forms.Tools.XPMenus.Bar barMenu;
	    private Syncfusion.Windows.Forms.Tools.XPMenus.ParentBarItem parentBarItemTools;
        private ParentBarItem parentBarItemHelp;
        private BarItem barItemAbout;
        private BarItem barItemIndex;
        private TabbedMDIManager tabbedMDIMgr;
        private ParentBarItem parentBarItemView;
        private BarItem barItemNewChartDoc;
        private Bar barMain;
        /// <summary>
        /// Everything persisted between runs. Its dataset is handed to every document, and its
        /// DocStates list decides which charts reopen at startup.
        /// </summary>
        AppState _state = null;
        public AppState State
        {
            get { return _state; }
        }
		private System.ComponentModel.IContainer components;
		private CSLicense _license;
        private Service _service;
        private System.Guid _usrGUID = System.Guid.Empty;
        Today todaydoc=null;
        Diary diarydoc = null;
        Portfolio portfoliodoc = null;

        /// <summary>
        /// Holds each child form created here, the three fixed documents included. It is searched
        /// when a ticker is clicked and passed to the diary as its list of open documents.
        /// </summary>
        ArrayList _arrActiveDocs = new ArrayList(); 

		public TradeStudio()
		{
            // The validated license is kept so Dispose can release it. An invalid license surfaces
            // as a LicenseException, which Main shows in a message box.
            _license = (CSLicense)LicenseManager.Validate(typeof(TradeStudio), this);
            VersionChecker.Check(GetType(), Application.ProductVersion);
            try
            {
                //
                // Required for Windows Form Designer support
                //
                InitializeComponent();
                // Plugins are loaded from a Plugins folder under the directory containing the
                // executable.
                PluginManager.Load(Path.GetDirectoryName(GetType().Assembly.Location) + "\\Plugins\\");

                // The tabbed MDI manager is attached before any child document is created, so
                // every document opens as a tab.
                tabbedMDIMgr = new TabbedMDIManager();
                tabbedMDIMgr.ThemesEnabled = true;
                tabbedMDIMgr.UseIconsInTabs = false;
                tabbedMDIMgr.AttachToMdiContainer(this);

                string AssemblyPath = Path.GetDirectoryName(GetType().Assembly.Location) + "\\";
       
                // Any read failure is swallowed, and the null check below then starts with a fresh
                // AppState.
                try
                {
                    //
                    // try to Deserialize the apps previous state
                    //
                    _state = AppState.DeserializeState(AssemblyPath + "state.bin");
                  
                }
                catch (Exception e) { }
                if (_state == null)
                {
                    _state = new AppState();
                }
                _service = new Service();
            
                // A user GUID is only requested from the service when none was saved, so the same
                // GUID carries over between runs through state.bin.
                if (_state.UsrGUID == System.Guid.Empty)
                {
                    _state.UsrGUID = _service.GetUsrGUID();
                }
                // The handler is attached before DoLogin so a login event raised during that call
                // is still received.
                Login.LoginEvent += new System.EventHandler(Login_LoginEvent);
                Login.DoLogin(_state.UsrGUID, null);
                //
                // set the initial form size and state to the state information
                // that was loaded.
                //
                FormState formState = _state.FormState;
                WindowState = formState.WindowState;
                // Saved position and size are applied only when the stored height is positive.
                // Otherwise the designer size stays.
                if (formState.Height > 0)
                {
                    Top = formState.Top;
                    Left = formState.Left;
                    Width = formState.Width;
                    Height = formState.Height;
                }
                // Failures registering data managers are ignored so the window still opens.
                try
                {
                    CommodityManager.AddDataManager(new YahooDataManager());
                    CommodityManager.AddDataManager(new IntraYahooDataManager());
                }
                catch
                {
                }
                //
                // initialize default docs
                //
                todaydoc = new Today();
                todaydoc.DatasetTradeStudio = _state.datasetTradeStudio;
                todaydoc.TodayState = _state.TodayState;
                todaydoc.MdiParent = this;
                _arrActiveDocs.Add(todaydoc);
                todaydoc.stockwatchControl.TickerClicked += new TickerClickedEventHandler(stockwatchControl_TickerClicked);
                todaydoc.Show();

                diarydoc = new Diary();
                diarydoc.DatasetTradeStudio = _state.datasetTradeStudio;
                diarydoc.MdiParent = this;
                _arrActiveDocs.Add(diarydoc);
                diarydoc.AttachClicked += new AttachClickedEventHandler(diarydoc_AttachClicked);
                diarydoc.Show();

                portfoliodoc = new Portfolio();
                portfoliodoc.DatasetTradeStudio = _state.datasetTradeStudio;
                portfoliodoc.MdiParent = this;
                _arrActiveDocs.Add(portfoliodoc);
                portfoliodoc.Show();

                //
                // initialize user's saved state
                //
                foreach (TradeDocState docState in _state.DocStates)
                {
                    // These states already belong to _state.DocStates, so this overload is used,
                    // which does not add them again.
                    InitializeNewDoc(docState);
                }
            }
            catch (Exception e)
            {
                // Logged, then rethrown so Main can show the message instead of running a
                // half-built window.
                TraceFormatter.TraceUnhandled(e);
                throw;
            }
		}

        void Trace(Exception ex)
        {
            System.Diagnostics.Trace.WriteLine(ex.Message);
        }

        /// <summary>
        /// The new state is added to DocStates before the document is built, so it is saved on exit
        /// even if nothing is drawn yet. Returns null if anything throws.
        /// </summary>
        TradeDoc InitializeNewDoc()
        {
            try
            {
                //
                // create new doc state
                //
                TradeDocState docState = new TradeDocState();
                _state.DocStates.Add(docState);
                return InitializeNewDoc(docState);
            }
            catch (Exception e)
            {
                TraceFormatter.TraceUnhandled(e);
                return null;
            }
        }

        /// <summary>
        /// Registers the document in _arrActiveDocs and hooks Closed before showing it, so closing
        /// always reaches DeleteDoc. Returns null on failure.
        /// </summary>
        TradeDoc InitializeNewDoc(TradeDocState docState)
        {
            try
            {
                TradeDoc tradedoc = new TradeDoc();
                tradedoc.DatasetTradeStudio = _state.datasetTradeStudio;
                tradedoc.MdiParent = this;
                _arrActiveDocs.Add(tradedoc);
                tradedoc.Closed += new EventHandler(tradedoc_Closed);
                
                tradedoc.Show();
                tradedoc.DrawChartComplete += new EventHandler(tradedoc_DrawChartComplete);
                //
                // Documents loaded from file will already have their DocState
                // initialized but those we created when handling the barItemNewChartDoc_Click
                // event won't. So we pass in the state information and the document will
                // do the right thing.
                //
                tradedoc.DocState = docState;
                return tradedoc;
            }
            catch (Exception e)
            {
                TraceFormatter.TraceUnhandled(e);
            }
            return null;
        }

        /// <summary>
        /// Removes the document and its state, so it will not reopen next run. The diary is then
        /// given the updated list.
        /// </summary>
        void DeleteDoc(TradeDoc tradedoc)
        {
            try
            {
                _arrActiveDocs.Remove(tradedoc);
                _state.DocStates.Remove(tradedoc.DocState);
                diarydoc.OpenDocuments = _arrActiveDocs;
            }
            catch (Exception e)
            {
                TraceFormatter.TraceUnhandled(e);
            }
        }
    /// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}

                // The license is nulled after disposal so a second Dispose call skips it.
                if (_license != null)
                {
                    _license.Dispose();
                    _license = null;
                }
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(TradeStudio));
			this.statusBarAdv1 = new Syncfusion.Windows.Forms.Tools.StatusBarAdv();
			this.statusBarAdvPanel1 = new Syncfusion.Windows.Forms.Tools.StatusBarAdvPanel();
			this.dockingManager1 = new Syncfusion.Windows.Forms.Tools.DockingManager(this.components);
			this.mainFrameBarManager1 = new Syncfusion.Windows.Forms.Tools.XPMenus.MainFrameBarManager(this.components,this);
			this.barMenu = new Syncfusion.Windows.Forms.Tools.XPMenus.Bar(this.mainFrameBarManager1,"Menu Bar");
			this.parentBarItemFile = new Syncfusion.Windows.Forms.Tools.XPMenus.ParentBarItem();
			this.barItemNewChartDoc = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.barItemExit = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.parentBarItemView = new Syncfusion.Windows.Forms.Tools.XPMenus.ParentBarItem();
			this.parentBarItemTools = new Syncfusion.Windows.Forms.Tools.XPMenus.ParentBarItem();
            this.parentBarItemHelp = new Syncfusion.Windows.Forms.Tools.XPMenus.ParentBarItem();
            this.barItemIndex = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
            this.barItemAbout = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
            this.barMain = new Syncfusion.Windows.Forms.Tools.XPMenus.Bar(this.mainFrameBarManager1, "MainBar");
			((System.ComponentModel.ISupportInitialize)(this.statusBarAdv1)).BeginInit();
			this.statusBarAdv1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dockingManager1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.mainFrameBarManager1)).BeginInit();
			this.SuspendLayout();
			// 
			// statusBarAdv1
			// 
			this.statusBarAdv1.BorderColor = System.Drawing.Color.Black;
			this.statusBarAdv1.Controls.AddRange(new System.Windows.Forms.Control[] {this.statusBarAdvPanel1});
			this.statusBarAdv1.CustomLayoutBounds = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.statusBarAdv1.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.statusBarAdv1.DockPadding.All = 3;
			this.statusBarAdv1.Location = new System.Drawing.Point(0, 423);
			this.statusBarAdv1.Name = "statusBarAdv1";
			this.statusBarAdv1.Size = new System.Drawing.Size(856, 22);
			this.statusBarAdv1.Spacing = new System.Drawing.Size(2, 2);
			this.statusBarAdv1.TabIndex = 0;
			// 
			// statusBarAdvPanel1
			// 
			this.statusBarAdvPanel1.BorderColor = System.Drawing.Color.Black;
			this.statusBarAdvPanel1.HAlign = Syncfusion.Windows.Forms.Tools.HorzFlowAlign.Left;
			this.statusBarAdvPanel1.Location = new System.Drawing.Point(0, 2);
			this.statusBarAdvPanel1.Name = "statusBarAdvPanel1";
			this.statusBarAdvPanel1.Size = new System.Drawing.Size(232, 14);
			this.statusBarAdvPanel1.TabIndex = 0;
			this.statusBarAdvPanel1.Text = "Connected";
			// 
			// dockingManager1
			// 
			this.dockingManager1.DockLayoutStream = ((System.IO.MemoryStream)(resources.GetObject("dockingManager1.DockLayoutStream")));
			this.dockingManager1.HostControl = this;
			// 
			// mainFrameBarManager1
			// 
			this.mainFrameBarManager1.BarPositionInfo = ((System.IO.MemoryStream)(resources.GetObject("mainFrameBarManager1.BarPositionInfo")));
			this.mainFrameBarManager1.Bars.Add(this.barMenu);
            this.mainFrameBarManager1.Bars.Add(this.barMain);
			this.mainFrameBarManager1.Categories.Add("File");
			this.mainFrameBarManager1.Categories.Add("Tools");
			this.mainFrameBarManager1.Categories.Add("Help");
			this.mainFrameBarManager1.Categories.Add("View");
			this.mainFrameBarManager1.CurrentBaseFormType = "System.Windows.Forms.Form";
			this.mainFrameBarManager1.Form = this;
			this.mainFrameBarManager1.ImageList = null;
			this.mainFrameBarManager1.Items.AddRange(new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem[] {
																											  this.parentBarItemFile,
                                                                                                              this.barItemExit,
																											  this.parentBarItemTools,
																											  this.parentBarItemHelp,
                                                                                                              this.barItemAbout,
																											  this.barItemIndex,                                                                                                          
                                                                                                              this.parentBarItemView,                                                                                                              
																											  this.barItemNewChartDoc});
			this.mainFrameBarManager1.LargeImageList = null;
			this.mainFrameBarManager1.ResetCustomization = false;
			this.mainFrameBarManager1.Style = Syncfusion.Windows.Forms.VisualStyle.Office2003;
			// 
			// barMenu
			// 
			this.barMenu.BarName = "Menu Bar";
			this.barMenu.BarStyle = ((Syncfusion.Windows.Forms.Tools.XPMenus.BarStyle)(((Syncfusion.Windows.Forms.Tools.XPMenus.BarStyle.AllowQuickCustomizing | Syncfusion.Windows.Forms.Tools.XPMenus.BarStyle.DrawDragBorder)
				| Syncfusion.Windows.Forms.Tools.XPMenus.BarStyle.UseWholeRow)));
			this.barMenu.Items.AddRange(new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem[] {
																							  this.parentBarItemFile,
                                                                                              this.parentBarItemView,
                                                                                              this.parentBarItemTools,
                                                                                              this.parentBarItemHelp});
			this.barMenu.Manager = this.mainFrameBarManager1;
			// 
			// parentBarItemFile
			// 
			this.parentBarItemFile.CategoryIndex = 0;
			this.parentBarItemFile.ID = "File_1";
			this.parentBarItemFile.Items.AddRange(new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem[] {
																									    this.barItemNewChartDoc,
                                                                                                        this.barItemExit});
			this.parentBarItemFile.Style = Syncfusion.Windows.Forms.VisualStyle.Office2003;
			this.parentBarItemFile.Text = "&File";
			// 
			// barItemNewChartDoc
			// 
			this.barItemNewChartDoc.CategoryIndex = 0;
			this.barItemNewChartDoc.ID = "New Chart";
			this.barItemNewChartDoc.Text = "New Chart";
			this.barItemNewChartDoc.Click += new System.EventHandler(this.barItemNewChartDoc_Click);
			// barItemExit
			// 
			this.barItemExit.CategoryIndex = 0;
			this.barItemExit.ID = "Exit";
			this.barItemExit.Text = "Exit";
			this.barItemExit.Click += new System.EventHandler(this.barItemExit_Click);
			// 
			// parentBarItemView
			// 
			this.parentBarItemView.CategoryIndex = 3;
			this.parentBarItemView.ID = "View_1";
			this.parentBarItemView.Text = "View";
			// 
			// parentBarItemTools
			// 
			this.parentBarItemTools.CategoryIndex = 1;
			this.parentBarItemTools.ID = "Tools";

			this.parentBarItemTools.Style = Syncfusion.Windows.Forms.VisualStyle.Office2003;
			this.parentBarItemTools.Text = "&Tools";
			// 
			// parentBarItemHelp
			// 
			this.parentBarItemHelp.CategoryIndex = 2;
			this.parentBarItemHelp.ID = "Help";
			this.parentBarItemHelp.Items.AddRange(new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem[] {
																										this.barItemIndex,
																										this.barItemAbout});
			this.parentBarItemHelp.Style = Syncfusion.Windows.Forms.VisualStyle.Office2003;
			this.parentBarItemHelp.Text = "&Help";
			// 
			// barItemAbout
			// 
			this.barItemAbout.CategoryIndex = 2;
			this.barItemAbout.ID = "About";
			this.barItemAbout.Text = "About";
			this.barItemAbout.Click += new System.EventHandler(this.barItemAbout_Click);
			// 
			// barItemIndex
			// 
			this.barItemIndex.CategoryIndex = 2;
			this.barItemIndex.ID = "Index";
			this.barItemIndex.Text = "Index";
			this.barItemIndex.Visible = false;
			// 
			// barMain
			// 
			this.barMain.BarName = "MainBar";
            this.barMain.Items.AddRange(new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem[] {
                                                                                                this.barItemNewChartDoc});
			this.barMain.Manager = this.mainFrameBarManager1;
			// 
			// TradeStudio
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(856, 445);
			this.Controls.Add(this.statusBarAdv1);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.IsMdiContainer = true;
			this.Name = "TradeStudio";
			this.Text = "TradeStudio";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.TradeStudio_Closing);
			this.Load += new System.EventHandler(this.TradeStudio_Load);
			((System.ComponentModel.ISupportInitialize)(this.statusBarAdv1)).EndInit();
			this.statusBarAdv1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.dockingManager1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.mainFrameBarManager1)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion


		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main() 
		{
            // The constructor rethrows setup failures, so errors end up here as a message box and
            // Application.Run is never reached.
            try
            {
                TradeStudio ts = new TradeStudio();
                Application.Run(ts);
            }
            catch (LicenseException le)
            {
                MessageBox.Show(le.Message);
            }
            catch (VersionException ve)
            {
                MessageBox.Show(ve.Message);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        private void barItemNewChartDoc_Click(object sender, System.EventArgs e)
        {
            InitializeNewDoc();
        }

        private void barItemExit_Click(object sender, System.EventArgs e)
        {
            Close();
        }

        private void TradeStudio_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            //
            // Serialize state object.
            //
            string AssemblyPath = Path.GetDirectoryName(GetType().Assembly.Location) + "\\";
            try
            {
                _state.FormState = new FormState(this);
                // Stores the active child's position in MdiChildren, or -1 when no child is
                // active. TradeStudio_Load uses it to reactivate the same document.
                _state.ActiveIndex = Array.IndexOf(MdiChildren, ActiveMdiChild);
                _state.TodayState = todaydoc.TodayState;

                // If saving fails, the error is only traced and the window still closes.
                AppState.SerializeState(_state, AssemblyPath + "state.bin");
            
            }
            catch (Exception ex)
            {
                TraceFormatter.TraceUnhandled(ex);
            }
        }

        /// <summary>
        /// Documents are matched by window caption. Clicking "ABC" focuses a form whose Text is
        /// "ABC" if one exists; otherwise a new chart document is created and draws "ABC".
        /// </summary>
        private void stockwatchControl_TickerClicked(object sender, TickerClickedEventArgs e)
        {
            try
            {
                foreach (Form form in _arrActiveDocs)
                {
                    if (form.Text == e.Code)
                    {
                        form.Focus();
                        return;
                    }
                }
                TradeDoc newDoc = InitializeNewDoc();
                newDoc.DrawChart(e.Code);
            }
            catch(Exception ex)
            {
                TraceFormatter.TraceUnhandled(ex);
            }
        }


        /// <summary>
        /// Removes a closed chart document from the active list and the saved states.
        /// </summary>
        private void tradedoc_Closed(object sender, EventArgs e)
        {
            TradeDoc tradedoc = (TradeDoc)sender;
            DeleteDoc(tradedoc);
        }

        private void TradeStudio_Load(object sender, System.EventArgs e)
        {
            try
            {
                // MdiChildren follows creation order: the three fixed documents, then the restored
                // charts. An index of -1 or one past the end throws, which is traced, and no
                // document is activated.
                Form activedoc = MdiChildren[_state.ActiveIndex];
                activedoc.MdiParent = this;
                activedoc.Show();
                activedoc.Activate();
            }
            catch (Exception ex)
            {
                TraceFormatter.TraceUnhandled(ex);
            }
           
        }

        public ArrayList ActiveDocs
        {
            get { return _arrActiveDocs; }
        }

        /// <summary>
        /// The attached state is added to DocStates first so it persists, then opened as a chart.
        /// Focus is given only if the document was created.
        /// </summary>
        private void diarydoc_AttachClicked(object sender, AttachClickedEventArgs e)
        {
            _state.DocStates.Add(e.State);
            TradeDoc newDoc = InitializeNewDoc(e.State);
            if (newDoc != null)
                newDoc.Focus();
        }

        /// <summary>
        /// Each finished chart draw refreshes the diary's list of open documents.
        /// </summary>
        private void tradedoc_DrawChartComplete(object sender, EventArgs e)
        {
            if (diarydoc != null)
            {
                diarydoc.OpenDocuments =_arrActiveDocs;
            }
        }

        private void barItemAbout_Click(object sender, System.EventArgs e)
        {
            try
            {
                AboutDialog dlg = new AboutDialog();
                dlg.Info = "Trade Studio.";
                dlg.Copyright = "Copyright © 2004 Brightfield Labs.";
                dlg.Version = Application.ProductVersion;
                dlg.ShowDialog(this);

            }
            catch (Exception ex)
            {
                TraceFormatter.TraceUnhandled(ex);

            }

        }

        /// <summary>
        /// Portfolio data is merged into the shared dataset, and only the portfolio view is
        /// rebound. An event with a null dataset is ignored.
        /// </summary>
        private void service_PortfolioEvent(object sender, EventArgs e)
        {
            PortfolioArgs args = (PortfolioArgs)e;
            if (args.Dataset != null)
            {
                _state.datasetTradeStudio.Merge(args.Dataset);
                portfoliodoc.RebindControls();
            }
        }

        /// <summary>
        /// Only a non-empty GUID counts as a login. It is stored in the state, the portfolio
        /// handler is attached, and the portfolio is requested, whose arrival goes through
        /// service_PortfolioEvent.
        /// </summary>
        private void Login_LoginEvent(object sender, System.EventArgs e)
        {
            LoginArgs args = (LoginArgs)e;
            if (args.UsrGUID != System.Guid.Empty) 
            {
                _state.UsrGUID = args.UsrGUID;
                _service.PortfolioEvent += new EventHandler(service_PortfolioEvent);
                _service.GetPortfolioForUser();
            }

        }
       }

    /// <summary>
    /// Signature of the diary's AttachClicked event, which carries a TradeDocState to open as a
    /// chart.
    /// </summary>
    public delegate void AttachClickedEventHandler(object sender, AttachClickedEventArgs e);
}
