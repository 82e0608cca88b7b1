namespace Model
{
    /// <summary>mFinancialSummaryParams: the values the BLL sets and reads on it.</summary>
    public class mFinancialSummaryParams
    {

    }
}
