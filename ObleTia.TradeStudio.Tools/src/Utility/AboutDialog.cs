using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace ObleTia.TradeStudio.Tools.Utility
{
	public class AboutDialog : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label labelInfo;
		private System.Windows.Forms.Label labelCopyright;
		private System.Windows.Forms.Label labelVersionCaption;
		private System.Windows.Forms.Label labelVersion;
		private System.Windows.Forms.Button buttonOK;
		private System.ComponentModel.Container components = null;

		public AboutDialog()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Nothing is stored besides the label, so set the values before showing the dialog; the
		/// getter returns whatever the label shows.
		/// </summary>
		public string Info
		{
			get { return labelInfo.Text; }
			set { labelInfo.Text = value; }
		}

		public string Copyright
		{
			get { return labelCopyright.Text; }
			set { labelCopyright.Text = value; }
		}

		/// <summary>
		/// Goes beside the fixed "Version:" caption; the text is shown as given, without
		/// formatting.
		/// </summary>
		public string Version
		{
			get { return labelVersion.Text; }
			set { labelVersion.Text = value; }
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
			this.labelInfo = new System.Windows.Forms.Label();
			this.labelCopyright = new System.Windows.Forms.Label();
			this.labelVersionCaption = new System.Windows.Forms.Label();
			this.labelVersion = new System.Windows.Forms.Label();
			this.buttonOK = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// labelInfo
			// 
			this.labelInfo.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelInfo.Location = new System.Drawing.Point(16, 16);
			this.labelInfo.Name = "labelInfo";
			this.labelInfo.Size = new System.Drawing.Size(288, 24);
			this.labelInfo.TabIndex = 0;
			// 
			// labelVersionCaption
			// 
			this.labelVersionCaption.Location = new System.Drawing.Point(16, 48);
			this.labelVersionCaption.Name = "labelVersionCaption";
			this.labelVersionCaption.Size = new System.Drawing.Size(56, 16);
			this.labelVersionCaption.TabIndex = 1;
			this.labelVersionCaption.Text = "Version:";
			// 
			// labelVersion
			// 
			this.labelVersion.Location = new System.Drawing.Point(72, 48);
			this.labelVersion.Name = "labelVersion";
			this.labelVersion.Size = new System.Drawing.Size(232, 16);
			this.labelVersion.TabIndex = 2;
			// 
			// labelCopyright
			// 
			this.labelCopyright.Location = new System.Drawing.Point(16, 72);
			this.labelCopyright.Name = "labelCopyright";
			this.labelCopyright.Size = new System.Drawing.Size(288, 16);
			this.labelCopyright.TabIndex = 3;
			// 
			// buttonOK
			// 
			this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonOK.Location = new System.Drawing.Point(229, 104);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(75, 23);
			this.buttonOK.TabIndex = 4;
			this.buttonOK.Text = "OK";
			// 
			// AboutDialog
			// 
			this.AcceptButton = this.buttonOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.buttonOK;
			this.ClientSize = new System.Drawing.Size(320, 141);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.labelCopyright);
			this.Controls.Add(this.labelVersion);
			this.Controls.Add(this.labelVersionCaption);
			this.Controls.Add(this.labelInfo);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "AboutDialog";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "About";
			this.ResumeLayout(false);

		}
		#endregion
	}
}
