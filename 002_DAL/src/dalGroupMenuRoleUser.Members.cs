namespace DAL
{
    public partial class dalGroupMenuRoleUser
    {
        // The progress log the menu/role pieces write to is dalLDClassLibrary's (the copy in
        // dalGroupMenuRoleUser.LoginDetails.cs names its file by a constant no file shows).
        public void writeProgresFile(string line)
        {
            new dalLDClassLibrary(CurrUserObj).writeProgresFile(line);
        }
    }
}
