namespace DAL
{
    // Values not in the source, written for this build: cstrCompareOperator is the branch column the login
    // operator filter compares (LD_CODES.BRANCHCODE); the AML profile master's query (fltrac011..014: the
    // columns its screen reads, from the table its save procedure SPSETAMLProfMaster keeps), its cursors,
    // the menu and operation its history is logged under (as its screen logs them) and the user actions.
    public static class GlobalConstants
    {
        public const string cstrCompareOperator = "BRANCHCODE";
        public const string fltrac011 = "select AMLCODE AMLCode, DAILYJOBTURN DailyJobTurn, TOTALJOBTURN TotalJobTurn,";
        public const string fltrac012 = " DAILYDELITURN DailyDeliTurn, TOTALDELITURN TotalDeliTurn, DELITOTTURN DeliTotTurn, TILLDATETOTTURN TillDateTotTurn,";
        public const string fltrac013 = " DAILYRECEIPTS DailyReceipts, TOTALRECEIPTS TotalReceipts, DAILYPAYMENTS DailyPayments, TOTALPAYMENTS TotalPayments, ROWNUM ROWNUMBER";
        public const string fltrac014 = " from AMLPROFMASTER";
        public const string CURSOR = "CURSOR";
        public const string CURSOR2 = "CURSOR2";
        public const string Module = "Setting";
        public const string Status = "User";
        public const string UserAddDarwinMode = "ADD";
        public const string UserModifyDarwinMode = "EDIT";
        public const string UserUpdateDarwinmode = "UPDATE";
    }
}
