namespace Model
{
    /// <summary>mMultifirmTrialBalanceParams: the values the BLL sets and reads on it.</summary>
    public class mMultifirmTrialBalanceParams
    {

    }
}
