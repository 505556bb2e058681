/*
 * Shows the notes of the day picked in the date chooser in a read-only grid, using the layout
 * DiaryBuilder computes. The user can add a note for that day with an optional chart attached.
 * Clicking an attachment cell raises AttachClicked with the chart state restored. Setting
 * DatasetTradeStudio gives the dataset to the builder and rebuilds the grid, so it must be set
 * before notes are added or clicked; OpenDocuments fills the attachment list.
 */
using System;
using System.Collections;
using System.Data;
using System.Windows.Forms;
using ObleTia.TradeStudio.Base;
using ObleTia.TradeStudio.Tools.Utility;

namespace ObleTia.TradeStudio
{
	/// <summary>
	/// The diary: the notes of a chosen day, each with the chart states attached to it.
	/// </summary>
	public class Diary : Form
	{
		private DateTimePicker dateChooser;
		private DataGridView gridNotes;
		private Panel panelNew;
		private Label labelSubject;
		private TextBox textSubject;
		private Label labelType;
		private TextBox textType;
		private Label labelAttach;
		private ComboBox comboAttach;
		private Button buttonAdd;
		private DatasetTradeStudio _ds;
		/// <summary>
		/// Computes header, rows, column widths and row heights for a date; RebuildDiary copies
		/// them into the grid.
		/// </summary>
		private DiaryBuilder _builder = new DiaryBuilder();

		public event AttachClickedEventHandler AttachClicked;

		public Diary()
		{
			InitializeComponent();
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.dateChooser = new System.Windows.Forms.DateTimePicker();
			this.gridNotes = new System.Windows.Forms.DataGridView();
			this.panelNew = new System.Windows.Forms.Panel();
			this.labelSubject = new System.Windows.Forms.Label();
			this.textSubject = new System.Windows.Forms.TextBox();
			this.labelType = new System.Windows.Forms.Label();
			this.textType = new System.Windows.Forms.TextBox();
			this.labelAttach = new System.Windows.Forms.Label();
			this.comboAttach = new System.Windows.Forms.ComboBox();
			this.buttonAdd = new System.Windows.Forms.Button();
			this.panelNew.SuspendLayout();
			this.SuspendLayout();
			// 
			// dateChooser
			// 
			this.dateChooser.Dock = System.Windows.Forms.DockStyle.Top;
			this.dateChooser.Name = "dateChooser";
			this.dateChooser.TabIndex = 0;
			this.dateChooser.ValueChanged += new System.EventHandler(this.dateChooser_ValueChanged);
			// 
			// gridNotes
			// 
			this.gridNotes.AllowUserToAddRows = false;
			this.gridNotes.AllowUserToDeleteRows = false;
			this.gridNotes.Dock = System.Windows.Forms.DockStyle.Fill;
			this.gridNotes.Name = "gridNotes";
			this.gridNotes.ReadOnly = true;
			this.gridNotes.RowHeadersVisible = false;
			this.gridNotes.TabIndex = 1;
			this.gridNotes.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.gridNotes_CellClick);
			// 
			// panelNew
			// 
			this.panelNew.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.labelSubject, this.textSubject, this.labelType, this.textType,
				this.labelAttach, this.comboAttach, this.buttonAdd});
			this.panelNew.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panelNew.Name = "panelNew";
			this.panelNew.Size = new System.Drawing.Size(560, 64);
			this.panelNew.TabIndex = 2;
			// 
			// labelSubject
			// 
			this.labelSubject.Location = new System.Drawing.Point(8, 8);
			this.labelSubject.Size = new System.Drawing.Size(60, 20);
			this.labelSubject.Text = "Subject";
			// 
			// textSubject
			// 
			this.textSubject.Location = new System.Drawing.Point(72, 6);
			this.textSubject.Name = "textSubject";
			this.textSubject.Size = new System.Drawing.Size(200, 20);
			this.textSubject.TabIndex = 0;
			// 
			// labelType
			// 
			this.labelType.Location = new System.Drawing.Point(280, 8);
			this.labelType.Size = new System.Drawing.Size(60, 20);
			this.labelType.Text = "Note type";
			// 
			// textType
			// 
			this.textType.Location = new System.Drawing.Point(344, 6);
			this.textType.Name = "textType";
			this.textType.Size = new System.Drawing.Size(120, 20);
			this.textType.TabIndex = 1;
			// 
			// labelAttach
			// 
			this.labelAttach.Location = new System.Drawing.Point(8, 36);
			this.labelAttach.Size = new System.Drawing.Size(60, 20);
			this.labelAttach.Text = "Chart";
			// 
			// comboAttach
			// 
			this.comboAttach.DisplayMember = "Text";
			this.comboAttach.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboAttach.Location = new System.Drawing.Point(72, 34);
			this.comboAttach.Name = "comboAttach";
			this.comboAttach.Size = new System.Drawing.Size(200, 21);
			this.comboAttach.TabIndex = 2;
			// 
			// buttonAdd
			// 
			this.buttonAdd.Location = new System.Drawing.Point(344, 32);
			this.buttonAdd.Name = "buttonAdd";
			this.buttonAdd.Size = new System.Drawing.Size(120, 24);
			this.buttonAdd.TabIndex = 3;
			this.buttonAdd.Text = "Add note";
			this.buttonAdd.Click += new System.EventHandler(this.buttonAdd_Click);
			// 
			// Diary
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(560, 320);
			this.Controls.Add(this.gridNotes);
			this.Controls.Add(this.panelNew);
			this.Controls.Add(this.dateChooser);
			this.Name = "Diary";
			this.Text = "Diary";
			this.panelNew.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		public DatasetTradeStudio DatasetTradeStudio
		{
			get { return _ds; }
			set
			{
				_ds = value;
				_builder.DS = value;
				RebuildDiary();
			}
		}

		/// <summary>
		/// The open documents; the chart documents among them can be attached to a new note.
		/// </summary>
		public ArrayList OpenDocuments
		{
			set
			{
				comboAttach.Items.Clear();
				// The empty first item means no attachment: it fails the TradeDoc cast in
				// buttonAdd_Click, so no attachment is saved.
				comboAttach.Items.Add("");
				foreach (Form form in value)
					if (form is TradeDoc)
						comboAttach.Items.Add(form);
				comboAttach.SelectedIndex = 0;
			}
		}

		/// <summary>
		/// Entry 0 of HeaderInfo gives the column titles, and ColWidths gives the width for each
		/// column index. Each cell keeps its DiaryCell in Tag, which gridNotes_CellClick reads
		/// back.
		/// </summary>
		private void RebuildDiary()
		{
			_builder.RebuildDiary(dateChooser.Value);
			gridNotes.Rows.Clear();
			gridNotes.Columns.Clear();
			ArrayList header = (ArrayList)_builder.HeaderInfo[0];
			for (int i = 0; i < header.Count; i++)
			{
				int col = gridNotes.Columns.Add("col" + i, ((DiaryBuilder.DiaryCell)header[i]).CellText);
				gridNotes.Columns[col].Width = (int)_builder.ColWidths[i];
			}
			// Starting at 1 leaves out RowInfo's entry 0, so builder row r becomes grid row r-1
			// and RowHeights is indexed with the same r.
			for (int r = 1; r < _builder.RowInfo.Count; r++)
			{
				ArrayList cells = (ArrayList)_builder.RowInfo[r];
				DataGridViewRow row = gridNotes.Rows[gridNotes.Rows.Add()];
				row.Height = (int)_builder.RowHeights[r];
				for (int i = 0; i < cells.Count; i++)
				{
					row.Cells[i].Value = ((DiaryBuilder.DiaryCell)cells[i]).CellText;
					row.Cells[i].Tag = cells[i];
				}
			}
		}

		private void dateChooser_ValueChanged(object sender, EventArgs e)
		{
			RebuildDiary();
		}

		private void buttonAdd_Click(object sender, EventArgs e)
		{
			try
			{
				Guid diaGUID = Guid.NewGuid();
				// The note gets the chosen date plus the current time of day, so a note added at
				// 14:30:05 carries that time on the picked day.
				_ds.tblDiary.Rows.Add(diaGUID, dateChooser.Value.Date + DateTime.Now.TimeOfDay, textSubject.Text, textType.Text);
				TradeDoc doc = comboAttach.SelectedItem as TradeDoc;
				if (doc != null)
				{
					AttachInfo info = new AttachInfo(doc.Text);
					// The chart's state is serialized and saved under the AttachInfo's GUID before
					// the attachments row links that GUID to the new note.
					info.Attach = TradeDocState.SerializeDocState(doc.DocState);
					info.Save();
					_ds.tblAttachments.Rows.Add(info.AttGuid, diaGUID, info.Name);
				}
				// Only the subject is cleared; the note type stays for the next note.
				textSubject.Text = "";
				RebuildDiary();
			}
			catch (Exception ex)
			{
				// Failures are written to the trace, and the user gets no message.
				TraceFormatter.TraceUnhandled(ex);
			}
		}

		private void gridNotes_CellClick(object sender, DataGridViewCellEventArgs e)
		{
			try
			{
				if (e.RowIndex < 0 || e.ColumnIndex < 0)
					return;
				// Tag holds the builder's DiaryCell; clicks on anything but an Attachment cell are
				// ignored.
				DiaryBuilder.DiaryCell cell = gridNotes.Rows[e.RowIndex].Cells[e.ColumnIndex].Tag as DiaryBuilder.DiaryCell;
				if (cell == null || cell.cellType != DiaryBuilder.DiaryCell.CellType.Attachment)
					return;
				// The cell's GuidId is looked up as a tblDiary key. Each attachment row under that
				// note raises its own AttachClicked, so a note with two charts opens two.
				foreach (DataRow att in _ds.tblDiary.Rows.Find(cell.GuidId).GetChildRows("tblDiarytblAttachments"))
				{
					AttachInfo info = new AttachInfo((Guid)att["attGUID"]);
					if (AttachClicked != null)
						AttachClicked(this, new AttachClickedEventArgs(TradeDocState.DeserializeDocState(info.Attach)));
				}
			}
			catch (Exception ex)
			{
				TraceFormatter.TraceUnhandled(ex);
			}
		}
	}
}
