namespace Model
{
    /// <summary>modReportToken: the values the BLL sets and reads on it.</summary>
    public class modReportToken
    {

    }
}
