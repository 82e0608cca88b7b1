/*
 * Reads client UCC detail records for the current user's firm and returns them as a DataSet.
 * GetUccDetails has two modes. One lists every detail row joined to its client name and narrowed
 * by the login operator filter. The other builds a single row for one client code from that
 * client's lowest-Seqnum detail row. It uses the class's CurrUserObj for the firm number and its
 * db member to run the SQL. Once the query has succeeded, it records an option-history entry.
 */
namespace DAL
{
    public partial class dalCliuccdetails : DAL.DalDispose
    {
        /// <summary>
        /// AllRecords chooses the branch. ccliencode narrows the result only in the single-client
        /// branch, but it feeds the history remark in both.
        /// </summary>
        public System.Data.DataSet GetUccDetails(int? vRecordnumber, bool AllRecords, string ccliencode, out int Count)
        {
            // Starts as an empty DataSet and is replaced by the result of ExecuteDataSet. When an
            // exception is thrown, nothing is returned.
            System.Data.DataSet ds = new System.Data.DataSet();
            // Stays null until the SQL has been built and turned into a command, which is why the
            // finally block checks it before disposing.
            System.Data.Common.DbCommand dbcmd = null;
            string stSql = string.Empty;
            string userinfo = string.Empty;

            // The same ldclasslibrary instance goes to Initconnection and later supplies the
            // operator filter in the all-records branch. Initconnection runs outside the try, so a
            // failure there reaches the caller without being rewrapped.
            Ldcommon.ldclasslibrary ldcommonDll = new Ldcommon.ldclasslibrary();
            DBConnection.Initconnection(CurrUserObj, ldcommonDll, "");
            try
            {
                // Count is an out parameter, so it has to be assigned before any normal return; it
                // is set to 0 here and not changed afterwards.
                Count = 0;
                if (AllRecords)
                {
                    // Inner join on clicode, so only detail rows with a matching client1 record
                    // appear, one output row per detail row; a client with three UCC rows yields
                    // three rows.
                    stSql = "SELECT a.*,b.clientname FROM db_ledger.cliuccdetails a,db_ledger.client1 b where a.clicode=b.clicode ";
                    stSql = stSql + "and a.firmnumber=" + CurrUserObj.FirmNumber;
                    // The filter text is appended directly after the firm condition with no
                    // separator, so any text it returns must start with its own connective for the
                    // WHERE clause to stay valid.
                    stSql += ldcommonDll.Loginoperatorfilter("a.clicode", "b.clicode", 1, true);
                }
                else
                {
                    // Each column is a correlated subquery on cliuccdetails with ORDER BY Seqnum
                    // LIMIT 1, so every value is taken from the client's lowest-Seqnum row.
                    // Example: detail rows with Seqnum 2, 5 and 9 give one output row built from
                    // the Seqnum 2 row. Because client1 drives the query, a client with no detail
                    // row still returns one row, with NULL in all these columns.
                    stSql = "SELECT * FROM (";
                    stSql = stSql + " SELECT b.firmnumber,b.clicode,b.clientname,";
                    stSql = stSql + "(Select seqnum from db_ledger.cliuccdetails a where a.firmnumber=b.firmnumber and ";
                    stSql = stSql + "a.clicode = b.clicode Order By Seqnum Limit 1) Seqnum,  ";
                    stSql = stSql + "(Select ucccode from db_ledger.cliuccdetails a where a.firmnumber=b.firmnumber and ";
                    stSql = stSql + "a.clicode= b.clicode  Order By Seqnum Limit 1) UCCCode, ";
                    stSql = stSql + "(Select currentstatus from db_ledger.cliuccdetails a  where a.firmnumber=b.firmnumber and ";
                    stSql = stSql + "a.clicode = b.clicode Order By Seqnum Limit 1) currentStatus, ";
                    stSql = stSql + "(Select clistatus from db_ledger.cliuccdetails a where a.firmnumber=b.firmnumber and ";
                    stSql = stSql + "a.clicode = b.clicode Order By Seqnum Limit 1) ClientStatus, ";
                    stSql = stSql + "(Select CertificationDate from db_ledger.cliuccdetails a where a.firmnumber=b.firmnumber and ";
                    stSql = stSql + "a.clicode = b.clicode Order By Seqnum Limit 1) CertificationDate, ";
                    stSql = stSql + "(Select KYCDate from db_ledger.cliuccdetails a where a.firmnumber=b.firmnumber and ";
                    stSql = stSql + "a.clicode = b.clicode Order By Seqnum Limit 1) KYCDate, ";
                    stSql = stSql + "(Select KYCProcessedBy from db_ledger.cliuccdetails a where a.firmnumber=b.firmnumber and ";
                    stSql = stSql + "a.clicode = b.clicode Order By Seqnum Limit 1) KYCProcessedBy, ";
                    stSql = stSql + "(Select TaxStatus from db_ledger.cliuccdetails a where a.firmnumber=b.firmnumber and ";
                    stSql = stSql + "a.clicode = b.clicode Order By Seqnum Limit 1) TaxStatus, ";
                    stSql = stSql + "(Select IdType from db_ledger.cliuccdetails a where a.firmnumber=b.firmnumber and ";
                    stSql = stSql + "a.clicode = b.clicode Order By Seqnum Limit 1) IdType, ";
                    stSql = stSql + "(Select IDNumber from db_ledger.cliuccdetails a where a.firmnumber=b.firmnumber and ";
                    stSql = stSql + "a.clicode = b.clicode Order By Seqnum Limit 1) IDNumber, ";
                    stSql = stSql + "(Select Email from db_ledger.cliuccdetails a where a.firmnumber=b.firmnumber and ";
                    stSql = stSql + "a.clicode = b.clicode Order By Seqnum Limit 1) Email, ";
                    stSql = stSql + "(Select IdDateIssued from db_ledger.cliuccdetails a where a.firmnumber=b.firmnumber and ";
                    stSql = stSql + "a.clicode = b.clicode Order By Seqnum Limit 1) IdDateIssued, ";
                    stSql = stSql + "(Select House from db_ledger.cliuccdetails a where a.firmnumber=b.firmnumber and ";
                    stSql = stSql + "a.clicode = b.clicode Order By Seqnum Limit 1) House, ";
                    stSql = stSql + "(Select Street from db_ledger.cliuccdetails a where a.firmnumber=b.firmnumber and ";
                    stSql = stSql + "a.clicode = b.clicode Order By Seqnum Limit 1) Street,  ";
                    stSql = stSql + "(Select Locality from db_ledger.cliuccdetails a where a.firmnumber=b.firmnumber and ";
                    stSql = stSql + "a.clicode = b.clicode  Order By Seqnum Limit 1) Locality, ";
                    stSql = stSql + "(Select Landmark from db_ledger.cliuccdetails a where a.firmnumber=b.firmnumber and ";
                    stSql = stSql + "a.clicode = b.clicode   Order By Seqnum Limit 1) Landmark,  ";
                    stSql = stSql + "(Select column1 from db_ledger.cliuccdetails a where a.firmnumber=b.firmnumber and ";
                    stSql = stSql + "a.clicode = b.clicode  Order By Seqnum Limit 1) column1,";
                    stSql = stSql + "(Select column2 from db_ledger.cliuccdetails a where a.firmnumber=b.firmnumber and ";
                    stSql = stSql + "a.clicode = b.clicode   Order By Seqnum Limit 1) column2, ";
                    stSql = stSql + "(Select City from db_ledger.cliuccdetails a where a.firmnumber=b.firmnumber and ";
                    stSql = stSql + "a.clicode = b.clicode  Order By Seqnum Limit 1) City,  ";
                    stSql = stSql + "(Select Taluka from db_ledger.cliuccdetails a where a.firmnumber=b.firmnumber and ";
                    stSql = stSql + "a.clicode = b.clicode  Order By Seqnum Limit 1) Taluka,  ";
                    stSql = stSql + "(Select District from db_ledger.cliuccdetails a where a.firmnumber=b.firmnumber and ";
                    stSql = stSql + "a.clicode = b.clicode   Order By Seqnum Limit 1) District, ";
                    stSql = stSql + "(Select  State from db_ledger.cliuccdetails a where a.firmnumber=b.firmnumber and ";
                    stSql = stSql + "a.clicode = b.clicode  Order By Seqnum Limit 1) State, ";
                    stSql = stSql + "(Select Country from db_ledger.cliuccdetails a where a.firmnumber=b.firmnumber and ";
                    stSql = stSql + "a.clicode = b.clicode  Order By Seqnum Limit 1) Country,";
                    stSql = stSql + "(Select PinCode from db_ledger.cliuccdetails a where a.firmnumber=b.firmnumber and ";
                    stSql = stSql + "a.clicode = b.clicode  Order By Seqnum Limit 1) PinCode,  ";
                    stSql = stSql + "(Select CIorTFC from db_ledger.cliuccdetails a where a.firmnumber=b.firmnumber and ";
                    stSql = stSql + "a.clicode = b.clicode  Order By Seqnum Limit 1) CIorTFC, ";
                    stSql = stSql + "(Select ModeofHolding from db_ledger.cliuccdetails a where a.firmnumber=b.firmnumber and ";
                    stSql = stSql + "a.clicode = b.clicode  Order By Seqnum Limit 1) ModeofHolding,  ";
                    stSql = stSql + "(Select RemisierIndicator from db_ledger.cliuccdetails a where a.firmnumber=b.firmnumber and ";
                    stSql = stSql + "a.clicode = b.clicode  Order By Seqnum Limit 1) RemisierIndicator, ";
                    stSql = stSql + "(Select SEBIClientCategory from db_ledger.cliuccdetails a where a.firmnumber=b.firmnumber and ";
                    stSql = stSql + "a.clicode = b.clicode   Order By Seqnum Limit 1) SEBIClientCategory, ";
                    stSql = stSql + "(Select SBUClientCategory from db_ledger.cliuccdetails a where a.firmnumber=b.firmnumber and ";
                    stSql = stSql + "a.clicode = b.clicode   Order By Seqnum Limit 1) SBUClientCategory, ";
                    stSql = stSql + "(Select SettlementStatus from db_ledger.cliuccdetails a where a.firmnumber=b.firmnumber and ";
                    stSql = stSql + "a.clicode = b.clicode  Order By Seqnum Limit 1) SettlementStatus, ";
                    stSql = stSql + "(Select DDPITransactionStatus from db_ledger.cliuccdetails a where a.firmnumber=b.firmnumber and ";
                    stSql = stSql + "a.clicode = b.clicode Order By Seqnum Limit 1) DDPITransactionStatus, ";
                    stSql = stSql + "(Select DeactivationDate from db_ledger.cliuccdetails a where a.firmnumber=b.firmnumber and ";
                    stSql = stSql + "a.clicode = b.clicode   Order By Seqnum Limit 1) DeactivationDate, ";
                    stSql = stSql + "(Select ReasonforDeactivation from db_ledger.cliuccdetails a where a.firmnumber=b.firmnumber and ";
                    stSql = stSql + "a.clicode = b.clicode   Order By Seqnum Limit 1) ReasonforDeactivation, ";
                    stSql = stSql + "(Select SignUpdate from db_ledger.cliuccdetails a where a.firmnumber=b.firmnumber and ";
                    stSql = stSql + "a.clicode = b.clicode   Order By Seqnum Limit 1) SignUpdate, ";
                    stSql = stSql + "(Select CheckerDate from db_ledger.cliuccdetails a where a.firmnumber=b.firmnumber and ";
                    stSql = stSql + "a.clicode = b.clicode   Order By Seqnum Limit 1) CheckerDate, ";
                    stSql = stSql + "(Select entryType from db_ledger.cliuccdetails a where a.firmnumber=b.firmnumber and ";
                    stSql = stSql + "a.clicode = b.clicode   Order By Seqnum Limit 1)  entryType,";
                    stSql = stSql + "(Select Enteredby from db_ledger.cliuccdetails a where a.firmnumber=b.firmnumber and ";
                    stSql = stSql + "a.clicode= b.clicode   Order By Seqnum Limit 1) Enteredby,";
                    stSql = stSql + "(Select entrydatetime	 from db_ledger.cliuccdetails a where a.firmnumber=b.firmnumber and ";
                    stSql = stSql + "a.clicode = b.clicode   Order By Seqnum Limit 1) entrydatetime,";
                    stSql = stSql + "(Select revisedby	 from db_ledger.cliuccdetails a where a.firmnumber=b.firmnumber and ";
                    stSql = stSql + "a.clicode = b.clicode   Order By Seqnum Limit 1) revisedby,";
                    stSql = stSql + "(Select revisiondt	 from db_ledger.cliuccdetails a where a.firmnumber=b.firmnumber and ";
                    stSql = stSql + "a.clicode = b.clicode   Order By Seqnum Limit 1) revisiondt";
                    // The inner query covers every client of the firm. Narrowing to one client
                    // code happens only in the outer query over the derived table qry.
                    stSql = stSql + " FROM db_ledger.client1 b WHERE firmnumber='" + CurrUserObj.FirmNumber + "'";
                    // Single quotes in the code are doubled before it is placed in the literal, so
                    // AB'C becomes 'AB''C'. A null code is treated as an empty string.
                    stSql = stSql + ") qry where clicode='" + (ccliencode ?? string.Empty).Replace("'", "''") + "'";
                }
                dbcmd = db.GetSqlStringCommand(stSql);
                // dbcmd is passed by reference, so whatever DBHelper.AddCursor sets on the command
                // is in place when ExecuteDataSet runs.
                DBHelper.AddCursor(ref dbcmd, "CURSOR");
                ds = db.ExecuteDataSet(dbcmd);
                // The remark reads ALL only when ccliencode is exactly "ALL", compared
                // case-sensitively; "all", null or any real code give Selected, whatever
                // AllRecords is.
                string occRemarks = "Client Code: " + ((ccliencode == "ALL") ? "ALL" : "Selected");
                short iModule = 1382;
                // Written only after the query has returned, so a failed query leaves no history
                // entry. Because this call is inside the try, its own failure is rewrapped like a
                // query failure and the fetched DataSet is not returned.
                new DAL.dalLDClassLibrary(CurrUserObj).OptionHistory("Exit", occRemarks, (int)iModule, "ClientUCC Code History", "", "", 0, true, 1);
            }
            catch (System.Exception ex)
            {
                // Callers receive a plain System.Exception holding only the original message text;
                // the original exception type and inner exception are not carried along.
                throw new System.Exception(ex.Message.ToString());
            }
            finally
            {
                // Runs on both success and failure. The DataSet has already been filled by then,
                // so disposing the command does not affect the returned data.
                if (dbcmd != null) dbcmd.Dispose();
            }
            return ds;
        }
        
    }
}
