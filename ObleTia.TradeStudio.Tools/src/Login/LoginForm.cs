/*
 * Collects a login name and password. After the forgot-password link switches it over, it collects
 * an e-mail address instead. The e-mail label and box sit hidden at the password fields' position,
 * so the switch swaps one pair for the other in place. Result starts as Cancel and becomes Success
 * or Restore only when OK is clicked, so closing any other way reports Cancel. The text properties
 * are meant to be read after ShowDialog returns.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace ObleTia.TradeStudio.Tools.Login
{
	public class LoginForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label labelLogin;
		private System.Windows.Forms.TextBox textBoxLogin;
		private System.Windows.Forms.Label labelPassword;
		private System.Windows.Forms.TextBox textBoxPassword;
		private System.Windows.Forms.Label labelEmail;
		private System.Windows.Forms.TextBox textBoxEmail;
		private System.Windows.Forms.LinkLabel linkLabelForgot;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonCancel;
		private System.ComponentModel.Container components = null;
		private LoginFormResult _result = LoginFormResult.Cancel;

		public LoginForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		public LoginFormResult Result
		{
			get { return _result; }
		}

		public string LoginName
		{
			get { return textBoxLogin.Text; }
		}

		public string Password
		{
			get { return textBoxPassword.Text; }
		}

		public string Email
		{
			get { return textBoxEmail.Text; }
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
			this.labelLogin = new System.Windows.Forms.Label();
			this.textBoxLogin = new System.Windows.Forms.TextBox();
			this.labelPassword = new System.Windows.Forms.Label();
			this.textBoxPassword = new System.Windows.Forms.TextBox();
			this.labelEmail = new System.Windows.Forms.Label();
			this.textBoxEmail = new System.Windows.Forms.TextBox();
			this.linkLabelForgot = new System.Windows.Forms.LinkLabel();
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// labelLogin
			// 
			this.labelLogin.Location = new System.Drawing.Point(16, 18);
			this.labelLogin.Name = "labelLogin";
			this.labelLogin.Size = new System.Drawing.Size(80, 16);
			this.labelLogin.TabIndex = 0;
			this.labelLogin.Text = "Login:";
			// 
			// textBoxLogin
			// 
			this.textBoxLogin.Location = new System.Drawing.Point(104, 16);
			this.textBoxLogin.Name = "textBoxLogin";
			this.textBoxLogin.Size = new System.Drawing.Size(200, 20);
			this.textBoxLogin.TabIndex = 1;
			// 
			// labelPassword
			// 
			this.labelPassword.Location = new System.Drawing.Point(16, 46);
			this.labelPassword.Name = "labelPassword";
			this.labelPassword.Size = new System.Drawing.Size(80, 16);
			this.labelPassword.TabIndex = 2;
			this.labelPassword.Text = "Password:";
			// 
			// textBoxPassword
			// 
			this.textBoxPassword.Location = new System.Drawing.Point(104, 44);
			this.textBoxPassword.Name = "textBoxPassword";
			this.textBoxPassword.PasswordChar = '*';
			this.textBoxPassword.Size = new System.Drawing.Size(200, 20);
			this.textBoxPassword.TabIndex = 3;
			// 
			// labelEmail
			// 
			this.labelEmail.Location = new System.Drawing.Point(16, 46);
			this.labelEmail.Name = "labelEmail";
			this.labelEmail.Size = new System.Drawing.Size(80, 16);
			this.labelEmail.TabIndex = 4;
			this.labelEmail.Text = "E-mail:";
			this.labelEmail.Visible = false;
			// 
			// textBoxEmail
			// 
			this.textBoxEmail.Location = new System.Drawing.Point(104, 44);
			this.textBoxEmail.Name = "textBoxEmail";
			this.textBoxEmail.Size = new System.Drawing.Size(200, 20);
			this.textBoxEmail.TabIndex = 5;
			this.textBoxEmail.Visible = false;
			// 
			// linkLabelForgot
			// 
			this.linkLabelForgot.Location = new System.Drawing.Point(104, 72);
			this.linkLabelForgot.Name = "linkLabelForgot";
			this.linkLabelForgot.Size = new System.Drawing.Size(200, 16);
			this.linkLabelForgot.TabIndex = 6;
			this.linkLabelForgot.TabStop = true;
			this.linkLabelForgot.Text = "Forgot password?";
			this.linkLabelForgot.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelForgot_LinkClicked);
			// 
			// buttonOK
			// 
			this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonOK.Location = new System.Drawing.Point(148, 104);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(75, 23);
			this.buttonOK.TabIndex = 7;
			this.buttonOK.Text = "OK";
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(229, 104);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(75, 23);
			this.buttonCancel.TabIndex = 8;
			this.buttonCancel.Text = "Cancel";
			// 
			// LoginForm
			// 
			this.AcceptButton = this.buttonOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(320, 141);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.linkLabelForgot);
			this.Controls.Add(this.textBoxEmail);
			this.Controls.Add(this.labelEmail);
			this.Controls.Add(this.textBoxPassword);
			this.Controls.Add(this.labelPassword);
			this.Controls.Add(this.textBoxLogin);
			this.Controls.Add(this.labelLogin);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "LoginForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Sign in to Trade Studio";
			this.ResumeLayout(false);

		}
		#endregion

		private void linkLabelForgot_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			// The link is hidden too, so the form switches once; nothing here switches it back to
			// login mode.
			labelPassword.Visible = textBoxPassword.Visible = linkLabelForgot.Visible = false;
			labelEmail.Visible = textBoxEmail.Visible = true;
			Text = "Restore password";
			textBoxEmail.Focus();
		}

		private void buttonOK_Click(object sender, System.EventArgs e)
		{
			// The e-mail box's visibility is the only record of which mode the form is in; the
			// login name is still sent along with a restore.
			_result = textBoxEmail.Visible ? LoginFormResult.Restore : LoginFormResult.Success;
		}
	}
}
