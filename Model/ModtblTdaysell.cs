namespace Model
{
    /// <summary>ModtblTdaysell: the values the BLL sets and reads on it.</summary>
    public class ModtblTdaysell
    {

        public string CCLIENTCODE { get; set; }
    }
}
