using System;

namespace Model
{
    /// <summary>OtherIncomeDetailsSC: the values DAL and BLL set and read on it.</summary>
    public class OtherIncomeDetailsSC
    {
        public string Cyear { get; set; }
        public double Nincome { get; set; }
        public double Nnetworth { get; set; }
        public int Namlprofile { get; set; }
        public DateTime? Dtnetworth { get; set; }
        public DateTime? Dtincome { get; set; }
        public int Id { get; set; }
        public string Clientcode { get; set; }
        public string Stax1 { get; set; }
        public string Stax2 { get; set; }
        public string Sbtaxableamt { get; set; }
        public string Stamount1 { get; set; }
        public string Stamount2 { get; set; }
        public string PlasActualAmt1 { get; set; }
        public string PlasActualAmt2 { get; set; }
        public string Stvar1 { get; set; }
        public string Stvar2 { get; set; }
        public string Taxableamount { get; set; }
        public string Taxnotliabletodn { get; set; }
        public string Netprofitguranteeamount { get; set; }
        public string Idlccategory1 { get; set; }
        public string Idlccategory2 { get; set; }
        public string Netprofitguranteenature { get; set; }
        public string Inctaxisurchrgcess { get; set; }
        public string Inctaxisurchrgrate { get; set; }
        public string Inctaxrate { get; set; }
        public string Inctaxisurcharge { get; set; }
        public string Inctaxcess { get; set; }
        public string Netavailabletdsinctax { get; set; }
        public string Inctaxsurcharge { get; set; }
        public string Provisionalptax { get; set; }
        public string Advancetaxtdsonincome { get; set; }
        public string Advancetaxothers { get; set; }
        public string Calculatedcess { get; set; }
        public string Calculatedptax { get; set; }
        public string Totalannualincometax { get; set; }
        public string Interestinpt { get; set; }
        public string Deductions { get; set; }
        public string Surchgrate { get; set; }
        public string Taxplatform { get; set; }
        public string Totalincomeschi { get; set; }
        public string Netprofitpermitted { get; set; }
        public string Netlossvalue { get; set; }
        public string Boltaxableamt { get; set; }
        public string Bolstamt { get; set; }
        public string Nfotaxableamt { get; set; }
        public string Nfostamt1 { get; set; }
        public string Nfostamt2 { get; set; }
        public string Scharebuyton { get; set; }
        public string Scharesellton { get; set; }
        public string Scharebuyamt { get; set; }
        public string Scharesellamt { get; set; }
        public string Ecapnsmt { get; set; }
        public string Ecapbsmt { get; set; }
        public string Balctvtotal { get; set; }
        public string Fobuyton { get; set; }
        public string Fosellton { get; set; }
        public string Fobuyamt { get; set; }
        public string Fosellamt { get; set; }
        public string Fotradingvol { get; set; }
        public string Cmbuyton { get; set; }
        public string Cmsellton { get; set; }
        public string Cmbuyamt { get; set; }
        public string Cmsellamt { get; set; }
        public string Scharebuyavgprice { get; set; }
        public string Scharesellavgprice { get; set; }
        public string Fobuyavgprc { get; set; }
        public string Fosellavgprc { get; set; }
        public string Balincomeincm { get; set; }
        public string Balincomeinnse { get; set; }
        public string Noofintradaydeals { get; set; }
        public string Sctrdcmcharges { get; set; }
        public string Sctrdcmncharges { get; set; }
        public string Netcashbrktotalsegment { get; set; }
        public string Bolscripavgprice { get; set; }
        public string Bolscripbuytonnage { get; set; }
        public string Nfosellavgprice { get; set; }
        public string Nfosellton { get; set; }
        public string Sctrdcmcrges { get; set; }
        public string Sctrdcmncrges { get; set; }
        public string Natpatxblamt { get; set; }
        public string Natpastamt { get; set; }
        public string Sccmchgeamt { get; set; }
        public string ccmtyprofcategcode { get; set; }
    }
}
