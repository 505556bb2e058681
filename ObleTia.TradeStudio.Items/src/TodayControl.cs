/*
 * Provides a panel with a caption bar that can collapse to the bar's height and expand again.
 * Clicking the small switch label flips the minimized property, which saves the current height
 * before shrinking, swaps the switch image and later restores that height. While collapsed, the
 * SizeChanged handler pins the height to the caption bar's bottom edge. Derived controls reach the
 * caption label, the Edit button and the content panel through protected fields.
 */
using System;
using System.Resources;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace ObleTia.TradeStudio.Items
{
	public class TodayControl : System.Windows.Forms.UserControl
	{
        protected System.Windows.Forms.Label labelCapition;
        protected System.Windows.Forms.Button buttonEdit;
        private System.Windows.Forms.Label labelSwitch;
        private System.Windows.Forms.ImageList imageList;
        private System.Windows.Forms.Panel panelTop;
        private System.ComponentModel.IContainer components;
        protected bool _minimized;
        /// <summary>
        /// Docked to fill the area below the caption bar, so collapsing hides it by shrinking the
        /// control.
        /// </summary>
        protected System.Windows.Forms.Panel panelMain;
        /// <summary>
        /// Height to return to on expand; it is written only at construction and when collapsing.
        /// </summary>
        private int restoreHeight;

		public TodayControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
            _minimized = false;
            // Height is the designer size here, so expanding before any collapse restores it.
            restoreHeight = Height;
		}

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if(components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

		#region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            ResourceManager resources = new System.Resources.ResourceManager(typeof(TodayControl));
            this.labelCapition = new System.Windows.Forms.Label();
            this.panelTop = new System.Windows.Forms.Panel();
            this.buttonEdit = new System.Windows.Forms.Button();
            this.labelSwitch = new System.Windows.Forms.Label();
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.panelMain = new System.Windows.Forms.Panel();
            this.panelTop.SuspendLayout();
            this.SuspendLayout();
            // 
            // labelCapition
            // 
            this.labelCapition.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.labelCapition.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.labelCapition.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
            this.labelCapition.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.labelCapition.Location = new System.Drawing.Point(24, 0);
            this.labelCapition.Name = "labelCapition";
            this.labelCapition.Size = new System.Drawing.Size(176, 23);
            this.labelCapition.TabIndex = 0;
            this.labelCapition.Text = "Capition";
            this.labelCapition.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // panelTop
            // 
            this.panelTop.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.panelTop.Controls.Add(this.buttonEdit);
            this.panelTop.Controls.Add(this.labelSwitch);
            this.panelTop.Controls.Add(this.labelCapition);
            this.panelTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelTop.Location = new System.Drawing.Point(0, 0);
            this.panelTop.Name = "panelTop";
            this.panelTop.Size = new System.Drawing.Size(264, 24);
            this.panelTop.TabIndex = 1;
            // 
            // buttonEdit
            // 
            this.buttonEdit.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
            this.buttonEdit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonEdit.BackColor = System.Drawing.SystemColors.Control;
            this.buttonEdit.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.buttonEdit.Font = new System.Drawing.Font("Verdana", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.buttonEdit.Location = new System.Drawing.Point(197, 4);
            this.buttonEdit.Name = "buttonEdit";
            this.buttonEdit.Size = new System.Drawing.Size(37, 16);
            this.buttonEdit.TabIndex = 1;
            this.buttonEdit.TabStop = false;
            this.buttonEdit.Text = "Edit";
            // 
            // labelSwitch
            // 
            this.labelSwitch.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelSwitch.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.labelSwitch.ForeColor = System.Drawing.SystemColors.ControlText;
            this.labelSwitch.ImageIndex = 0;
            this.labelSwitch.ImageList = this.imageList;
            this.labelSwitch.Location = new System.Drawing.Point(242, 7);
            this.labelSwitch.Name = "labelSwitch";
            this.labelSwitch.Size = new System.Drawing.Size(13, 7);
            this.labelSwitch.TabIndex = 2;
            this.labelSwitch.Click += new System.EventHandler(this.labelSwitch_Click);
            // 
            // imageList
            // 
            this.imageList.ImageSize = new System.Drawing.Size(13, 7);
            this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
            this.imageList.TransparentColor = System.Drawing.Color.Aqua;
            // 
            // panelMain
            // 
            this.panelMain.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.panelMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelMain.Location = new System.Drawing.Point(0, 24);
            this.panelMain.Name = "panelMain";
            this.panelMain.Size = new System.Drawing.Size(264, 232);
            this.panelMain.TabIndex = 2;
            // 
            // TodayControl
            // 
            this.Controls.Add(this.panelMain);
            this.Controls.Add(this.panelTop);
            this.Name = "TodayControl";
            this.Size = new System.Drawing.Size(264, 256);
            this.SizeChanged += new System.EventHandler(this.TodayControl_SizeChanged);
            this.panelTop.ResumeLayout(false);
            this.ResumeLayout(false);

        }
		#endregion

        private void labelSwitch_Click(object sender, System.EventArgs e)
        {
            // Goes through the property rather than the field, so the height and switch image
            // change together with the flag.
            minimized = !_minimized;
        }

        /// <summary>
        /// Keeps the control at caption height while it is collapsed, even if a layout or the user
        /// resizes it. Setting it here does not loop, since the height then already matches.
        /// </summary>
        private void TodayControl_SizeChanged(object sender, System.EventArgs e)
        {
            if (_minimized)
                this.Height = panelTop.Height + panelTop.Top;
        }

        public bool minimized
        {
            get { return _minimized; }
            set
            {
                // Collapsing twice returns early; otherwise restoreHeight would be overwritten
                // with the collapsed height of 24 and expanding could not grow back.
                if (value && _minimized)
                    return;
                _minimized = value;
                if (_minimized)
                {
                    // Saved before shrinking so that expanding can return to the earlier height.
                    restoreHeight = Height;
                    // The collapsed height is the bottom edge of the caption bar: 0 + 24 = 24
                    // pixels with the designer layout.
                    this.Height = panelTop.Height + panelTop.Top;
                    // Image 1 marks the collapsed state and image 0 the expanded one.
                    labelSwitch.ImageIndex = 1;
                }
                else
                {
                    this.Height = restoreHeight;
                    labelSwitch.ImageIndex = 0;
                }
            }

        }
	}
}
