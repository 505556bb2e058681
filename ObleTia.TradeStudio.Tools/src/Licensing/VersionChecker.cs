/*
 * Asks the license web service for the version info registered under the given type's GUID. It
 * compares that with productVersion using component-wise Version ordering. Below the minimal
 * version, the user is told to update and a VersionException stops the caller; below the current
 * version, the user is only advised.
 */
using System;
using System.Windows.Forms;
using ObleTia.TradeStudio.Base;
using ObleTia.TradeStudio.Base.LicenseWebService;

namespace ObleTia.TradeStudio.Tools.Licensing
{
	public class VersionChecker
	{
		public static void Check(Type type, string productVersion)
		{
			VersionInfo info = new Service().GetCurrentVersionInfo(type.GUID);
			// With no answer from the service, nothing is checked and the caller goes on.
			if(info == null)
				return;
			Version version = new Version(productVersion);
			if(version < new Version(info.MinimalVersion))
			{
				MessageBox.Show(Messages.MustUpdate, Messages.MustUpdateCapition);
				throw new VersionException(Messages.VersionTooOld);
			}
			if(version < new Version(info.CurrentVersion))
				MessageBox.Show(Messages.NewVersionAviable, Messages.NewVersionAviableCapition);
		}
	}
}
