/*
 * Logs into TradeStudio through one shared Service, either directly with a known user GUID or by
 * showing login dialogs until the user signs in or cancels. The static constructor subscribes to
 * the service's login event so that it is relayed to LoginEvent subscribers.
 */
using System;
using System.Windows.Forms;
using ObleTia.TradeStudio.Base;

namespace ObleTia.TradeStudio.Tools.Login
{
	public class Login
	{
		private static Service _service;
		public static event EventHandler LoginEvent;

		static Login()
		{
			_service = new Service();
			_service.LoginEvent += new EventHandler(service_LoginEvent);
		}

		public static void DoLogin(Guid usrGUID, IWin32Window owner)
		{
			if(usrGUID != Guid.Empty)
			{
				_service.LoginTradeStudio(usrGUID);
				return;
			}
			// Each restore attempt ends in a fresh dialog; only Success or any other result leaves
			// the loop.
			while(true)
			{
				using(LoginForm form = new LoginForm())
				{
					form.ShowDialog(owner);
					switch(form.Result)
					{
						case LoginFormResult.Success:
							_service.LoginTradeStudio(form.LoginName, form.Password);
							return;
						case LoginFormResult.Restore:
							if(!_service.RestorePassword(form.Email, form.LoginName))
								MessageBox.Show(owner, Messages.CantRestore);
							break;
						default:
							return;
					}
				}
			}
		}

		// Service raises its event on a worker thread.
		private static void service_LoginEvent(object sender, EventArgs e)
		{
			// Copying the delegate first keeps an unsubscribe between the null check and the call
			// from leaving it null.
			EventHandler handler = LoginEvent;
			if(handler != null)
				handler(sender, e);
			// An empty UsrGUID in the args marks a failed login; subscribers hear of it before the
			// user sees the message.
			if(((LoginArgs)e).UsrGUID == Guid.Empty)
				MessageBox.Show(Messages.CantLogin);
		}
	}
}
