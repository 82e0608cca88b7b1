namespace BLL
{
    /// <summary>Values not in the source, written for this build: the option-history texts the notional profit and loss screen logs, each its own name (the client or scrip filter fills {0}), and the payment import option the lien screen hands the data layer, its own name.</summary>
    public static class DALConstants
    {
        public const string HISTORYSCRIPTSTUPONOPTION = "HISTORYSCRIPTSTUPONOPTION {0}";
        public const string HISTORYSCRIPTSTUPONCLIENT = "HISTORYSCRIPTSTUPONCLIENT {0}";
        public const string HISTORYDEMATVALUATIONSTUPONCLIENT = "HISTORYDEMATVALUATIONSTUPONCLIENT {0}";
        public const string HISTORYDEMATVALUATIONSTUPONSCRIPT = "HISTORYDEMATVALUATIONSTUPONSCRIPT {0}";
        public const string HISTORYONCOLLATERALREPORTLDEDER = "HISTORYONCOLLATERALREPORTLDEDER";
        public const string PaymentimportTable = "PaymentimportTable";
    }
}
