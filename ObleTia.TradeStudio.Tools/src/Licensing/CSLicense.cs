/*
 * Exposes a decoded LicenseState as a component-model License whose key is the state's application
 * GUID, and Dispose frees nothing.
 */
using System.ComponentModel;

namespace ObleTia.TradeStudio.Tools.Licensing
{
	public class CSLicense:License
	{
		private LicenseState state;

		public CSLicense(LicenseState state)
		{
			this.state = state;
		}

		public override string LicenseKey
		{
			get
			{
				return state.appGUID.ToString();
			}
		}

		public override void Dispose()
		{
		}
	}
}
