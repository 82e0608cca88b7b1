namespace Model
{
    /// <summary>BannedScripMasterSC: the values the BLL sets and reads on it.</summary>
    public class BannedScripMasterSC
    {

    }
}
