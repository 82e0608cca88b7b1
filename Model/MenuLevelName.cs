namespace Model
{
    /// <summary>MenuLevelName: the values the BLL sets and reads on it.</summary>
    public class MenuLevelName
    {
        public string MenuName { get; set; }
        public string Restrict { get; set; }
        public string cmenuprompt { get; set; }
        public string cmenupath { get; set; }
        public string cmenuParentprompt { get; set; }
    }
}
