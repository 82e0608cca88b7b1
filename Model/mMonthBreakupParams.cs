namespace Model
{
    /// <summary>mMonthBreakupParams: the values the BLL sets and reads on it.</summary>
    public class mMonthBreakupParams
    {

    }
}
