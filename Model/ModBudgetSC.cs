namespace Model
{
    /// <summary>ModBudgetSC: the values the BLL sets and reads on it.</summary>
    public class ModBudgetSC
    {
        public string CACCOUNTCODE { get; set; }
        public string CACCOUNTNAME { get; set; }
        public string CBRANCHCODE { get; set; }
        public string CEXCHCODE { get; set; }
        public string CPRODUCTDESCRIPTION { get; set; }
        public int NPRODUCTCODE { get; set; }
        public double NBUDGETAMOUNT { get; set; }
    }
}
