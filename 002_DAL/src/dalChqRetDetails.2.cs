using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.VisualBasic;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Ldcommon;
using System.Data;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Diagnostics;
using Oracle.ManagedDataAccess.Client;

namespace DAL
{
	/// <summary>
	/// Data access for cheque-return memos. The constructor opens the connection held in
	/// _objldclass, and each of the three data methods kills it in its finally block.
	/// </summary>
	public partial class dalChqRetDetails : DalDispose
	{
		Database database;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Model.modUser _CurruserObj;
		string _errormsg;

        ldclasslibrary _objldclass = null;


        /// <summary>
        /// Initconnection opens the connection that the save and box-fill methods start their
        /// transactions on.
        /// </summary>
        public dalChqRetDetails(Model.modUser vCurrUserObj)
		{
			CurrUserObj = vCurrUserObj;

			database = DBHelper.GetDatabase(CurrUserObj);

			_objldclass = new ldclasslibrary();
			string strres = DBConnection.Initconnection(CurrUserObj, _objldclass, "");
        }


        //Public Properties

        public Model.modUser CurrUserObj
		{
			get { return _CurruserObj; }
			set { _CurruserObj = value; }
		}

		/// <summary>
		/// When CheckedValue is null, neither branch runs, so the method returns null unless an
		/// error message was set.
		/// </summary>
		public DataTable getChqRetDetails(Model.modChqRetDetailsparam param)
		{

			dalLDClassLibrary ObjList = new dalLDClassLibrary(CurrUserObj);
			ObjList.OptionHistory("ldrakshak;ChequeReturnMemo", "SELECTED--", 2271, "", "", "", 0, true, 1);
            DataTable dt = null;

            DateTime? vFromDate = null;
            DateTime? vToDate = null;

            dalvezo.rel objChqMemo = new dalvezo.rel();

            try
            {
                // The true branch filters by date range only, so every filter slot is blank, zero
                // or -1.
                if (param.CheckedValue == true)
                {
                    vFromDate = Convert.ToDateTime(param.FromDate);
                    vToDate = Convert.ToDateTime(param.ToDate);
                    dt = objChqMemo.Chqbouncerequest(Convert.ToDateTime(vFromDate), Convert.ToDateTime(vToDate), _objldclass, 1,
                                                     "", "", "", Convert.ToDouble(null), 0, "",
                                                     "", -1, "", "", param.tnPreviousyear);
                }
                else if (param.CheckedValue == false)
                {
                    // Convert.ToDateTime of a null boxed date gives DateTime.MinValue, so the date
                    // arguments carry MinValue here.
                    vFromDate = null;
                    vToDate = null;
                    // IndexSlcd chooses the one slot that gets AllFilter. Index 2 is prefixed with
                    // "--". Indexes 3 and 6 parse AllFilter as a double, so non-numeric text
                    // throws FormatException.
                    dt = objChqMemo.Chqbouncerequest(Convert.ToDateTime(vFromDate), Convert.ToDateTime(vToDate), _objldclass, 1,
                                                     param.IndexSlcd == 0 ? param.AllFilter : "",param.IndexSlcd == 1 ? param.AllFilter : "" ,
                                                    param.IndexSlcd == 2 ? "--" + param.AllFilter : "", param.IndexSlcd == 3 ? Convert.ToDouble(param.AllFilter) : Convert.ToDouble(null), 1,
                                                    param.IndexSlcd == 4 ? param.AllFilter : "", param.IndexSlcd == 5 ? param.AllFilter : "", param.IndexSlcd == 6 ? Convert.ToDouble(param.AllFilter) : -1,
                                                    "",param.IndexSlcd == 7 ? param.AllFilter : "",param.tnPreviousyear);
                }


                // The call reports failure through gcErrormessage instead of throwing, so the
                // message is checked and raised here.
                _errormsg = _objldclass.gcErrormessage;
                if (ErrorHelper.HasError(_errormsg))
                    throw new Exception(_errormsg);
                return dt;
            }
            finally
            {
                DBConnection.Kill(_objldclass);
                objChqMemo.Dispose();
                objChqMemo = null;
            }
        }


        public string StatusQuery()
		{

			string strqry = string.Empty;
			strqry = "SELECT VALUE,SELECTION,SRNO FROM LDMASTER WHERE FIRMNO = '" + CurrUserObj.FirmNumber + "' AND NMASTERID = 3 AND CVALUE1='Y' ORDER BY SRNO  ";

			return strqry;
		}

        public string ReasonMemoQuiry()
        {
            string strqry = string.Empty;
            strqry = "select VALUE,SELECTION FROM LDMASTER WHERE FIRMNO = '" + CurrUserObj.FirmNumber + "' AND NMASTERID=9 and CSTATUSIND='A'";
            return strqry;
        }

        public string cBoxSeries()
        {
            string strqry = string.Empty;
            strqry = @"select HDRTAB.CBOXSERIESCODE as CBOXSERIESCODE,
                        HDRTAB.CBOXSERIESCODE||'(done by:'||HDRTAB.USERNAME||')' as CBOXSERIESCODE1 --CODE ADD 
                        from NCASH_BOX_FILL_HDR   HDRTAB
                        where increment_slno=(select MAX(increment_slno)
                        from NCASH_BOX_FILL_HDR HDRTAB where firmno='" + CurrUserObj.FirmNumber + @"' 
                        and cstatusind<>'D')";
            return strqry;
        }

        public string LastRowQuery(string cbox)
        {
            string strqry = string.Empty;
            strqry = "SELECT VNO,";
            strqry += "Qchqbox";
            // VALUE1 takes each GENKEY's status-C DC total minus its CP total. A negative result
            // becomes its absolute value and anything else becomes 0, rounded to 2 places. For
            // example, DC 500 and CP 800 give 300, while DC 800 and CP 500 give 0.
            strqry = strqry + @"
            ,                                     
            MAX(DOCTYPE) AS DOCTYPE,  
            MAX(Qamountrecieved) AS Qamountrecieved,
            MAX(Qchqtotamt) AS Qchqtotamt, 
            MAX(total_amount) AS total_amount,
            MAX(NCHEQUECOUNT) AS NCHEQUECOUNT,
            MAX(NTOTALAMT) AS NTOTALAMT, 
            MAX(NSTARTBOXNO) AS NSTARTBOXNO,
            MAX(NENDBOXNO) AS NENDBOXNO 
            FROM 
			( SELECT DT.NLASTCHQNOUSED  AS VNO,
                           DT.CBOXNO  as QCHQBOX, 
                          'REC' AS DOCTYPE, DT.CBOXNO AS Qamountrecieved, DT.CBOXNO  AS Qchqtotamt, 
						SCM1.VALUE1 AS totaL_amount,'' AS  NCHEQUECOUNT,'' AS NTOTALAMT,
                                '' AS NSTARTBOXNO,'' AS NENDBOXNO
                            FROM NCASH_BOX_FILL_HDR   DT 
                              INNER JOIN ( SELECT DTA.GENKEY, ROUND(CASE WHEN NVL(SUM(CASE WHEN DTA.CSTATUSIND='C' AND DTA.CFLAG='DC' THEN  NVL(DTA.NAMOUNT,0) ELSE 0 END - CASE WHEN DTA.CSTATUSIND='C' AND DTA.CFLAG='CP' THEN  NVL(DTA.NAMOUNT,0)  ELSE 0 END),0)<0 THEN ABS(NVL(SUM(CASE WHEN DTA.CSTATUSIND='C' AND DTA.CFLAG='DC' THEN  NVL(DTA.NAMOUNT,0) ELSE 0 END - CASE WHEN DTA.CSTATUSIND='C' AND DTA.CFLAG='CP' THEN  NVL(DTA.NAMOUNT,0)  ELSE 0 END),0)) WHEN NVL(SUM(CASE WHEN DTA.CSTATUSIND='C' AND DTA.CFLAG='DC' THEN  NVL(DTA.NAMOUNT,0) ELSE 0 END - CASE WHEN DTA.CSTATUSIND='C' AND DTA.CFLAG='CP' THEN  NVL(DTA.NAMOUNT,0)  ELSE 0 END),0)>0 THEN 0 ELSE 0 END,2) AS VALUE1
                        FROM GTEMPLEDGER DTA
                        WHERE DTA.CCANCELLED='N'
                        GROUP BY DTA.GENKEY)SCM1 ON SCM1.GENKEY=DT.NBOXSRNO
                            WHERE DT.CBOXNO='" + (cbox ?? string.Empty).Replace("'", "''") + "' ";
            strqry += " AND DT.CSTATUSIND<>'D' ";
            strqry += "  ) t ";
            strqry += " where 1=1";
            // Quotes in cbox are doubled so the text stays one literal, and a null cbox matches an
            // empty box number.
            strqry = strqry + " and Qchqbox='" + (cbox ?? string.Empty).Replace("'", "''") + "' GROUP BY VNO,Qchqbox";
            return strqry;
        }

		public string Defaultstatus1Query()
        {
            string strqry = string.Empty;

            strqry = "SELECT VALUE,SELECTION,SRNO FROM LDMASTER WHERE FIRMNO = '" + CurrUserObj.FirmNumber + "' AND NMASTERID = 3 AND CVALUE1='Y' ORDER BY SRNO  ";

            return strqry;
        }

		public string SaveChqRetDetails(List<Model.modChqRetDetails> list, Model.modChqRetDetailsparam param)
		{
			dalLDClassLibrary ObjList = new dalLDClassLibrary(CurrUserObj);
			// Only "N" or "Add" is logged as ADDED; every other state is logged as EDITED.
			ObjList.OptionHistory("ldrakshak;ChequeReturnMemo", "ADDED/EDITED/DELETED--" + (param.UserState == "N" | param.UserState == "Add" ? "ADDED" : "EDITED"), 2271, "", "", "", 0, true, 1);

            string retmsg = "N";

            OracleTransaction odt = null;
			// One transaction covers every item and the edit step, so any failure rolls back all
			// rows written so far.
			odt = _objldclass.gcConn.BeginTransaction();
			OracleCommand ocmd = _objldclass.gcConn.CreateCommand();
			ocmd.CommandType = CommandType.Text;
			ocmd.Transaction = odt;
			// Name binding is needed because PVNO, PFIRMNO and PUSERNAME occur more than once in
			// the text.
			ocmd.BindByName = true;
			int result = 0;

			try
			{
				if (param.UserState == "N" | param.UserState == "Add")
				{
					foreach (Model.modChqRetDetails item in list)
					{
						string strquery = string.Empty;
						// Both inserts run in one anonymous block. Each table takes its next
						// TRANSSLNO per voucher and firm as max+1, so a voucher holding rows 1 to
						// 3 gets 4.
						strquery += " BEGIN INSERT INTO ";
						strquery = strquery + " LEDGER(CVOUCHERNUMBER,FIRMNO,TRANSSLNO,CPOSTEDINDICATOR,CSTATUSIND,CACCOUNTCODE,CDOCTYPE,CFLAG,";
						strquery = strquery + " CNARRATION,CNARRATION1,DTOLASTMODIFIED,CENTEREDBY,DATETIME,CARDNO,NAMOUNT) VALUES ( :PVNO,:PFIRMNO,";
						strquery = strquery + " (select nvl(max(TRANSSLNO),0)+1 from LEDGER where CVOUCHERNUMBER=:PVNO and FIRMNO=:PFIRMNO ),'O',";
						strquery = strquery + " 'A',:PACCCODE,'RJV','CP',";
						strquery = strquery + " :PCHQDATE||'--(No:'||:PBOXNO||'-'||";
						strquery = strquery + " :PREASON||' '||:PFIRSTMSG||' '||:PSECONDMSG||' '||:PTHIRDMSG||' ,'||";
						strquery = strquery + " :PFINALMSG||'--Advise('||:PFIRSTSEL||'/'||:PSECONDSEL||'/'||:PTHIRDSEL||'/'||:PFINALSEL||')--Sts:('||:PSTATUS||')',";
						strquery = strquery + " :PREMARK1||:PREMARK2,SYSDATE,";
						strquery = strquery + " :PUSERNAME,:PMACHINEIP,";
						strquery = strquery + " :PCHEQUENO,:PAMOUNT); ";
						strquery = strquery + " INSERT INTO GTEMPLEDGER(CEFFECTFLAG,CVOUCHERNUMBER,FIRMNO,TRANSSLNO,CPOSTEDINDICATOR,CSTATUSIND,CACCOUNTCODE,CDOCTYPE,CFLAG,";
						strquery = strquery + " CNARRATION,CNARRATION1,DTOLASTMODIFIED,CENTEREDBY,DATETIME,CCONSUMERID,NAMOUNT,CLASTMODIFIEDBY,DLASTMODIFIED,CSTATUS) VALUES('--',:PVNO,:PFIRMNO,";
						strquery = strquery + " (select nvl(max(TRANSSLNO),0)+1 from GTEMPLEDGER where CVOUCHERNUMBER=:PVNO and FIRMNO=:PFIRMNO ),";
						strquery = strquery + " 'O','A',:PACCCODE,'RJV','CP',";
						strquery = strquery + " :PCHQDATE||'--(No:'||:PBOXNO||'-'||";
						strquery = strquery + " :PREASON||' '||:PFIRSTMSG||' '||:PSECONDMSG||' '||:PTHIRDMSG||' ,'||";
						strquery = strquery + " :PFINALMSG||'--Advise('||:PFIRSTSEL||'/'||:PSECONDSEL||'/'||:PTHIRDSEL||'/'||:PFINALSEL||')--Sts:('||:PSTATUS||')',";
						strquery = strquery + " :PREMARK1||:PREMARK2,SYSDATE,";
						strquery = strquery + " :PUSERNAME,:PMACHINEIP,";
						strquery = strquery + " :PCHEQUENO,:PAMOUNT,:PUSERNAME,SYSDATE,'C'); END; ";

						ocmd.CommandText = strquery;
						ocmd.Parameters.Clear();
						ocmd.Parameters.Add("PVNO", DbValue(item.CVOUCHERNUMBER));
						ocmd.Parameters.Add("PFIRMNO", DbValue(CurrUserObj.FirmNumber));
						ocmd.Parameters.Add("PACCCODE", DbValue(item.CACCOUNTCODE));
						// The date goes into the narration as dd-MMM-yyyy text, with a month
						// abbreviation from the current culture. A null date prints as
						// 01-Jan-0001.
						ocmd.Parameters.Add("PCHQDATE", Convert.ToDateTime(item.DCHEQUEDATE).ToString("dd-MMM-yyyy"));
						ocmd.Parameters.Add("PBOXNO", DbValue(item.CBOXNO));
						ocmd.Parameters.Add("PREASON", DbValue(item.CREASON));
						ocmd.Parameters.Add("PFIRSTMSG", DbValue(item.CFIRSTMESSAGE));
						ocmd.Parameters.Add("PSECONDMSG", DbValue(item.CSECONDMESSAGE));
						ocmd.Parameters.Add("PTHIRDMSG", DbValue(item.CTHIRDMESSAGE));
						ocmd.Parameters.Add("PFINALMSG", DbValue(item.CFINALMESSAGE));
						ocmd.Parameters.Add("PFIRSTSEL", item.FirstSelected.ToString());
						ocmd.Parameters.Add("PSECONDSEL", item.SecondSelected.ToString());
						ocmd.Parameters.Add("PTHIRDSEL", item.ThirdSelected.ToString());
						ocmd.Parameters.Add("PFINALSEL", item.FinalSelected.ToString());
						ocmd.Parameters.Add("PSTATUS", DbValue(item.CSTATUS));
						ocmd.Parameters.Add("PREMARK1", DbValue(item.CREMARK1));
						ocmd.Parameters.Add("PREMARK2", DbValue(item.CREMARK2));
						ocmd.Parameters.Add("PUSERNAME", DbValue(CurrUserObj.UserName));
						ocmd.Parameters.Add("PMACHINEIP", DbValue(item.CMACHINEIP));
						ocmd.Parameters.Add("PCHEQUENO", DbValue(item.CHEQUENO));
						ocmd.Parameters.Add("PAMOUNT", DbValue(item.NVOUCHERAMOUNT));

						ocmd.ExecuteNonQuery();
					}
				}


				// An edit inserts nothing and only reads list[0], so an empty list throws. That
				// throw is rolled back and rethrown.
				if (param.UserState == "Edit")
				{
					string strquery1 = string.Empty;

					strquery1 = "select count(CVOUCHERNUMBER) as Cnt from uploadledgertable where CVOUCHERNUMBER=:PVNO and FIRMNO=:PFIRMNO";
					ocmd.CommandText = strquery1;
					ocmd.Parameters.Clear();
					ocmd.Parameters.Add("PVNO", DbValue(list[0].CVOUCHERNUMBER));
					ocmd.Parameters.Add("PFIRMNO", DbValue(CurrUserObj.FirmNumber));

					result = 0;
					result = Convert.ToInt32(ocmd.ExecuteScalar());
					// An edit is allowed only when exactly one upload row exists. Posting is reset
					// to 'S' with DTOPOST cleared, and a count of 0 or more than 1 aborts the
					// transaction.
					if (result == 1)
					{
						strquery1 = "";
						strquery1 += " UPDATE UPLOADLEDGERTABLE SET CPOSTEDINDICATOR = 'S' ,DTOPOST = NULL  ";
						strquery1 = strquery1 + " WHERE CVOUCHERNUMBER=:PVNO  AND  FIRMNO = :PFIRMNO";
						ocmd.CommandText = strquery1;
						ocmd.ExecuteNonQuery();
					}
					else
					{
						throw new Exception("Can Not Edit this Record.. - Try Again Later");
					}

				}


				// Any other UserState reaches here having run nothing, so an empty transaction
				// commits and "G" is returned.
				odt.Commit();
				ocmd.Dispose();
				ocmd = null;

				// "G" marks success. Failures leave by exception, so "N" is never returned.
				retmsg = "G";
			}
			catch (Exception ex)
			{
				odt.Rollback();

				// ORA-20001 is turned into "Date Already Exists". Other errors are rethrown as a
				// plain Exception carrying only the message.
				if (ex.Message.StartsWith("ORA-20001:"))
				{
					throw new Exception("Date Already Exists");
				}
				else
				{
					throw new Exception(ex.Message);
				}
			}
			finally
			{
				DBConnection.Kill(_objldclass);

			}
			return retmsg;
		}

		/// <summary>
		/// Closes the pending, non-deleted rows of the series that have a nonzero used amount. Rows
		/// whose NUSED_AMT is null or 0 stay open, and "G" is returned even when no row matched.
		/// </summary>
		public string UpdateBoxfillStatus(string boxseries)
		{
            string retmsg = "N"; 

            OracleTransaction odt = null;
			odt = _objldclass.gcConn.BeginTransaction();
			OracleCommand ocmd = _objldclass.gcConn.CreateCommand();
			ocmd.CommandType = CommandType.Text;
			ocmd.Transaction = odt;
			ocmd.BindByName = true;
			try
			{

				string strquery = string.Empty;

				strquery += " Update NCASH_BOX_FILL_HDR set CSTATUSIND='C' ";
				strquery = strquery + " where CBOXSERIESCODE=:PBOXSERIES and FIRMNO=:PFIRMNO";
				strquery += " AND CSTATUSIND<>'D'";
				strquery += " AND NVL(NUSED_AMT,0)<>0";
				strquery += " AND CSTATUS = 'PENDING'";
				ocmd.CommandText = strquery;
				ocmd.Parameters.Add("PBOXSERIES", DbValue(boxseries));
				ocmd.Parameters.Add("PFIRMNO", DbValue(CurrUserObj.FirmNumber));
				int result = ocmd.ExecuteNonQuery();

				odt.Commit();
				ocmd.Dispose();
				ocmd = null;

				retmsg = "G";

			}
			catch (Exception ex)
			{
				odt.Rollback();

				if (ex.Message.StartsWith("ORA-20001:"))
				{
					throw new Exception("Date Already Exists");
				}
				else
				{
					throw new Exception(ex.Message);
				}
			}
			finally
			{
				DBConnection.Kill(_objldclass);

			}
			return retmsg;

		}

		/// <summary>
		/// Maps null to DBNull.Value so the provider binds a SQL NULL.
		/// </summary>
		private static object DbValue(object value)
		{
			return value ?? DBNull.Value;
		}

	}
}
