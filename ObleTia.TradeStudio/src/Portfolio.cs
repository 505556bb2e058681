/*
 * Edits the dataset's tblPortfolio in a grid. Save sends the changes to the Service, and Cancel
 * rolls them back after the user confirms. Setting DatasetTradeStudio hooks row creation, so each
 * new row gets a fresh porGUID, then binds the grid with that column hidden.
 */
using System;
using System.Data;
using System.Windows.Forms;
using ObleTia.TradeStudio.Base;
using ObleTia.TradeStudio.Tools.Utility;

namespace ObleTia.TradeStudio
{
	/// <summary>
	/// The user's portfolio, kept on the TradeStudio server.
	/// </summary>
	public class Portfolio : Form
	{
		private DataGridView gridPortfolio;
		private Panel panelButtons;
		private Button buttonSave;
		private Button buttonCancel;
		private DatasetTradeStudio _ds;
		private Service _service = new Service();

		public Portfolio()
		{
			InitializeComponent();
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.gridPortfolio = new System.Windows.Forms.DataGridView();
			this.panelButtons = new System.Windows.Forms.Panel();
			this.buttonSave = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.panelButtons.SuspendLayout();
			this.SuspendLayout();
			// 
			// gridPortfolio
			// 
			this.gridPortfolio.Dock = System.Windows.Forms.DockStyle.Fill;
			this.gridPortfolio.Name = "gridPortfolio";
			this.gridPortfolio.TabIndex = 0;
			// 
			// panelButtons
			// 
			this.panelButtons.Controls.Add(this.buttonSave);
			this.panelButtons.Controls.Add(this.buttonCancel);
			this.panelButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panelButtons.Name = "panelButtons";
			this.panelButtons.Size = new System.Drawing.Size(480, 36);
			this.panelButtons.TabIndex = 1;
			// 
			// buttonSave
			// 
			this.buttonSave.Location = new System.Drawing.Point(8, 6);
			this.buttonSave.Name = "buttonSave";
			this.buttonSave.Size = new System.Drawing.Size(80, 24);
			this.buttonSave.TabIndex = 0;
			this.buttonSave.Text = "Save";
			this.buttonSave.Click += new System.EventHandler(this.buttonSave_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.Location = new System.Drawing.Point(96, 6);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(80, 24);
			this.buttonCancel.TabIndex = 1;
			this.buttonCancel.Text = "Cancel";
			this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
			// 
			// Portfolio
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(480, 280);
			this.Controls.Add(this.gridPortfolio);
			this.Controls.Add(this.panelButtons);
			this.Name = "Portfolio";
			this.Text = "Portfolio";
			this.panelButtons.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		public DatasetTradeStudio DatasetTradeStudio
		{
			get { return _ds; }
			set
			{
				_ds = value;
				// New rows get their key from this handler, which is why the hidden porGUID column
				// never needs user input.
				_ds.tblPortfolio.TableNewRow += new DataTableNewRowEventHandler(tblPortfolio_TableNewRow);
				RebindControls();
			}
		}

		/// <summary>
		/// Shows the rows of tblPortfolio anew; may be called from the service's worker thread.
		/// </summary>
		public void RebindControls()
		{
			if (InvokeRequired)
			{
				BeginInvoke(new MethodInvoker(RebindControls));
				return;
			}
			// Clearing the source first makes the grid regenerate its columns, even when the same
			// table is assigned again.
			gridPortfolio.DataSource = null;
			gridPortfolio.DataSource = _ds.tblPortfolio;
			// Columns exist only after binding, so porGUID can be hidden only after DataSource is
			// set.
			gridPortfolio.Columns["porGUID"].Visible = false;
		}

		private void tblPortfolio_TableNewRow(object sender, DataTableNewRowEventArgs e)
		{
			e.Row["porGUID"] = Guid.NewGuid();
		}

		private void buttonSave_Click(object sender, EventArgs e)
		{
			try
			{
				// Validate commits the focused cell's pending value before the row edit is ended.
				Validate();
				// The grid's empty row for a new entry is left out.
				if (gridPortfolio.CurrentRow != null && !gridPortfolio.CurrentRow.IsNewRow)
					BindingContext[_ds.tblPortfolio].EndCurrentEdit();
				// Changes are accepted locally only after UpdatePortfolio returns. If it throws,
				// they stay pending and can be saved again or rejected.
				_service.UpdatePortfolio(_ds);
				_ds.tblPortfolio.AcceptChanges();
			}
			catch (Exception ex)
			{
				TraceFormatter.TraceUnhandled(ex);
			}
		}

		private void buttonCancel_Click(object sender, EventArgs e)
		{
			if (MessageBox.Show(this, Messages.CancelEditPortfolio, Messages.CancelEditPortfolioCapition, MessageBoxButtons.YesNo) == DialogResult.Yes)
				_ds.tblPortfolio.RejectChanges();
		}
	}
}
