/*
 * Outcomes a login form can report: success, cancel or restore.
 */
namespace ObleTia.TradeStudio.Tools.Login
{
    public enum LoginFormResult
	{
		Success,
        Cancel,
        Restore
    }
}
