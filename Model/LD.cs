namespace Model
{
    /// <summary>LD: the role ids the screens check their buttons against.</summary>
    // Values not in the source, written for this build: role ids, distinct numbers in declaration order; a separator.
    public class LD
    {
        public enum RolesMod
        {
            Supervisor = 1,
            RiskManager = 2,
            Management = 3,
        }

        // The separator the cash segment screen joins its logged parameters with: the "&" the
        // parameter log of dalTurnoverdetails.Sebimtfclientreport joins them with.
        public static class FormattedPublish
        {
            public static class DALCommon
            {
                public const string XMLCL = "&";
            }
        }
    }
}
