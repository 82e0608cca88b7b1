namespace Model
{
    /// <summary>SubBrokFamilyMasterSC: the values the BLL sets and reads on it.</summary>
    public class SubBrokFamilyMasterSC
    {
        public string Familycode { get; set; }
        public string Familyname { get; set; }
    }
}
