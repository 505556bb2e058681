/*
 * Hosts the stock-watch control and converts its watched codes and minimized flag to and from a
 * TodayState for saving between runs. The getter builds a new TodayState on each call. The setter
 * copies the two fields into the control, so it needs a non-null value.
 */
using System;
using System.Windows.Forms;
using ObleTia.TradeStudio.Base;
using ObleTia.TradeStudio.Items;

namespace ObleTia.TradeStudio
{
	/// <summary>
	/// The Today page: the stock watch of the user's tickers.
	/// </summary>
	public class Today : Form
	{
		public StockWatchControl stockwatchControl;
		private DatasetTradeStudio datasetTradeStudio;

		public Today()
		{
			InitializeComponent();
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.stockwatchControl = new ObleTia.TradeStudio.Items.StockWatchControl();
			this.SuspendLayout();
			// 
			// stockwatchControl
			// 
			this.stockwatchControl.Location = new System.Drawing.Point(8, 8);
			this.stockwatchControl.Name = "stockwatchControl";
			this.stockwatchControl.Size = new System.Drawing.Size(264, 256);
			this.stockwatchControl.TabIndex = 0;
			// 
			// Today
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(480, 320);
			this.Controls.Add(this.stockwatchControl);
			this.Name = "Today";
			this.Text = "Today";
			this.ResumeLayout(false);
		}
		#endregion

		public DatasetTradeStudio DatasetTradeStudio
		{
			get { return datasetTradeStudio; }
			set { datasetTradeStudio = value; }
		}

		public TodayState TodayState
		{
			get
			{
				TodayState state = new TodayState();
				state.Codes = stockwatchControl.Codes;
				state.Minimized = stockwatchControl.minimized;
				return state;
			}
			set
			{
				// A TodayState from a fresh AppState brings an empty Codes array, not null.
				stockwatchControl.Codes = value.Codes;
				stockwatchControl.minimized = value.Minimized;
			}
		}
	}
}
