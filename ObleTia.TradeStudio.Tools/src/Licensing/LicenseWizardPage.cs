/*
 * Names the three pages a license wizard can show: login, register and confirm.
 */
namespace ObleTia.TradeStudio.Tools.Licensing
{
    public enum LicenseWizardPage
    {
        LoginPage,
        RegisterPage,
        ConfirmPage
    }
}
