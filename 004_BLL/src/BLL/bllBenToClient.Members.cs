using DAL;
namespace BLL
{
    // The user and constructor every piece of bllBenToClient uses and no piece declares.
    public partial class bllBenToClient
    {
        public bllBenToClient(Model.modUser vCurrUserObj)
        {
            this.CurrUserObj = vCurrUserObj;
        }

        private Model.modUser CurrUserObj { get; set; }

        /// <summary>
        /// The disable-control flag getDefaultSetting stamps into the saved setting of Option:
        /// "True" when the user has no edit right on Option (the role check leaves its edit slot
        /// set), so the screen shows the saved setting with its controls disabled; else "False".
        /// </summary>
        private string DisableControl(string Option)
        {
            string[] roles = new dalLDClassLibrary(this.CurrUserObj).RolesCheck("", Option, "");
            return (!string.IsNullOrEmpty(roles[1])).ToString();
        }
}
}
