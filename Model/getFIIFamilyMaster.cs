namespace Model
{
    /// <summary>getFIIFamilyMaster: the values the BLL sets and reads on it.</summary>
    public class getFIIFamilyMaster
    {
        public string FAMILYCODE { get; set; }
        public string FAMILYNAME { get; set; }
        public string BRANCH { get; set; }
    }
}
