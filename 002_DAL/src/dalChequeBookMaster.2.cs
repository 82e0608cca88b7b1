using System;
using System.Data;
using System.Data.Common;
using System.Text;

using Ldcommon;
using Model;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace DAL
{
    public partial class dalChequeBookMaster : DalDispose
    {
        Database db;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private Model.modUser _CurrUserObj;
        private  ldclasslibrary ldObj = null;

        public dalChequeBookMaster(Model.modUser vCurrUserObj)
        {
            // CurrUserObj must be set before GetDatabase and Initconnection, because both read it.
            CurrUserObj = vCurrUserObj;
            db = DBHelper.GetDatabase(CurrUserObj);
            ldObj = new ldclasslibrary();
            DBConnection.Initconnection(CurrUserObj, ldObj, "");
        }

        public Model.modUser CurrUserObj
        {
            get { return _CurrUserObj; }
            set { _CurrUserObj = value; }
        }

        /// <summary>
        /// Rows are numbered newest first by EntryDate, and row_num starts at 1. Count is set to 0
        /// and is never changed in this method.
        /// </summary>
        public DataSet GetdalCHQBookLoad(int? RecordNum, bool AllRecords,out int Count)
        {
            DataSet ds = new DataSet();
            DbCommand dbCmd = null;
            Count = 0;
               string strSql = string.Empty;
            try
            {
                strSql = " Select bookNum,EntryDate,BankShrtName,StartNum,Endnum,acctnum,Act,Allotted,Used,BookCancelled,Reason,CancelUser, Frequency FROM ( SELECT row_number() over (order by mCB.EntryDate desc) as row_num, mCB.BookNum,Mcb.EntryDate,Mb.BankShrtName,mCB.StartNum,mCb.Endnum,MCB.acctnum,";
                // Act codes L, C, U and A become display labels. A book shows as cancelled when
                // Dis_GL is above zero.
                strSql += " (Case ACT When 'L'  then 'Allotted' When 'C' Then 'Cancelled' When 'U' Then 'Updated' When 'A' Then 'Approved' End) As Act, Allotted,Used,Case When Dis_GL > 0 Then 'YES' Else 'NO' End As BookCancelled,";
                // Any freqtype other than N, D or W is shown as Per Month.
                strSql += " mcb.reason,mcb.cancelUser,case when freqtype = 'N' then 'Not Defined' when freqtype = 'D' then 'Per Day' when freqtype = 'W' then 'Per Week' else 'Per Month' end as Frequency FROM Mst_ChequeParameters MCB Left outer Join Mst_Banks MB on mb.BankCode = mCb.BankCode";
                if (AllRecords)
                {
                    strSql = strSql + " Where mb.firmnumber = '" + CurrUserObj.FirmNumber + "') as tbl Where 1=1  and mcb.EntryDate>=@FromDate and mcb.EntryDate<=@ToDate ";
                    strSql = DBHelper.QueryCreator(new string[] { strSql, " and firmNumber='" + CurrUserObj.FirmNumber + "'" });
                }
                else
                {
                    if (!RecordNum.HasValue)
                    {
                        strSql = strSql + " Where mb.firmnumber = '" + CurrUserObj.FirmNumber + "') as tbl Where 1=1  and mcb.EntryDate>=@FromDate and mcb.EntryDate<=@ToDate ";
                        if (!AllRecords)
                        {
                            // This skips only the newest row, row_num 1.
                            strSql += " And row_num >" + (1).ToString();
                        }
                        strSql = DBHelper.QueryCreator(new string[] { strSql, " and firmNumber='" + CurrUserObj.FirmNumber + "'" });
                    }
                    else
                    {
                        // RecordNum skips that many of the newest rows. For example, RecordNum 20
                        // returns row_num 21 onward.
                        strSql = String.Concat(strSql, " Where mb.firmnumber = '", CurrUserObj.FirmNumber, "') as tbl Where 1=1  and mcb.EntryDate>=@FromDate and mcb.EntryDate<=@ToDate And row_num > ", RecordNum);
                    }
                }

                dbCmd = db.GetSqlStringCommand(strSql);
                DBHelper.AddCursor(ref dbCmd, "p_cursor");
                DBHelper.AddCursor(ref dbCmd, "p_cursor1");


                ds = db.ExecuteDataSet(dbCmd);
            }
            finally
            {
                if (dbCmd != null)
                    dbCmd.Dispose();
            }
            return ds;
        }

  	/// <summary>
  	/// Returns null on success and the exception message on failure; exceptions are caught here and
  	/// never rethrown. The option history call runs before the procedure and is not undone here if
  	/// the procedure then fails.
  	/// </summary>
  	public string GetdalChqBookDetails(Model.GetChequeBookMaster param,string UserAction)
        {
            string strMsg = null;
            string strSql = string.Empty;
            DbCommand dbCmd = null;
            DataSet dsCount = new DataSet();
            try
            {
                // UserAction is compared case-sensitively against the same labels the load query
                // shows for Act, so only these three display strings build the command.
                if ( UserAction=="Updated" || UserAction=="Cancelled"  || UserAction == "Approved")
                {
                    string strHistMsg = "Cheque Book Details for BankCode:" + param.BankCode + " and BookNumber:" + param.BookNumber + " and Op.Type: " + UserAction;
                    string sOption = "Frm_ChequeBookMaster";
                    const int rightscode1 = 1347;
                    new dalLDClassLibrary(CurrUserObj).OptionHistory(sOption, strHistMsg, rightscode1, "Add", "", "", 0, true, 1);

                    dbCmd = db.GetStoredProcCommand("SP_GetChequeBookDetails_1212");
                    db.AddInParameter(dbCmd, "firmnumber", DbType.String, CurrUserObj.FirmNumber);
                    // Only the first four characters of FinancialYear are passed. A shorter value
                    // makes Substring throw, and that message is returned to the caller.
                    db.AddInParameter(dbCmd, "year", DbType.String, CurrUserObj.FinancialYear.Substring(0,4));
                    db.AddInParameter(dbCmd, "Sbankcode", DbType.String, param.BankCode);

                    db.AddInParameter(dbCmd, "bNumber", DbType.Double, param.BookNumber);

                    db.AddInParameter(dbCmd, "sn", DbType.Double, param.StartNum);
                    db.AddInParameter(dbCmd, "en", DbType.Double, param.EndNum);
                    db.AddInParameter(dbCmd, "st", DbType.String, param.icuact);
                }
                
                int intaff = db.ExecuteNonQuery(dbCmd);
                
            }           
            catch (Exception Ex)
            {
                strMsg = Ex.Message;
            }
            finally
            {
                if (dbCmd != null)
                    dbCmd.Dispose();
            }
            return strMsg;
        }

       /// <summary>
       /// Lists only corporate banks (Iscorporatebank '1') of the current firm. The inner joins
       /// leave out any book with no details or handover row. The highest start number comes first.
       /// </summary>
       public DataSet getWholeChequeBookdal()
        {
            DataSet ds = new DataSet();
            DbCommand dbCmd = null;           
            StringBuilder strsql = new StringBuilder();
            try
            {
                strsql.Append(" Select mb.BankShrtName,mcHq.BankCode,mCHQ.StartNum,mCHQ.Endnum,mCHQ.acctnum,mb.BankName,mcHq.dis_gl,mcHq.Used ,mcHq.Bookcancelled, mcHq.Firmnumber, mcHq.Entrydate,Mcb.flag,mcb.Entrydate MstEntrydate from mst_banks mb ");
                strsql.Append(" inner join mst_chequeparameters Mcb on mb.bankcode = mcb.bankcode and mb.Iscorporatebank = '1' And mcb.Firmnumber =  mb.Firmnumber inner join mst_chequeparametersdtls Mcbd on Mcbd.bookNum = mcb.booknum and mb.ISCorporatebank = '1' And mcb.Firmnumber =  mb.Firmnumber And Mcbd.Firmnumber = mb.Firmnumber");
                strsql.Append(" inner join mst_chequehandover Mcbh on mcbh.booknum = Mcbd.Booknum  and mcbh.Firmnumber =  mb.Firmnumber");
                strsql.Append(" Where mb.firmnumber = '" + CurrUserObj.FirmNumber + "'  ");
                strsql.Append(" Order by mCHQ.StartNum Desc");
                dbCmd = db.GetSqlStringCommand(strsql.ToString());
                DBHelper.AddCursor(ref dbCmd, "p_cursor");
                ds = db.ExecuteDataSet(dbCmd);

            }
            finally
            {
                if (dbCmd != null)
                    dbCmd.Dispose();
            }
            return ds;
        }

        /// <summary>
        /// Two placeholder rows, '--Select--' and '[ALL]', are added ahead of the firm's active
        /// banks. UNION removes duplicate rows, and the ORDER BY sorts the whole union by
        /// BankShrtName, placeholders included.
        /// </summary>
        public DataSet getBankMaster(string lcFilter)
        {
            DataSet ds = new DataSet();
            DbCommand dbCmd = null;
            StringBuilder strSql = new StringBuilder();
            strSql.Append("Select '--Select--' BankCode,'--Select--' BankShrtName, '--Select--' BankName from Dual ");
            strSql.Append("Union Select '[ALL]' BankCode,'[ALL]' BankShrtName,'[ALL]' BankName from Dual ");
            strSql.Append("Union Select BankCode,BankShrtName,BankName from Mst_Banks where firmNumber='" + CurrUserObj.FirmNumber + "'");
            strSql.Append(" and ActiveStatus='A' order by BankShrtName");

            dbCmd = db.GetSqlStringCommand(strSql.ToString());
            DBHelper.AddCursor(ref dbCmd, "p_cursor");
            ds = db.ExecuteDataSet(dbCmd);
            if (dbCmd != null)
                dbCmd.Dispose();

            return ds;
        }

        public DataSet getChequeDOSDetails()
        {
            DataSet ds = new DataSet();
            DbCommand dbCmd = null;
            string strSql = string.Empty;
            try
            {
                // opType is 1 when nothing is left unaccounted. For example, allotted 50, used 30
                // and balance 20 gives 50-30-20 = 0, so opType is 1.
                strSql = "Select cqp.bookNum, starNum,endnum,act,allotted,entryDate,(case when allotted-used-balance = 0 then 1 else 0 end) as opType from ";
                strSql += " mst_ChequeParameters cqp where acctnum=:acctnum and firmNumber=:firmNumber";
                strSql += " and bankCode=:bankCode";
                // The same :number is tested against both ends, so only books whose range contains
                // that cheque number are returned.
                strSql += " and starnum<=:number and endnum>=:number";
                dbCmd = db.GetSqlStringCommand(strSql);
                DBHelper.AddCursor(ref dbCmd, "p_cursor");
                ds = db.ExecuteDataSet(dbCmd);
            }
            finally
            {
                if (dbCmd != null)
                    dbCmd.Dispose();
            }
            return ds;
        }
    }
}
