using System;
using System.ComponentModel;
using System.IO;
using System.Threading;
using ObleTia.TradeStudio.Base;
using ObleTia.TradeStudio.Tools;
using ObleTia.TradeStudio.Tools.Licensing;
using ObleTia.TradeStudio.Tools.Login;
using Xunit;

namespace TradeStudio.Tests
{
	[LicenseProvider(typeof(CSLicenseProvider))]
	public class LicensedByTools
	{
	}

	[Collection("Service")]
	public class ToolsTests
	{
		[Fact]
		public void ExistingLicenceFileIsRefusedWithoutWizard()
		{
			// Under Mono the backslash in this name is mapped (MONO_IOMAP) or kept in the file name; both sides use the same name.
			string file = CSLicenseProvider.GetLicenseFileName(typeof(LicensedByTools));
			File.WriteAllBytes(file, new byte[128]);
			try
			{
				LicenseException ex = Assert.Throws<LicenseException>(() => LicenseManager.Validate(typeof(LicensedByTools)));
				Assert.Contains(Messages.LicenseInvalid, ex.Message);
			}
			finally { File.Delete(file); }
		}

		[Fact]
		public void DoLoginWithSavedGuidRaisesLoginEvent()
		{
			Guid saved = Guid.NewGuid();
			LoginArgs got = null;
			ManualResetEvent done = new ManualResetEvent(false);
			EventHandler handler = delegate(object s, EventArgs e) { got = (LoginArgs)e; done.Set(); };
			Login.LoginEvent += handler;
			try
			{
				Login.DoLogin(saved, null);
				Assert.True(done.WaitOne(5000), "no event");
				Assert.Equal(saved, got.UsrGUID);
			}
			finally { Login.LoginEvent -= handler; }
		}

		[Fact]
		public void VersionCheckWithRefusingServerDoesNothing()
		{
			VersionChecker.Check(typeof(LicensedByTools), "1.0.0.0");
		}
	}
}
