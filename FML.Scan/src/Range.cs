namespace FML.Scan
{
    using System;
    using ObleTia.Charts.Finance;
    using ObleTia.Charts.Finance.DataProvider;

    /// <summary>
    /// Range
    /// Scan the quotes between N1 and N2
    /// </summary>
    public class Range : FormulaBase
    {
        /// <summary>
        /// Min price
        /// </summary>
        public double N1 = 0;

        /// <summary>
        /// Max price
        /// </summary>
        public double N2 = 0;
        
        /// <summary>
        /// Min volumn to filter the trading activity
        /// </summary>
        public double N3 = 0;

        
        public Range()
        {
			this.Description = "Scan the quotes between N1 and N2";
			this.Namespace = new string[]{"FML", "Scan", "Indicator"};

			this.AddParam("N1", 10, 0.01, 1000.0);
			this.AddParam("N2", 12, 0.01, 1000.0);
			this.AddParam("N3", 100000, 0.01, 5000000000000);
        }

        
        public override FormulaPackage Run(IDataProvider DP)
        {
			DataProvider = DP;

			FormulaData IsBetween = BETWEEN(C, N1, N2) & V>N3;
			
			return new FormulaPackage(new FormulaData[]{IsBetween},"");
           
        }
    }
}
