namespace BLL
{
    // Values not in the source, written for this build: the profit and loss reports' codes (distinct numbers in declared order, the cost-basis ones being the layouts DosgrProLossTransCashSeg prints), their file name and labels.
    public static class UMC
    {
        public static class EntityConstants
        {
            public const string DosActualProfit = "1";
            public const string DosSpecProfit = "2";
            public const string DosSex10Profit = "3";
            public const string DosEx786Profit = "4";
            public const string DosClientProfit = "5";
            public const string DosClientSpecProfit = "6";
            public const string DosSeriesProfit = "7";
            public const string DosSimpleProfit = "8";
            public const string ReportFileName = "ReportFileName";
            public const string DotTxt = ".txt";
        }

        public static class DosOutPut
        {
            public const string Screen = "Screen";
            public const string Direct = "Direct";
            public const string Xml = "Xml";
            public const string All = "All";
            public const string comma = ",";
            public const string more = "...";
        }

        public static class OptType
        {
            public const string CashSegmentDerBillBreakup = "9";
            public const string NotionalDerCompletedAddition = "10";
            public const string CashSegmentCumulativeIncl = "11";
        }
    }
}
