namespace BLL
{
    public static class DALGen
    {
        // Values not in the source, written for this build: separators and prefixes as their names spell them, setting and provider names their own name, the two transport choices https forms of their names.
        public static class String
        {
            public const string ActorsCode = "ActorsCode";
            public const string ActorsPassordword = "ActorsPassordword";
            public const string BankCode2 = "BankCode2";
            public const string BasicSpace = "Basic ";
            public const string BearerSpace = "Bearer ";
            public const string BodySpace = "Body ";
            public const string Colon = ":";
            public const string Dashscruid = "-scruid ";
            public const string Debugging = "Debugging ";
            public const string ERROR = "ERROR";
            public const string EquiteIsk = "EquiteIsk";
            public const string EquiteIskOTP = "EquiteIskOTP";
            public const string GreaterRSPon = ">RSPon ";
            public const string HttpsPostSandboxapisafaricom = "https-post-sandboxapi-safaricom";
            public const string HttpsPostUatapisabincocom = "https-post-uatapi-sabinco-com";
            public const string ReturnsSpace = "Returns ";
            public const string Space = " ";
            public const string Status = "Status";
            public const string Trustcode2 = "Trustcode2";
            public const string message = "message";
        }
    }
}
