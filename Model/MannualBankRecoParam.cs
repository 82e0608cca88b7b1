namespace Model
{
    /// <summary>MannualBankRecoParam: the values the BLL sets and reads on it.</summary>
    public class MannualBankRecoParam
    {

    }
}
