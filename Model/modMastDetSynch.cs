namespace Model
{
    /// <summary>modMastDetSynch: the values the BLL sets and reads on it.</summary>
    public class modMastDetSynch
    {

    }
}
