namespace BLL
{
    public partial class bllReferenceMaster
    {
        /// <summary>
        /// Records the screen's opening in the option history, under the reference master's option
        /// id, as the other masters' list jobs do.
        /// </summary>
        private void SetHistory(string vCode)
        {
            new DAL.dalLDClassLibrary(this.CurrUserObj).OptionHistory(this.CurrUserObj.LoginID, "Status for " + vCode, (short)OptionList.ReferenceMaster, "F7");
        }
    }
}
