namespace AldeRia
{
    // The front end's user helper that bllForm10DBVerification calls, which no file holds; written from
    // its callers for this build: it hands back the user's branch for the option history.
    public static class Utility
    {
        public static FilledUser FillModUser(Model.modUser user)
        {
            return new FilledUser { branchCode = user.branch_code };
        }

        public class FilledUser
        {
            public string branchCode { get; set; }
        }
    }
}
