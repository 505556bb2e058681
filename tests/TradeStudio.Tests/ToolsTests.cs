using System;
using System.ComponentModel;
using System.IO;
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
			Assert.Equal(saved, BaseTests.Await<LoginArgs>(h => Login.LoginEvent += h, h => Login.LoginEvent -= h, () => Login.DoLogin(saved, null)).UsrGUID);
		}
	}
}
