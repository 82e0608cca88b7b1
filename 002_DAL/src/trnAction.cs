namespace DAL
{
    /// <summary>
    /// The actions a master screen hands its update as text: the member's name is the text
    /// (GetBranchMasterUpdate compares UserAction with trnAction.Insert.ToString() and so on).
    /// </summary>
    public enum trnAction
    {
        Insert,
        Update,
        Delete
    }
}
