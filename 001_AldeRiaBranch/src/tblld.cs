namespace AldeRia.Branch
{
    /// <summary>
    /// A row of MyCondition's list of names: the name (Str1) and its mapping (Str2).
    /// </summary>
    internal class tblld
    {
        public string Str1 { get; set; }
        public string Str2 { get; set; }
    }
}
