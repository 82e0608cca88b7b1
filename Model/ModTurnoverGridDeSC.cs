namespace Model
{
    /// <summary>ModTurnoverGridDeSC: the values the BLL sets and reads on it.</summary>
    public class ModTurnoverGridDeSC
    {

    }
}
