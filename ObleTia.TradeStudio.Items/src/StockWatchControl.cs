/*
 * Shows watched ticker codes in a list, one row per code that CommodityManager returns a commodity
 * for. The Codes setter releases the previous commodities, asks the manager for new ones, adds a
 * row per commodity and subscribes to its DataChanged. A data change is marshalled to the UI
 * thread with BeginInvoke, and ShowQuote rewrites the Close cell of the matching row. The Edit
 * button opens a small dialog and assigns the result back to Codes. Dispose releases every
 * commodity still listed.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ObleTia.Charts.Finance.DataProvider;

namespace ObleTia.TradeStudio.Items
{
    /// <summary>
    /// The Today page's stock watch: each watched ticker with its last close, kept live by
    /// CommodityManager. Each item's Tag holds its commodity, which keeps it alive.
    /// </summary>
    public class StockWatchControl : TodayControl
    {
        private System.Windows.Forms.ListView listView;
        private System.Windows.Forms.ColumnHeader columnCode;
        private System.Windows.Forms.ColumnHeader columnClose;
        /// <summary>
        /// Starts as an empty array. A null assignment would throw in the setter's foreach.
        /// </summary>
        private string[] codes;

        public event TickerClickedEventHandler TickerClicked;

        public StockWatchControl()
        {
            InitializeComponent();
            codes = new string[0];
        }

        protected override void Dispose(bool disposing)
        {
            // Runs only on explicit disposal, while the list view and its items can still be used.
            if (disposing)
                DropCommodities();
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        private void InitializeComponent()
        {
            this.listView = new System.Windows.Forms.ListView();
            this.columnCode = new System.Windows.Forms.ColumnHeader();
            this.columnClose = new System.Windows.Forms.ColumnHeader();
            this.panelMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // listView
            // 
            this.listView.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.listView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
                this.columnCode,
                this.columnClose});
            this.listView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listView.FullRowSelect = true;
            this.listView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.listView.MultiSelect = false;
            this.listView.Name = "listView";
            this.listView.View = System.Windows.Forms.View.Details;
            this.listView.Click += new System.EventHandler(this.listView_Click);
            // 
            // columnCode
            // 
            this.columnCode.Text = "Ticker";
            this.columnCode.Width = 120;
            // 
            // columnClose
            // 
            this.columnClose.Text = "Close";
            this.columnClose.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.columnClose.Width = 120;
            // 
            // StockWatchControl
            // 
            this.panelMain.Controls.Add(this.listView);
            this.labelCapition.Text = "Stock Watch";
            this.buttonEdit.Click += new System.EventHandler(this.buttonEdit_Click);
            this.Name = "StockWatchControl";
            this.panelMain.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion

        /// <summary>
        /// The watched codes, as set; a code without quotes is kept here but not listed.
        /// </summary>
        public string[] Codes
        {
            get { return codes; }
            set
            {
                // Each listed commodity gets one RemoveCommodity and one unsubscribe before the
                // new codes are added. Without this, old rows and handlers would pile up.
                DropCommodities();
                codes = value;
                foreach (string code in codes)
                {
                    Commodity commodity = CommodityManager.GetCommodity(code, false, CommodityRefreshRate.Normal);
                    if (commodity == null)
                        continue;
                    ListViewItem item = new ListViewItem(new string[] { code, LastClose(commodity.LastDataProvider) });
                    item.Tag = commodity;
                    listView.Items.Add(item);
                    // Subscribed after the item is in the list, so ShowQuote can find it by its
                    // Tag.
                    commodity.DataChanged += new CommodityEventHandler(commodity_DataChanged);
                }
            }
        }

        private void DropCommodities()
        {
            foreach (ListViewItem item in listView.Items)
            {
                Commodity commodity = (Commodity)item.Tag;
                // A new delegate for the same method and target compares equal, so this removes
                // the handler added in the setter.
                commodity.DataChanged -= new CommodityEventHandler(commodity_DataChanged);
                CommodityManager.RemoveCommodity(commodity);
            }
            // Cleared after the loop, because removing items during the foreach would break the
            // enumeration.
            listView.Items.Clear();
        }

        private static string LastClose(IDataProvider idp)
        {
            // A missing provider or one with no data shows an empty cell.
            if (idp == null || idp.Count == 0)
                return "";
            // Takes the last CLOSE value in two-decimal form. For example, Count 3 with closes 10,
            // 10.5 and 10.256 shows "10.26".
            return idp["CLOSE"][idp.Count - 1].ToString("F2");
        }

        /// <summary>
        /// Runs on the manager's timer thread; the list is changed on the UI thread. Without a
        /// handle nothing is shown yet, and the next refresh brings the quote.
        /// </summary>
        private void commodity_DataChanged(object sender, CommodityEventArgs e)
        {
            // BeginInvoke needs a window handle, hence the check.
            if (IsHandleCreated)
                BeginInvoke(new CommodityEventHandler(ShowQuote), new object[] { sender, e });
        }

        private void ShowQuote(object sender, CommodityEventArgs e)
        {
            // Rows are matched by reference to the commodity, and every matching row is updated.
            foreach (ListViewItem item in listView.Items)
                if (item.Tag == sender)
                    item.SubItems[1].Text = LastClose(e.DataProvider);
        }

        private void listView_Click(object sender, System.EventArgs e)
        {
            // An item's Text is its first column, the ticker code.
            if (listView.SelectedItems.Count > 0 && TickerClicked != null)
                TickerClicked(this, new TickerClickedEventArgs(listView.SelectedItems[0].Text));
        }

        /// <summary>
        /// One code per line.
        /// </summary>
        private void buttonEdit_Click(object sender, System.EventArgs e)
        {
            using (Form form = new Form())
            {
                TextBox textBox = new TextBox();
                textBox.Multiline = true;
                textBox.ScrollBars = ScrollBars.Vertical;
                textBox.Dock = DockStyle.Fill;
                // Pre-fills the box with the current codes, one per line.
                textBox.Lines = codes;
                Button buttonOK = new Button();
                buttonOK.Text = "OK";
                buttonOK.DialogResult = DialogResult.OK;
                Button buttonCancel = new Button();
                buttonCancel.Text = "Cancel";
                buttonCancel.DialogResult = DialogResult.Cancel;
                FlowLayoutPanel panelButtons = new FlowLayoutPanel();
                panelButtons.FlowDirection = FlowDirection.RightToLeft;
                panelButtons.Dock = DockStyle.Bottom;
                panelButtons.Height = 32;
                // In right-to-left flow the first control added sits rightmost, so Cancel ends up
                // to the right of OK.
                panelButtons.Controls.Add(buttonCancel);
                panelButtons.Controls.Add(buttonOK);
                form.Controls.Add(textBox);
                form.Controls.Add(panelButtons);
                form.Text = "Stock Watch";
                form.ClientSize = new Size(200, 240);
                form.FormBorderStyle = FormBorderStyle.FixedToolWindow;
                form.StartPosition = FormStartPosition.CenterParent;
                form.CancelButton = buttonCancel;
                // Cancel or closing the window leaves the current codes unchanged.
                if (form.ShowDialog(this) != DialogResult.OK)
                    return;
                System.Collections.ArrayList list = new System.Collections.ArrayList();
                // Lines are trimmed and blank ones dropped; duplicates are kept. For example, "
                // IBM ", "" and "MSFT" become {"IBM", "MSFT"}.
                foreach (string line in textBox.Lines)
                    if (line.Trim() != "")
                        list.Add(line.Trim());
                // Assigning through the property rebuilds the list and its subscriptions.
                Codes = (string[])list.ToArray(typeof(string));
            }
        }
    }
}
