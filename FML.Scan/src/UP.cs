/*
 * Returns the base class's ISUP series unchanged as the scan's single output, in a one-element
 * FormulaPackage with an empty second argument. No parameters are registered.
 */
namespace FML.Scan
{
    using ObleTia.Charts.Finance;
    using ObleTia.Charts.Finance.DataProvider;

    /// <summary>
    /// UP
    /// The stock is going up
    /// </summary>
    public class UP : FormulaBase
    {
        public UP()
        {
			this.Description = "The stock is going up";
			this.Namespace = new string[]{"FML", "Scan", "Indicator"};
        }


        public override FormulaPackage Run(IDataProvider DP)
        {
			DataProvider = DP;

			FormulaData IsUp = ISUP;
			
			return new FormulaPackage(new FormulaData[]{IsUp},"");
        }
    }
}
