/*
 * Runs a three-page licence dialog: sign in, register and confirmation. The pages are panels
 * stacked at the same spot, and ShowPage shows one and sets the Enter button for it. Signing in
 * calls Login on the shared service and closes the form with OK on success. Register loads the
 * country list once, then RegisterUser; on success it copies the new login into the sign-in box
 * and shows the confirmation page, whose button returns to sign-in. Any exception from the service
 * is traced and reported as a server error, and the current page stays open.
 */
using System;
using System.Data;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using ObleTia.TradeStudio.Base;
using ObleTia.TradeStudio.Base.LicenseWebService;
using ObleTia.TradeStudio.Tools.Utility;

namespace ObleTia.TradeStudio.Tools.Licensing
{
	public class LicenseFetchForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Panel panelLogin;
		private System.Windows.Forms.Panel panelRegister;
		private System.Windows.Forms.Panel panelConfirm;
		private System.Windows.Forms.Label labelLoginTitle;
		private System.Windows.Forms.Label labelLoginText;
		private System.Windows.Forms.Label labelLogin;
		private System.Windows.Forms.TextBox textBoxLogin;
		private System.Windows.Forms.Label labelPassword;
		private System.Windows.Forms.TextBox textBoxPassword;
		private System.Windows.Forms.Button buttonLogin;
		private System.Windows.Forms.Label labelNoAccount;
		private System.Windows.Forms.Button buttonRegister;
		private System.Windows.Forms.Label labelRegisterTitle;
		private System.Windows.Forms.Label labelFirstName;
		private System.Windows.Forms.TextBox textBoxFirstName;
		private System.Windows.Forms.Label labelLastName;
		private System.Windows.Forms.TextBox textBoxLastName;
		private System.Windows.Forms.Label labelFullName;
		private System.Windows.Forms.TextBox textBoxFullName;
		private System.Windows.Forms.Label labelEmail;
		private System.Windows.Forms.TextBox textBoxEmail;
		private System.Windows.Forms.Label labelRegLogin;
		private System.Windows.Forms.TextBox textBoxRegLogin;
		private System.Windows.Forms.Label labelRegPassword;
		private System.Windows.Forms.TextBox textBoxRegPassword;
		private System.Windows.Forms.Label labelAddress1;
		private System.Windows.Forms.TextBox textBoxAddress1;
		private System.Windows.Forms.Label labelAddress2;
		private System.Windows.Forms.TextBox textBoxAddress2;
		private System.Windows.Forms.Label labelCity;
		private System.Windows.Forms.TextBox textBoxCity;
		private System.Windows.Forms.Label labelState;
		private System.Windows.Forms.TextBox textBoxState;
		private System.Windows.Forms.Label labelCountry;
		private System.Windows.Forms.ComboBox comboBoxCountry;
		private System.Windows.Forms.CheckBox checkBoxSiteNews;
		private System.Windows.Forms.Button buttonBack;
		private System.Windows.Forms.Button buttonDoRegister;
		private System.Windows.Forms.Label labelConfirmTitle;
		private System.Windows.Forms.Label labelConfirmText;
		private System.Windows.Forms.Button buttonSignIn;
		private System.Windows.Forms.Button buttonCancel;
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Created once in the constructor and used by every handler.
		/// </summary>
		private Service _service;

		public LicenseFetchForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			_service = new Service();
			// All three panels start visible at the same location, so one page must be chosen
			// before the form is shown.
			ShowPage(LicenseWizardPage.LoginPage);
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
			this.panelLogin = new System.Windows.Forms.Panel();
			this.panelRegister = new System.Windows.Forms.Panel();
			this.panelConfirm = new System.Windows.Forms.Panel();
			this.labelLoginTitle = new System.Windows.Forms.Label();
			this.labelLoginText = new System.Windows.Forms.Label();
			this.labelLogin = new System.Windows.Forms.Label();
			this.textBoxLogin = new System.Windows.Forms.TextBox();
			this.labelPassword = new System.Windows.Forms.Label();
			this.textBoxPassword = new System.Windows.Forms.TextBox();
			this.buttonLogin = new System.Windows.Forms.Button();
			this.labelNoAccount = new System.Windows.Forms.Label();
			this.buttonRegister = new System.Windows.Forms.Button();
			this.labelRegisterTitle = new System.Windows.Forms.Label();
			this.labelFirstName = new System.Windows.Forms.Label();
			this.textBoxFirstName = new System.Windows.Forms.TextBox();
			this.labelLastName = new System.Windows.Forms.Label();
			this.textBoxLastName = new System.Windows.Forms.TextBox();
			this.labelFullName = new System.Windows.Forms.Label();
			this.textBoxFullName = new System.Windows.Forms.TextBox();
			this.labelEmail = new System.Windows.Forms.Label();
			this.textBoxEmail = new System.Windows.Forms.TextBox();
			this.labelRegLogin = new System.Windows.Forms.Label();
			this.textBoxRegLogin = new System.Windows.Forms.TextBox();
			this.labelRegPassword = new System.Windows.Forms.Label();
			this.textBoxRegPassword = new System.Windows.Forms.TextBox();
			this.labelAddress1 = new System.Windows.Forms.Label();
			this.textBoxAddress1 = new System.Windows.Forms.TextBox();
			this.labelAddress2 = new System.Windows.Forms.Label();
			this.textBoxAddress2 = new System.Windows.Forms.TextBox();
			this.labelCity = new System.Windows.Forms.Label();
			this.textBoxCity = new System.Windows.Forms.TextBox();
			this.labelState = new System.Windows.Forms.Label();
			this.textBoxState = new System.Windows.Forms.TextBox();
			this.labelCountry = new System.Windows.Forms.Label();
			this.comboBoxCountry = new System.Windows.Forms.ComboBox();
			this.checkBoxSiteNews = new System.Windows.Forms.CheckBox();
			this.buttonBack = new System.Windows.Forms.Button();
			this.buttonDoRegister = new System.Windows.Forms.Button();
			this.labelConfirmTitle = new System.Windows.Forms.Label();
			this.labelConfirmText = new System.Windows.Forms.Label();
			this.buttonSignIn = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.panelLogin.SuspendLayout();
			this.panelRegister.SuspendLayout();
			this.panelConfirm.SuspendLayout();
			this.SuspendLayout();
			// 
			// panelLogin
			// 
			this.panelLogin.Controls.Add(this.buttonRegister);
			this.panelLogin.Controls.Add(this.labelNoAccount);
			this.panelLogin.Controls.Add(this.buttonLogin);
			this.panelLogin.Controls.Add(this.textBoxPassword);
			this.panelLogin.Controls.Add(this.labelPassword);
			this.panelLogin.Controls.Add(this.textBoxLogin);
			this.panelLogin.Controls.Add(this.labelLogin);
			this.panelLogin.Controls.Add(this.labelLoginText);
			this.panelLogin.Controls.Add(this.labelLoginTitle);
			this.panelLogin.Location = new System.Drawing.Point(0, 0);
			this.panelLogin.Name = "panelLogin";
			this.panelLogin.Size = new System.Drawing.Size(392, 400);
			this.panelLogin.TabIndex = 0;
			// 
			// labelLoginTitle
			// 
			this.labelLoginTitle.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelLoginTitle.Location = new System.Drawing.Point(16, 16);
			this.labelLoginTitle.Name = "labelLoginTitle";
			this.labelLoginTitle.Size = new System.Drawing.Size(360, 20);
			this.labelLoginTitle.TabIndex = 0;
			this.labelLoginTitle.Text = "Sign in";
			// 
			// labelLoginText
			// 
			this.labelLoginText.Location = new System.Drawing.Point(16, 44);
			this.labelLoginText.Name = "labelLoginText";
			this.labelLoginText.Size = new System.Drawing.Size(360, 44);
			this.labelLoginText.TabIndex = 1;
			this.labelLoginText.Text = "Sign in with your Trade Studio account to obtain the licence for this computer.";
			// 
			// labelLogin
			// 
			this.labelLogin.Location = new System.Drawing.Point(16, 100);
			this.labelLogin.Name = "labelLogin";
			this.labelLogin.Size = new System.Drawing.Size(88, 16);
			this.labelLogin.TabIndex = 2;
			this.labelLogin.Text = "Login:";
			// 
			// textBoxLogin
			// 
			this.textBoxLogin.Location = new System.Drawing.Point(112, 98);
			this.textBoxLogin.Name = "textBoxLogin";
			this.textBoxLogin.Size = new System.Drawing.Size(200, 20);
			this.textBoxLogin.TabIndex = 3;
			// 
			// labelPassword
			// 
			this.labelPassword.Location = new System.Drawing.Point(16, 128);
			this.labelPassword.Name = "labelPassword";
			this.labelPassword.Size = new System.Drawing.Size(88, 16);
			this.labelPassword.TabIndex = 4;
			this.labelPassword.Text = "Password:";
			// 
			// textBoxPassword
			// 
			this.textBoxPassword.Location = new System.Drawing.Point(112, 126);
			this.textBoxPassword.Name = "textBoxPassword";
			this.textBoxPassword.Size = new System.Drawing.Size(200, 20);
			this.textBoxPassword.TabIndex = 5;
			this.textBoxPassword.PasswordChar = '*';
			// 
			// buttonLogin
			// 
			this.buttonLogin.Location = new System.Drawing.Point(112, 160);
			this.buttonLogin.Name = "buttonLogin";
			this.buttonLogin.Size = new System.Drawing.Size(96, 23);
			this.buttonLogin.TabIndex = 6;
			this.buttonLogin.Text = "Sign in";
			this.buttonLogin.Click += new System.EventHandler(this.buttonLogin_Click);
			// 
			// labelNoAccount
			// 
			this.labelNoAccount.Location = new System.Drawing.Point(16, 216);
			this.labelNoAccount.Name = "labelNoAccount";
			this.labelNoAccount.Size = new System.Drawing.Size(360, 16);
			this.labelNoAccount.TabIndex = 7;
			this.labelNoAccount.Text = "No account yet? Register one.";
			// 
			// buttonRegister
			// 
			this.buttonRegister.Location = new System.Drawing.Point(16, 236);
			this.buttonRegister.Name = "buttonRegister";
			this.buttonRegister.Size = new System.Drawing.Size(96, 23);
			this.buttonRegister.TabIndex = 8;
			this.buttonRegister.Text = "Register...";
			this.buttonRegister.Click += new System.EventHandler(this.buttonRegister_Click);
			// 
			// panelRegister
			// 
			this.panelRegister.Controls.Add(this.buttonDoRegister);
			this.panelRegister.Controls.Add(this.buttonBack);
			this.panelRegister.Controls.Add(this.checkBoxSiteNews);
			this.panelRegister.Controls.Add(this.comboBoxCountry);
			this.panelRegister.Controls.Add(this.labelCountry);
			this.panelRegister.Controls.Add(this.textBoxState);
			this.panelRegister.Controls.Add(this.labelState);
			this.panelRegister.Controls.Add(this.textBoxCity);
			this.panelRegister.Controls.Add(this.labelCity);
			this.panelRegister.Controls.Add(this.textBoxAddress2);
			this.panelRegister.Controls.Add(this.labelAddress2);
			this.panelRegister.Controls.Add(this.textBoxAddress1);
			this.panelRegister.Controls.Add(this.labelAddress1);
			this.panelRegister.Controls.Add(this.textBoxRegPassword);
			this.panelRegister.Controls.Add(this.labelRegPassword);
			this.panelRegister.Controls.Add(this.textBoxRegLogin);
			this.panelRegister.Controls.Add(this.labelRegLogin);
			this.panelRegister.Controls.Add(this.textBoxEmail);
			this.panelRegister.Controls.Add(this.labelEmail);
			this.panelRegister.Controls.Add(this.textBoxFullName);
			this.panelRegister.Controls.Add(this.labelFullName);
			this.panelRegister.Controls.Add(this.textBoxLastName);
			this.panelRegister.Controls.Add(this.labelLastName);
			this.panelRegister.Controls.Add(this.textBoxFirstName);
			this.panelRegister.Controls.Add(this.labelFirstName);
			this.panelRegister.Controls.Add(this.labelRegisterTitle);
			this.panelRegister.Location = new System.Drawing.Point(0, 0);
			this.panelRegister.Name = "panelRegister";
			this.panelRegister.Size = new System.Drawing.Size(392, 400);
			this.panelRegister.TabIndex = 1;
			// 
			// labelRegisterTitle
			// 
			this.labelRegisterTitle.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelRegisterTitle.Location = new System.Drawing.Point(16, 16);
			this.labelRegisterTitle.Name = "labelRegisterTitle";
			this.labelRegisterTitle.Size = new System.Drawing.Size(360, 20);
			this.labelRegisterTitle.TabIndex = 0;
			this.labelRegisterTitle.Text = "Register";
			// 
			// labelFirstName
			// 
			this.labelFirstName.Location = new System.Drawing.Point(16, 50);
			this.labelFirstName.Name = "labelFirstName";
			this.labelFirstName.Size = new System.Drawing.Size(96, 16);
			this.labelFirstName.TabIndex = 1;
			this.labelFirstName.Text = "First name:";
			// 
			// textBoxFirstName
			// 
			this.textBoxFirstName.Location = new System.Drawing.Point(120, 48);
			this.textBoxFirstName.Name = "textBoxFirstName";
			this.textBoxFirstName.Size = new System.Drawing.Size(256, 20);
			this.textBoxFirstName.TabIndex = 2;
			// 
			// labelLastName
			// 
			this.labelLastName.Location = new System.Drawing.Point(16, 76);
			this.labelLastName.Name = "labelLastName";
			this.labelLastName.Size = new System.Drawing.Size(96, 16);
			this.labelLastName.TabIndex = 3;
			this.labelLastName.Text = "Last name:";
			// 
			// textBoxLastName
			// 
			this.textBoxLastName.Location = new System.Drawing.Point(120, 74);
			this.textBoxLastName.Name = "textBoxLastName";
			this.textBoxLastName.Size = new System.Drawing.Size(256, 20);
			this.textBoxLastName.TabIndex = 4;
			// 
			// labelFullName
			// 
			this.labelFullName.Location = new System.Drawing.Point(16, 102);
			this.labelFullName.Name = "labelFullName";
			this.labelFullName.Size = new System.Drawing.Size(96, 16);
			this.labelFullName.TabIndex = 5;
			this.labelFullName.Text = "Full name:";
			// 
			// textBoxFullName
			// 
			this.textBoxFullName.Location = new System.Drawing.Point(120, 100);
			this.textBoxFullName.Name = "textBoxFullName";
			this.textBoxFullName.Size = new System.Drawing.Size(256, 20);
			this.textBoxFullName.TabIndex = 6;
			// 
			// labelEmail
			// 
			this.labelEmail.Location = new System.Drawing.Point(16, 128);
			this.labelEmail.Name = "labelEmail";
			this.labelEmail.Size = new System.Drawing.Size(96, 16);
			this.labelEmail.TabIndex = 7;
			this.labelEmail.Text = "E-mail:";
			// 
			// textBoxEmail
			// 
			this.textBoxEmail.Location = new System.Drawing.Point(120, 126);
			this.textBoxEmail.Name = "textBoxEmail";
			this.textBoxEmail.Size = new System.Drawing.Size(256, 20);
			this.textBoxEmail.TabIndex = 8;
			// 
			// labelRegLogin
			// 
			this.labelRegLogin.Location = new System.Drawing.Point(16, 154);
			this.labelRegLogin.Name = "labelRegLogin";
			this.labelRegLogin.Size = new System.Drawing.Size(96, 16);
			this.labelRegLogin.TabIndex = 9;
			this.labelRegLogin.Text = "Login:";
			// 
			// textBoxRegLogin
			// 
			this.textBoxRegLogin.Location = new System.Drawing.Point(120, 152);
			this.textBoxRegLogin.Name = "textBoxRegLogin";
			this.textBoxRegLogin.Size = new System.Drawing.Size(256, 20);
			this.textBoxRegLogin.TabIndex = 10;
			// 
			// labelRegPassword
			// 
			this.labelRegPassword.Location = new System.Drawing.Point(16, 180);
			this.labelRegPassword.Name = "labelRegPassword";
			this.labelRegPassword.Size = new System.Drawing.Size(96, 16);
			this.labelRegPassword.TabIndex = 11;
			this.labelRegPassword.Text = "Password:";
			// 
			// textBoxRegPassword
			// 
			this.textBoxRegPassword.Location = new System.Drawing.Point(120, 178);
			this.textBoxRegPassword.Name = "textBoxRegPassword";
			this.textBoxRegPassword.Size = new System.Drawing.Size(256, 20);
			this.textBoxRegPassword.TabIndex = 12;
			this.textBoxRegPassword.PasswordChar = '*';
			// 
			// labelAddress1
			// 
			this.labelAddress1.Location = new System.Drawing.Point(16, 206);
			this.labelAddress1.Name = "labelAddress1";
			this.labelAddress1.Size = new System.Drawing.Size(96, 16);
			this.labelAddress1.TabIndex = 13;
			this.labelAddress1.Text = "Address 1:";
			// 
			// textBoxAddress1
			// 
			this.textBoxAddress1.Location = new System.Drawing.Point(120, 204);
			this.textBoxAddress1.Name = "textBoxAddress1";
			this.textBoxAddress1.Size = new System.Drawing.Size(256, 20);
			this.textBoxAddress1.TabIndex = 14;
			// 
			// labelAddress2
			// 
			this.labelAddress2.Location = new System.Drawing.Point(16, 232);
			this.labelAddress2.Name = "labelAddress2";
			this.labelAddress2.Size = new System.Drawing.Size(96, 16);
			this.labelAddress2.TabIndex = 15;
			this.labelAddress2.Text = "Address 2:";
			// 
			// textBoxAddress2
			// 
			this.textBoxAddress2.Location = new System.Drawing.Point(120, 230);
			this.textBoxAddress2.Name = "textBoxAddress2";
			this.textBoxAddress2.Size = new System.Drawing.Size(256, 20);
			this.textBoxAddress2.TabIndex = 16;
			// 
			// labelCity
			// 
			this.labelCity.Location = new System.Drawing.Point(16, 258);
			this.labelCity.Name = "labelCity";
			this.labelCity.Size = new System.Drawing.Size(96, 16);
			this.labelCity.TabIndex = 17;
			this.labelCity.Text = "City:";
			// 
			// textBoxCity
			// 
			this.textBoxCity.Location = new System.Drawing.Point(120, 256);
			this.textBoxCity.Name = "textBoxCity";
			this.textBoxCity.Size = new System.Drawing.Size(256, 20);
			this.textBoxCity.TabIndex = 18;
			// 
			// labelState
			// 
			this.labelState.Location = new System.Drawing.Point(16, 284);
			this.labelState.Name = "labelState";
			this.labelState.Size = new System.Drawing.Size(96, 16);
			this.labelState.TabIndex = 19;
			this.labelState.Text = "State:";
			// 
			// textBoxState
			// 
			this.textBoxState.Location = new System.Drawing.Point(120, 282);
			this.textBoxState.Name = "textBoxState";
			this.textBoxState.Size = new System.Drawing.Size(256, 20);
			this.textBoxState.TabIndex = 20;
			// 
			// labelCountry
			// 
			this.labelCountry.Location = new System.Drawing.Point(16, 310);
			this.labelCountry.Name = "labelCountry";
			this.labelCountry.Size = new System.Drawing.Size(96, 16);
			this.labelCountry.TabIndex = 21;
			this.labelCountry.Text = "Country:";
			// 
			// comboBoxCountry
			// 
			this.comboBoxCountry.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxCountry.Location = new System.Drawing.Point(120, 308);
			this.comboBoxCountry.Name = "comboBoxCountry";
			this.comboBoxCountry.Size = new System.Drawing.Size(256, 21);
			this.comboBoxCountry.TabIndex = 22;
			// 
			// checkBoxSiteNews
			// 
			this.checkBoxSiteNews.Location = new System.Drawing.Point(120, 336);
			this.checkBoxSiteNews.Name = "checkBoxSiteNews";
			this.checkBoxSiteNews.Size = new System.Drawing.Size(256, 20);
			this.checkBoxSiteNews.TabIndex = 23;
			this.checkBoxSiteNews.Text = "Send me Trade Studio news";
			// 
			// buttonBack
			// 
			this.buttonBack.Location = new System.Drawing.Point(120, 366);
			this.buttonBack.Name = "buttonBack";
			this.buttonBack.Size = new System.Drawing.Size(80, 23);
			this.buttonBack.TabIndex = 24;
			this.buttonBack.Text = "< Back";
			this.buttonBack.Click += new System.EventHandler(this.buttonBack_Click);
			// 
			// buttonDoRegister
			// 
			this.buttonDoRegister.Location = new System.Drawing.Point(208, 366);
			this.buttonDoRegister.Name = "buttonDoRegister";
			this.buttonDoRegister.Size = new System.Drawing.Size(80, 23);
			this.buttonDoRegister.TabIndex = 25;
			this.buttonDoRegister.Text = "Register";
			this.buttonDoRegister.Click += new System.EventHandler(this.buttonDoRegister_Click);
			// 
			// panelConfirm
			// 
			this.panelConfirm.Controls.Add(this.buttonSignIn);
			this.panelConfirm.Controls.Add(this.labelConfirmText);
			this.panelConfirm.Controls.Add(this.labelConfirmTitle);
			this.panelConfirm.Location = new System.Drawing.Point(0, 0);
			this.panelConfirm.Name = "panelConfirm";
			this.panelConfirm.Size = new System.Drawing.Size(392, 400);
			this.panelConfirm.TabIndex = 2;
			// 
			// labelConfirmTitle
			// 
			this.labelConfirmTitle.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelConfirmTitle.Location = new System.Drawing.Point(16, 16);
			this.labelConfirmTitle.Name = "labelConfirmTitle";
			this.labelConfirmTitle.Size = new System.Drawing.Size(360, 20);
			this.labelConfirmTitle.TabIndex = 0;
			this.labelConfirmTitle.Text = "Registration complete";
			// 
			// labelConfirmText
			// 
			this.labelConfirmText.Location = new System.Drawing.Point(16, 44);
			this.labelConfirmText.Name = "labelConfirmText";
			this.labelConfirmText.Size = new System.Drawing.Size(360, 44);
			this.labelConfirmText.TabIndex = 1;
			this.labelConfirmText.Text = "Your account has been registered. Sign in with your new login and password to obtain the licence.";
			// 
			// buttonSignIn
			// 
			this.buttonSignIn.Location = new System.Drawing.Point(16, 100);
			this.buttonSignIn.Name = "buttonSignIn";
			this.buttonSignIn.Size = new System.Drawing.Size(96, 23);
			this.buttonSignIn.TabIndex = 2;
			this.buttonSignIn.Text = "Sign in...";
			this.buttonSignIn.Click += new System.EventHandler(this.buttonSignIn_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(301, 408);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(75, 23);
			this.buttonCancel.TabIndex = 3;
			this.buttonCancel.Text = "Cancel";
			// 
			// LicenseFetchForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(392, 442);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.panelConfirm);
			this.Controls.Add(this.panelRegister);
			this.Controls.Add(this.panelLogin);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "LicenseFetchForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Trade Studio Licence";
			this.panelLogin.ResumeLayout(false);
			this.panelRegister.ResumeLayout(false);
			this.panelConfirm.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		private void ShowPage(LicenseWizardPage page)
		{
			// Exactly one of the three panels ends up visible.
			panelLogin.Visible = page == LicenseWizardPage.LoginPage;
			panelRegister.Visible = page == LicenseWizardPage.RegisterPage;
			panelConfirm.Visible = page == LicenseWizardPage.ConfirmPage;
			// AcceptButton makes Enter press the main button of the visible page; the default
			// branch covers the confirmation page.
			switch(page)
			{
				case LicenseWizardPage.LoginPage:
					AcceptButton = buttonLogin;
					break;
				case LicenseWizardPage.RegisterPage:
					AcceptButton = buttonDoRegister;
					break;
				default:
					AcceptButton = buttonSignIn;
					break;
			}
		}

		private void buttonLogin_Click(object sender, System.EventArgs e)
		{
			try
			{
				// Setting DialogResult closes the modal form with OK; any other login result keeps
				// the form open.
				if(_service.Login(textBoxLogin.Text, textBoxPassword.Text) == LoginResult.Success)
					DialogResult = DialogResult.OK;
				else
					MessageBox.Show(this, Messages.CantLogin);
			}
			catch(Exception ex)
			{
				TraceFormatter.TraceUnhandled(ex);
				MessageBox.Show(this, Messages.ServerError);
			}
		}

		private void buttonRegister_Click(object sender, System.EventArgs e)
		{
			try
			{
				// The country list is fetched only on the first successful visit. A failed fetch
				// leaves DataSource null, so the next click tries again.
				if(comboBoxCountry.DataSource == null)
				{
					// Set before DataSource so the binding uses these columns as soon as the table
					// is attached.
					comboBoxCountry.DisplayMember = "cntName";
					comboBoxCountry.ValueMember = "cntGUID";
					comboBoxCountry.DataSource = _service.GetCountryList().Tables[0];
				}
				ShowPage(LicenseWizardPage.RegisterPage);
			}
			catch(Exception ex)
			{
				TraceFormatter.TraceUnhandled(ex);
				MessageBox.Show(this, Messages.ServerError);
			}
		}

		private void buttonBack_Click(object sender, System.EventArgs e)
		{
			ShowPage(LicenseWizardPage.LoginPage);
		}

		private void buttonDoRegister_Click(object sender, System.EventArgs e)
		{
			try
			{
				// No selection sends Guid.Empty. The cast expects the cntGUID column to hold Guid
				// values.
				Guid cntGUID = comboBoxCountry.SelectedValue == null ? Guid.Empty : (Guid)comboBoxCountry.SelectedValue;
				// The last argument is a new Guid on every attempt.
				switch(_service.RegisterUser(textBoxFirstName.Text, textBoxLastName.Text, textBoxFullName.Text, textBoxEmail.Text,
					textBoxRegLogin.Text, textBoxRegPassword.Text, textBoxAddress1.Text, textBoxAddress2.Text, textBoxCity.Text,
					textBoxState.Text, checkBoxSiteNews.Checked, cntGUID, Guid.NewGuid()))
				{
					case RegisterUserResult.Success:
						// Only the login is carried over; the password must be typed again on the
						// sign-in page.
						textBoxLogin.Text = textBoxRegLogin.Text;
						ShowPage(LicenseWizardPage.ConfirmPage);
						break;
					case RegisterUserResult.LoginExist:
						MessageBox.Show(this, Messages.LoginExist);
						break;
					case RegisterUserResult.EmailExist:
						MessageBox.Show(this, Messages.EmailExist);
						break;
					// Any other result is shown as a server error.
					default:
						MessageBox.Show(this, Messages.ServerError);
						break;
				}
			}
			catch(Exception ex)
			{
				// Exceptions from the call show the same message as an unexpected result.
				TraceFormatter.TraceUnhandled(ex);
				MessageBox.Show(this, Messages.ServerError);
			}
		}

		private void buttonSignIn_Click(object sender, System.EventArgs e)
		{
			ShowPage(LicenseWizardPage.LoginPage);
		}
	}
}
