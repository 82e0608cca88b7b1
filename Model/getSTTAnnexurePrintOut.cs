namespace Model
{
    /// <summary>getSTTAnnexurePrintOut: the values the BLL sets and reads on it.</summary>
    public class getSTTAnnexurePrintOut
    {

    }
}
