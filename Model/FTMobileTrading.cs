namespace Model
{
    /// <summary>
    /// The mobile-trading eligibility request that DAL's dalMaxPosLmt report methods take; they
    /// read none of its members, so it holds none.
    /// </summary>
    public class FTMobileTrading
    {
    }
}
