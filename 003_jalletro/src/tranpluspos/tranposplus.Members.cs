using System;
using System.Data;
using Ldcommon;
using OracleErrortrap;

namespace tranpluspos
{
    /// <summary>
    /// The position reports and markings DAL asks tranposplus for besides the ones written out
    /// in full: each runs the procedure of its name through the session (ldclasslibrary.Ld_Procedure);
    /// a save takes the rows the user chose from the XML file. The status is left in the
    /// session's gcErrormessage.
    /// </summary>
    public partial class tranposplus : IDisposable
    {
        /// <summary>
        /// The clients (or scrips, by the angle) with cash and F&amp;O business, within the client
        /// code and name ranges and filter, by the contract options given, as on the date.
        /// </summary>
        public DataTable getClientlisttable(int tnAngleselection, int tnDatasessionid, string tcDbfalias, string tcOrdercriteria, string tcCashstring, string tcFostring, string tcBackend,
            ldclasslibrary loLdcommon, string tcStartclientcode, string tcEndclientcode, string tcStartclientname, string tcEndclientname, string tcClientfilter,
            int tnPrintbouncedcontract, int tnOnlyfailure, string tcGroupcriteria, int tnMergedcontract, DateTime tdTransactiondate)
        {
            return loLdcommon.Ld_Procedure("getClientlisttable", new string[0], "tnAngleselection", tnAngleselection, "tcOrdercriteria", tcOrdercriteria,
                "tcCashstring", tcCashstring, "tcFostring", tcFostring, "tcStartclientcode", tcStartclientcode, "tcEndclientcode", tcEndclientcode,
                "tcStartclientname", tcStartclientname, "tcEndclientname", tcEndclientname, "tcClientfilter", tcClientfilter, "tnPrintbouncedcontract", tnPrintbouncedcontract,
                "tnOnlyfailure", tnOnlyfailure, "tcGroupcriteria", tcGroupcriteria, "tnMergedcontract", tnMergedcontract, "tdTransactiondate", tdTransactiondate).Tables[0].Copy();
        }

        /// <summary>
        /// The clients' net outstanding position in cash and F&amp;O together: by client and scrip
        /// filters, the having filters and transaction types of each segment, their settlements
        /// and the notional filter; with the brought-forward positions when tlIncludebf, and the
        /// options valued at the previous close when tlOptionsatprevclose.
        /// </summary>
        public DataTable cashplusfonetoutstandingposition(int tnAngleselection, string tcClientfilter, string tcScripfilter, string tcCashhavingfilter, string tcFohavingfilter,
            string tcCashtransactiontype, string tcFotransactiontype, string tcCashsettlementfilter, string tcFosettlementfilter, ldclasslibrary loLdcommon, string tcNotionalfilter,
            bool tlIncludebf, bool tlBrowsedata, bool tlOptionsatprevclose = false)
        {
            return loLdcommon.Ld_Procedure("cashplusfonetoutstandingposition", new string[0], "tnAngleselection", tnAngleselection, "tcClientfilter", tcClientfilter,
                "tcScripfilter", tcScripfilter, "tcCashhavingfilter", tcCashhavingfilter, "tcFohavingfilter", tcFohavingfilter, "tcCashtransactiontype", tcCashtransactiontype,
                "tcFotransactiontype", tcFotransactiontype, "tcCashsettlementfilter", tcCashsettlementfilter, "tcFosettlementfilter", tcFosettlementfilter,
                "tcNotionalfilter", tcNotionalfilter, "tlIncludebf", tlIncludebf, "tlBrowsedata", tlBrowsedata, "tlOptionsatprevclose", tlOptionsatprevclose).Tables[0].Copy();
        }

        /// <summary>
        /// Marks the commodity positions of the XML file for delivery at the rate of delivery,
        /// for the contracts of the filter. True when marked.
        /// </summary>
        public bool Updatecommoditydeliverymarking(ldclasslibrary loLdcommon, string tcXmlfilename, double tnRateofdelivery, string tcFiltercriteria)
        {
            string lcXmldata = oraprocedure.Xmldata(loLdcommon, tcXmlfilename);
            if (lcXmldata != null)
                loLdcommon.Ld_Procedure("Updatecommoditydeliverymarking", new string[0], "tcXmlfilename", lcXmldata,
                    "tnRateofdelivery", tnRateofdelivery, "tcFiltercriteria", tcFiltercriteria);
            return loLdcommon.gcErrormessage == ldclasslibrary.gcProcedureDone;
        }

        /// <summary>
        /// The lot transaction entries between the two dates whose computed net quantity differs
        /// from the recorded quantity.
        /// </summary>
        public DataTable updatelottransaction(int tnAngleselection, ldclasslibrary loLdcommon, DateTime tdStartdate, DateTime tdEnddate)
        {
            return loLdcommon.Ld_Procedure("updatelottransaction", new string[0], "tnAngleselection", tnAngleselection, "tdStartdate", tdStartdate, "tdEnddate", tdEnddate).Tables[0].Copy();
        }

        /// <summary>
        /// The contracts of the clients in the filter, in the contract, cash and F&amp;O
        /// settlements of the filters, within the client code and name ranges.
        /// </summary>
        public DataTable Contractdetails(int tnAngleselection, string tcClientfilter, string tcContractsettlementfilter, ldclasslibrary loLdcommon, string tcStartclientcode,
            string tcEndclientcode, string tcStartclientname, string tcEndclientname, string tcCashsettlementfilter, string tcFosettlementfilter)
        {
            return loLdcommon.Ld_Procedure("Contractdetails", new string[0], "tnAngleselection", tnAngleselection, "tcClientfilter", tcClientfilter,
                "tcContractsettlementfilter", tcContractsettlementfilter, "tcStartclientcode", tcStartclientcode, "tcEndclientcode", tcEndclientcode,
                "tcStartclientname", tcStartclientname, "tcEndclientname", tcEndclientname, "tcCashsettlementfilter", tcCashsettlementfilter, "tcFosettlementfilter", tcFosettlementfilter).Tables[0].Copy();
        }

        /// <summary>
        /// The clients' transactions in cash and F&amp;O together, by the same filters as their
        /// net outstanding position, of the stock exchange and within the client ranges given.
        /// </summary>
        public DataTable cashplusfotransaction(int tnAngleselection, string tcClientfilter, string tcScripfilter, string tcCashhavingfilter, string tcFohavingfilter,
            string tcCashtransactiontype, string tcFotransactiontype, string tcCashsettlementfilter, string tcFosettlementfilter, ldclasslibrary loLdcommon, int tnDatasessionid,
            string tcBackend, int tnStockexchangecode, string tcStartclientcode, string tcEndclientcode, string tcStartclientname, string tcEndclientname, bool tlStellar)
        {
            return loLdcommon.Ld_Procedure("cashplusfotransaction", new string[0], "tnAngleselection", tnAngleselection, "tcClientfilter", tcClientfilter,
                "tcScripfilter", tcScripfilter, "tcCashhavingfilter", tcCashhavingfilter, "tcFohavingfilter", tcFohavingfilter, "tcCashtransactiontype", tcCashtransactiontype,
                "tcFotransactiontype", tcFotransactiontype, "tcCashsettlementfilter", tcCashsettlementfilter, "tcFosettlementfilter", tcFosettlementfilter,
                "tnStockexchangecode", tnStockexchangecode, "tcStartclientcode", tcStartclientcode, "tcEndclientcode", tcEndclientcode, "tcStartclientname", tcStartclientname,
                "tcEndclientname", tcEndclientname, "tlStellar", tlStellar).Tables[0].Copy();
        }

        /// <summary>
        /// Changes the strike prices of the positions of the XML file by the strike file (with the
        /// bonus multiplier, the reduction value and the rate given) on the transaction date.
        /// Returns the status.
        /// </summary>
        public string Strikemodification(ldclasslibrary loLdcommon, DateTime tdTransactiondate, string tcPositionxmlfilename, string tcStrikexmlfile, ldclasslibrary loAldeRia,
            double tnBonusmultiplier, double tnReductionvalue, double tnHavalarate)
        {
            string lcPositions = oraprocedure.Xmldata(loLdcommon, tcPositionxmlfilename);
            string lcStrikes = lcPositions == null ? null : oraprocedure.Xmldata(loLdcommon, tcStrikexmlfile);
            if (lcStrikes != null)
                loLdcommon.Ld_Procedure("Strikemodification", new string[0], "tcPositionxmlfilename", lcPositions, "tcStrikexmlfile", lcStrikes, "tdTransactiondate", tdTransactiondate,
                    "tnBonusmultiplier", tnBonusmultiplier, "tnReductionvalue", tnReductionvalue, "tnHavalarate", tnHavalarate);
            return loLdcommon.gcErrormessage;
        }

        /// <summary>
        /// The F&amp;O close-out of the clients' open positions on the close-out date (by client,
        /// scrip and having filters) in the exchange, book type and settlement given, written
        /// to a file in tcFilepath. Returns the close-out (tblFocloseTbl1) and the file's full name
        /// (FileNames.FilePath).
        /// </summary>
        public DataSet focloseout(int tnAngleselection, string tcClientfilter, string tcScripfilter, DateTime tdCloseoutdate, string tcFohavingfilter, string tcExchangecode,
            string tcBooktypecode, int tnSettlement, string tcFilepath, ldclasslibrary loLdcommon, int tnSeperatefile, string tcExchangeoperation)
        {
            DataSet loDataset = loLdcommon.Ld_Procedure("focloseout", new string[0], "tnAngleselection", tnAngleselection, "tcClientfilter", tcClientfilter,
                "tcScripfilter", tcScripfilter, "tdCloseoutdate", tdCloseoutdate, "tcFohavingfilter", tcFohavingfilter, "tcExchangecode", tcExchangecode,
                "tcBooktypecode", tcBooktypecode, "tnSettlement", tnSettlement, "tnSeperatefile", tnSeperatefile, "tcExchangeoperation", tcExchangeoperation);
            string lcFile = loLdcommon.gcErrormessage != ldclasslibrary.gcProcedureDone ? null : oraprocedure.Writefile(loLdcommon, loDataset.Tables[0], tcFilepath, "Focloseout_" + tdCloseoutdate.ToString("ddMMyyyy") + ".txt", ",");
            if (lcFile == null)
                return null;
            // The close-out under the name the import screen reads it by, and the file written.
            loDataset.Tables[0].TableName = "tblFocloseTbl1";
            DataTable loFiles = loDataset.Tables.Add("FileNames");
            loFiles.Columns.Add("FilePath");
            loFiles.Rows.Add(lcFile);
            return loDataset;
        }

        /// <summary>tranposplus holds nothing of its own to free.</summary>
        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }

        /// <summary>The F&amp;O cash settlement of the clearing member's clients (tnClearingmember 1) in the cash book type given.</summary>
        public DataSet focashsettle(int tnAngleselection, string tcClientfilter, string tcScripfilter, DateTime tdCloseoutdate, string tcFohavingfilter,
            string tcExchangecode, string tcBooktypecode, int tnSettlement, string tcFilepath, ldclasslibrary loLdcommon, int tnSeperatefile,
            string tcCashexchangecode, int tnClearingmember, string tcCashbooktypecode)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("focashsettle", new string[0], "tnAngleselection", tnAngleselection, "tcClientfilter", tcClientfilter,
                "tcScripfilter", tcScripfilter, "tdCloseoutdate", tdCloseoutdate, "tcFohavingfilter", tcFohavingfilter, "tcExchangecode", tcExchangecode,
                "tcBooktypecode", tcBooktypecode, "tnSettlement", tnSettlement, "tcFilepath", tcFilepath, "tnSeperatefile", tnSeperatefile,
                "tcCashexchangecode", tcCashexchangecode, "tnClearingmember", tnClearingmember, "tcCashbooktypecode", tcCashbooktypecode);
            return loResult;
        }
    }
}
