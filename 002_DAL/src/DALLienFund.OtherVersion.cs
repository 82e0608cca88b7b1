/*
 * Builds one of five compliance reports for a date range, picked by an exact match on the option
 * name, and returns it as a DataTable. The constructor stores the user and opens a connection on a
 * new ldclasslibrary through DBConnection.Initconnection. getLienFundTransfer passes that same
 * object into the matching genfunction report method. It then reads the object's gcErrormessage
 * and turns a reported error into an exception. DBConnection.Kill runs in a finally block, so the
 * connection is released whether the report succeeds or throws.
 */
using System;
using System.Data;

namespace DAL
{
    public class DALLienFund
    {
        Model.modUser _CurrUser = null;

        /// <summary>
        /// This one object is passed to every report call, and any error from a call is read back
        /// from its gcErrormessage afterwards.
        /// </summary>
        private Ldcommon.ldclasslibrary _ldclass = new Ldcommon.ldclasslibrary();
        string msResult = string.Empty;
        string lcOptionValue = string.Empty;
        Int32 tnOptionCode = 0;
        
        public DALLienFund(Model.modUser User)
        {
            CurrUser = User;
            string msResult = DBConnection.Initconnection(CurrUser, _ldclass);
        }

        private Model.modUser CurrUser
        {
            get { return _CurrUser; }
            set { _CurrUser = value; }
        }

        /// <summary>
        /// Each of lnEntireDate, MissingPan and tnAcrosssegment is used by only one branch: Lien
        /// fund transfers, MissingPan and Trading Statistics respectively.
        /// </summary>
        public DataTable getLienFundTransfer(Int32 lnEntireDate, DateTime ldStartDate, DateTime ldEndDate, string lcOptionName, int MissingPan
            ,int tnAcrosssegment)
        {
            DataTable MyTable = new DataTable();
            try
            {
                genericfunctions.genfunction objApp = new genericfunctions.genfunction();
                // Option names are compared exactly and case-sensitively. A name that matches no
                // branch leaves MyTable as the empty table created above, which is returned after
                // the error check.
                if (lcOptionName == "Lien fund transfers")
                {
                    // The value takes the form
                    // "Option=<name>;STARTDATE=dd-MM-yyyy;ENDDATE=dd-MM-yyyy;ACROSSSEGMENT=true".
                    // ACROSSSEGMENT is written as true whatever tnAcrosssegment holds.
                    lcOptionValue = "Option=Lien fund transfers" + ";STARTDATE=" + ldStartDate.ToString("dd-MM-yyyy") + ";ENDDATE=" + ldEndDate.ToString("dd-MM-yyyy") + ";ACROSSSEGMENT=true";
                    tnOptionCode = 1812;                    
                    MyTable = objApp.getLiendetails(lnEntireDate, ldStartDate, ldEndDate, 1, _ldclass, 1, "", 1, "",1,"");
                }
                else if (lcOptionName == "Client Internal Trades" )
                {
                    lcOptionValue = "Option=Client Internal Trades" + ";STARTDATE=" + ldStartDate.ToString("dd-MM-yyyy") + ";ENDDATE=" + ldEndDate.ToString("dd-MM-yyyy") + ";ACROSSSEGMENT=true";
                    tnOptionCode = 1333;
                    MyTable = objApp.getClientInternalTrades(ldStartDate, ldEndDate, _ldclass);
                }

                else if (lcOptionName == "Trading Statistics")
                {
                    lcOptionValue = "Option=Trading Statistics" + ";STARTDATE=" + ldStartDate.ToString("dd-MM-yyyy") + ";ENDDATE=" + ldEndDate.ToString("dd-MM-yyyy") + ";ACROSSSEGMENT=true";
                    tnOptionCode = 1317;
                    MyTable = objApp.TradingStatistics(ldStartDate, ldEndDate, 1, "All", "", _ldclass, tnAcrosssegment);
                }
              
                else if (lcOptionName == "MissingPan")
                {
                    lcOptionValue = "Option=MissingPan" + ";STARTDATE=" + ldStartDate.ToString("dd-MM-yyyy") + ";ENDDATE=" + ldEndDate.ToString("dd-MM-yyyy") + ";ACROSSSEGMENT=true";
                    tnOptionCode = 1316;
                    MyTable = objApp.MissingPan(ldStartDate, ldEndDate, 1, "All", "", _ldclass, MissingPan);
                }

                else if (lcOptionName == "AccIDCreation")
                {
                    tnOptionCode = 1847;
                    lcOptionValue = "Option=AccIDCreation" + ";STARTDATE=" + ldStartDate.ToString("dd-MM-yyyy") + ";ENDDATE=" + ldEndDate.ToString("dd-MM-yyyy") + ";ACROSSSEGMENT=true";

                    MyTable = objApp.getClientDPIDCreation(ldStartDate, ldEndDate, _ldclass);
                }


                // HasError tests the text and also rewrites msResult through its out parameter,
                // and that rewritten text becomes the exception message.
                msResult = _ldclass.gcErrormessage;
                if (ErrorHelper.HasError(msResult, out msResult))
                    throw new Exception(msResult);
            }
            finally
            {
                // Runs on both the success path and the throw path.
                DBConnection.Kill(_ldclass);
            }
            return MyTable;
        }



    }
}
