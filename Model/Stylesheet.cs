namespace Model
{
    /// <summary>Stylesheet: the values the BLL sets and reads on it.</summary>
    public class Stylesheet
    {

    }
}
