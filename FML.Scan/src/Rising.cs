/*
 * Flags bars whose close is above the previous bar's close, REF(C,1). The class registers no
 * parameters.
 */
namespace FML.Scan
{
    using ObleTia.Charts.Finance;
    using ObleTia.Charts.Finance.DataProvider;

    /// <summary>
    /// Rising
    /// Rising stocks
    /// </summary>
    public class Rising : FormulaBase
    {
        public Rising()
        {
			this.Description = "Rising stocks";
			this.Namespace = new string[]{"FML", "Scan", "Indicator"};
        }


        public override FormulaPackage Run(IDataProvider DP)
        {
			DataProvider = DP;

			// An unchanged close gives false, because the test is a strict >.
			FormulaData IsRising = C > REF(C,1);

			return new FormulaPackage(new FormulaData[]{IsRising},"");
           
        }
    }

}
