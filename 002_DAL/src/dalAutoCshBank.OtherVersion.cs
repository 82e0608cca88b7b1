/*
 * Serves an automatic cash and bank payment screen for the current firm: lock date, folcbd rows,
 * firm flags, client and cheque lookups, client validation before a debit, and the bulk insert of
 * payment rows. Queries are built as SQL text that carries the firm number. They run either
 * through the ldclasslibrary instance set up in the constructor or through the Enterprise Library
 * Database. Lookups throw the library's gcErrormessage when ErrorHelper flags it, while
 * fnClientValidate returns "1" or a reason text. UpdateAutoCashBank splits tilde-delimited input
 * into rows, builds the insert text for each row and sends it to LD_SPAutoCash.
 */
using System;
using System.Data;
using System.Data.Common;
using Ldcommon;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Model;
using Oracle.ManagedDataAccess.Client;
using Microsoft.VisualBasic;

namespace DAL
{
	public class dalAutoCshBank
	{
		/// <summary>
		/// Enterprise Library database used for the validation queries and for the LD_SPAutoCash
		/// call.
		/// </summary>
		Database lbDb; 
		modUser msUser;
		/// <summary>
		/// Library connection used by the lookups and for the Loginoperatorfilter text; it is
		/// opened by DBConnection.Initconnection in the constructor.
		/// </summary>
		ldclasslibrary lclsLDClassLibrary=null;

		public dalAutoCshBank(modUser vCurrUserObj)
		{
			// Must be set first, because both the database lookup and the connection setup read
			// CurrUserObj.
			CurrUserObj=vCurrUserObj;
			
			lbDb = DBHelper.GetDatabase(CurrUserObj);
			lclsLDClassLibrary = new ldclasslibrary();

			string tcErrormsg=DBConnection.Initconnection(CurrUserObj,lclsLDClassLibrary,"");
		}

		public Model.modUser CurrUserObj
		{
			get { return msUser; }
			set{msUser=value;}
		}

	
		/// <summary>
		/// Returns the LOCKDATE of folacca for the firm's branch link; an empty table means there
		/// is no such row.
		/// </summary>
		public DataTable getLockDate()
		{
			try
			{
				DataTable dtValidate_New = new DataTable();
				string tcErrorForFoot=string.Empty;
				string tcCommand=string.Empty;
				tcCommand = tcCommand + "Select LOCKDATE from folacca " ;
				tcCommand = tcCommand + "where BRANCHLINK='" + CurrUserObj.FirmNumber  + "' " ;
				dtValidate_New = lclsLDClassLibrary.Ld_Datatable(tcCommand);
				 
				tcErrorForFoot  =  lclsLDClassLibrary.gcErrormessage; 

				if(ErrorHelper.HasError(tcErrorForFoot)) 
				{
					throw new Exception(tcErrorForFoot);
				}
				return(dtValidate_New);	
		
			}
			finally
			{
				// Kills the library connection whether the query succeeded or threw; getCashBank
				// and getFirmBehaviour do the same.
				DBConnection.Kill(lclsLDClassLibrary);
			}
		}

		
		
		public DataTable getCashBank()
		{
			try
			{
				DataTable dtValidate_New = new DataTable();
				string tcErrorForFoot=string.Empty;
				string tcCommand=string.Empty;
				// Lists the firm's folcbd rows with account, cheque number, payee, amount and
				// date.
				tcCommand = tcCommand + "Select Ac,CHQNO,PayTo,AMOUNT,DATED from folcbd " ;
				tcCommand = tcCommand + "  Where BranchLink = '" + CurrUserObj.FirmNumber  + "' " ;
				dtValidate_New = lclsLDClassLibrary.Ld_Datatable(tcCommand);
				 
				tcErrorForFoot  =  lclsLDClassLibrary.gcErrormessage; 

				if(ErrorHelper.HasError(tcErrorForFoot)) 
				{
					throw new Exception(tcErrorForFoot);
				}
				return(dtValidate_New);		
		
			}
			finally
			{
				DBConnection.Kill(lclsLDClassLibrary);
			}
		}


		public DataTable getFirmBehaviour()
		{
			try
			{
				DataTable dtValidate_New = new DataTable();
				string tcErrorForFoot=string.Empty;
				string tcCommand=string.Empty;
				// Maps each flag to the text TRUE only when it is 1, and to FALSE when it is 0,
				// null or any other value.
				tcCommand = tcCommand + "Select (CASE WHEN isnull(STOP_LATE_ACCOUNT,0)=1 THEN 'TRUE' ELSE 'FALSE' END) STOP_LATE_ACCOUNT,(CASE WHEN isnull(Stop_late,0)=1 THEN 'TRUE' ELSE 'FALSE' END) Stop_late  from smmain " ;
				tcCommand = tcCommand + "  Where BranchCode= '" + CurrUserObj.FirmNumber  + "' " ;
				dtValidate_New = lclsLDClassLibrary.Ld_Datatable(tcCommand);
				 
				tcErrorForFoot  =  lclsLDClassLibrary.gcErrormessage; 

				if(ErrorHelper.HasError(tcErrorForFoot)) 
					throw new Exception(tcErrorForFoot);

				return(dtValidate_New);		
		
			}
			finally
			{
				DBConnection.Kill(lclsLDClassLibrary);
			}
		}

		/// <summary>
		/// Checks in order whether a client may be debited, returning "1" when it may or the reason
		/// text at the first failed check. p_str holds client code, expiry date, minimum balance
		/// and status joined by ~, e.g. "C1~&lt;date&gt;~500~L"; fewer than four parts throw
		/// IndexOutOfRangeException. Assignments to p_Error stay local, so only the return value
		/// reaches the caller.
		/// </summary>
		public string fnClientValidate(string p_str,string p_Error)
		{
			try
			{
				DataSet ds= new DataSet();
				ds=null;
				DbCommand dcmd=null;

				string tcComponents = p_str;
				string[] tcComponent =tcComponents.Split(new string[] { "~" },StringSplitOptions.None);

				// fnSqlText doubles single quotes in the three values placed inside quoted
				// literals; status is only compared and never enters the SQL.
				string sClientCode=fnSqlText(tcComponent[0]);
				string sExpiryDate=fnSqlText(tcComponent[1]);
				string sMinBalance=fnSqlText(tcComponent[2]);
				string status= tcComponent[3].ToString();


				string sSqlCommand="";

				// Status L adds a first check that the account's minimum balance, with null taken
				// as 0, does not exceed the passed amount; other statuses skip it.
				if(status=="L") //in case of Late Account
				{
					sSqlCommand = sSqlCommand + "\t\tSELECT AC FROM GLACCOUNT WITH (NOLOCK) \t\t\n\t\t WHERE BRANCHLINK = '"+ CurrUserObj.FirmNumber +"' \t\t\n";
					sSqlCommand = sSqlCommand + "\t\t AND AC = '" + sClientCode + "' \t\t\n\t\t AND ISNULL(MINBALANCE,0) <= '" + sMinBalance + "' \t\t\n";
					// Loginoperatorfilter appends the library's operator restriction on glaccount,
					// so only accounts passing that filter are found.
					sSqlCommand = sSqlCommand + lclsLDClassLibrary.Loginoperatorfilter("glaccountuserprev","glaccount",1,true);

					dcmd = lbDb.GetSqlStringCommand(sSqlCommand);

					ds = lbDb.ExecuteDataSet(dcmd);

					if(ds!=null && ds.Tables[0].Rows.Count>0)
					{
						p_Error = "1";
					}
					else
					{
						p_Error="Late Account Cannot Be Debited ";
						return p_Error;
					}
				}

				// Runs for every status: the account must exist for the firm and pass the operator
				// filter.
				sSqlCommand="";
				sSqlCommand = sSqlCommand + "\t\tSELECT AC FROM GLACCOUNT WITH (NOLOCK) \t\t\n\t\t WHERE BRANCHLINK = '"+ CurrUserObj.FirmNumber +"' \t\t\n";
				sSqlCommand = sSqlCommand + "\t\t AND AC = '" + sClientCode + "' \t\t\n";
				sSqlCommand = sSqlCommand + lclsLDClassLibrary.Loginoperatorfilter("glaccountuserprev","glaccount",1,true);

				dcmd = lbDb.GetSqlStringCommand(sSqlCommand);
				ds = lbDb.ExecuteDataSet(dcmd);

				if(ds!=null && ds.Tables[0].Rows.Count>0)
				{
					p_Error = "1";
				}
				else
				{
					p_Error="Child Client Cannot Be Debited ";
					return p_Error;
				}

				// Probes GLACCOUNTSHADOW for the client; the selected STOP_DEAL value is never
				// read, only whether a row exists.
				sSqlCommand="";
				sSqlCommand = sSqlCommand + "\t\tSELECT Isnull(STOP_DEAL,0) STOP_DEAL FROM GLACCOUNTSHADOW WITH (NOLOCK) \t\t\n\t\t WHERE BRANCHLINK = '"+CurrUserObj.FirmNumber  +"' \t\t\n";
				sSqlCommand = sSqlCommand + "\t\t AND AC = '" + sClientCode + "' \t\t\n"; 

				dcmd = lbDb.GetSqlStringCommand(sSqlCommand);
				ds = lbDb.ExecuteDataSet(dcmd);

				if(ds!=null && ds.Tables[0].Rows.Count>0)
				{
					p_Error  = "1";
				}
				else
				{
					// With no shadow row the result is decided here: "1" when GLACCOUNT shows
					// STOP_DEAL 0 or null under the operator filter, otherwise the stop deal
					// message. The rule and shadow date checks below are then never reached.
					sSqlCommand="";
					sSqlCommand = sSqlCommand + "\t\tSELECT Isnull(STOP_DEAL,0) STOP_DEAL FROM GLACCOUNT WITH (NOLOCK) \t\t\t\t\n";			
					sSqlCommand = sSqlCommand + "\t\tWHERE BRANCHLINK = '"+CurrUserObj.FirmNumber  +"' \t\t\n";			
					sSqlCommand = sSqlCommand + "\t\t AND AC = '" + sClientCode + "' \t\t\n";
					sSqlCommand = sSqlCommand + "\t\t AND ISNULL(STOP_DEAL,0) = 0 \t\t\n";
					sSqlCommand = sSqlCommand + lclsLDClassLibrary.Loginoperatorfilter("glaccountuserprev","glaccount",1,true);
				
					dcmd = lbDb.GetSqlStringCommand(sSqlCommand);
					ds = lbDb.ExecuteDataSet(dcmd);

					if(ds!=null && ds.Tables[0].Rows.Count>0)
					{
						p_Error = "1";
						return p_Error;
					}

					p_Error="STOP DEAL Client Cannot Be Debited ";
					return p_Error;
				}


				// Reached only when a shadow row exists; any FOLAUTCONT_RULE row for this user and
				// client stops the debit.
				sSqlCommand="";
				sSqlCommand = sSqlCommand + "\t\t SELECT * FROM FOLAUTCONT_RULE \t\t\n";
				sSqlCommand = sSqlCommand + "\t\t WHERE UID='" + CurrUserObj.UserName + "' \t\t\n";
				sSqlCommand = sSqlCommand + "\t\t AND AC = '" + sClientCode + "' \t\t\n"; 

				dcmd = lbDb.GetSqlStringCommand(sSqlCommand);
				ds = lbDb.ExecuteDataSet(dcmd);

				if(ds!=null && ds.Tables[0].Rows.Count>0)
				{
					p_Error="AUTO PAYMENT RULE IS VOILATED ..FOR THIS CLIENT...";
					return p_Error;
				}

				p_Error = "1";

				// Looks for a shadow row whose SHADOWDATETO is on or after the passed expiry date;
				// CONVERT(date, ...) needs sExpiryDate in a form the server can parse.
				sSqlCommand="";
				sSqlCommand = sSqlCommand + "\t\tSELECT AC FROM GLACCOUNTSHADOW WITH (NOLOCK) \t\t\n";
				sSqlCommand = sSqlCommand + "\t\t WHERE AC = '" + sClientCode + "' \t\t\n";
				sSqlCommand = sSqlCommand + "\t\t\n";
				sSqlCommand = sSqlCommand + "\t\t AND BRANCHLINK = '" + CurrUserObj.FirmNumber + "' \t\t\n";
				sSqlCommand = sSqlCommand + "\t\t\n";
				sSqlCommand = sSqlCommand + "\t\t AND DATEDIFF(dd,CONVERT(date, '" + sExpiryDate + "' \t\t\n";
				sSqlCommand = sSqlCommand + "\t\t ),SHADOWDATETO) >= 0 \t\t\n";

				dcmd = lbDb.GetSqlStringCommand(sSqlCommand);
				ds = lbDb.ExecuteDataSet(dcmd);

				// Shadow still valid: the client passes only if STOP_DEAL is 0 or null.
				if(ds!=null && ds.Tables[0].Rows.Count>0)
				{
					sSqlCommand="";
					sSqlCommand = sSqlCommand + "\t\tSELECT Isnull(STOP_DEAL,0) STOP_DEAL FROM GLACCOUNT WITH (NOLOCK) \t\t\t\t\n";			
					sSqlCommand = sSqlCommand + "\t\tWHERE BRANCHLINK = '"+CurrUserObj.FirmNumber  +"' \t\t\n";			
					sSqlCommand = sSqlCommand + "\t\t AND AC = '" + sClientCode + "' \t\t\n";
					sSqlCommand = sSqlCommand + "\t\t AND ISNULL(STOP_DEAL,0) = 0 \t\t\n";
					sSqlCommand = sSqlCommand + lclsLDClassLibrary.Loginoperatorfilter("glaccountuserprev","glaccount",1,true);

					dcmd = lbDb.GetSqlStringCommand(sSqlCommand);
					ds = lbDb.ExecuteDataSet(dcmd);

					if(ds!=null && ds.Tables[0].Rows.Count>0)
					{
						p_Error = "1";
					}
					else
					{
						p_Error="STOP DEAL Client Cannot Be Debited ";
						return p_Error;
					}
				}
				else
				{
					// Shadow expired: a client without a stop deal gets the date message and one
					// with it gets the stop deal message, so this branch never returns "1".
					sSqlCommand="";
					sSqlCommand = sSqlCommand + "\t\tSELECT Isnull(STOP_DEAL,0) STOP_DEAL FROM GLACCOUNT WITH (NOLOCK) \t\t\t\t\n";			
					sSqlCommand = sSqlCommand + "\t\tWHERE BRANCHLINK = '"+CurrUserObj.FirmNumber  +"' \t\t\n";			
					sSqlCommand = sSqlCommand + "\t\t AND AC = '" + sClientCode + "' \t\t\n";
					sSqlCommand = sSqlCommand + "\t\t AND ISNULL(STOP_DEAL,0) = 0 \t\t\n";
					sSqlCommand = sSqlCommand + lclsLDClassLibrary.Loginoperatorfilter("glaccountuserprev","glaccount",1,true);

					dcmd = lbDb.GetSqlStringCommand(sSqlCommand);
					ds = lbDb.ExecuteDataSet(dcmd);

					if(ds!=null && ds.Tables[0].Rows.Count>0)
					{
						p_Error=("Transaction Date Should be Less Than Shadow Date to...!!/Transaction Date Should be Less Than Verification Date");
						return p_Error;
					}

					p_Error="STOP DEAL Client Cannot Be Debited ";
					return p_Error;
				}

				return p_Error;
			}
			finally
			{
				DBConnection.Kill(lclsLDClassLibrary);
			}
		}

		/// <summary>
		/// Returns the client's ledger row for the firm, skipping rows whose OD is '1'. Dr holds
		/// tnRowHandle when DC is D and 0 otherwise, AmCR is fifty spaces, and DAYSTOGO counts the
		/// days from EXPIRYDATE to the earliest TERMDATE.
		/// </summary>
		public DataTable getClientDetails(int tnRowHandle,string tcClientCode)
		{
			DataTable dtValidate_New = new DataTable();
			string tcErrorForFoot=string.Empty;
			string tcCommand=string.Empty;

			tcCommand = "SELECT RowHandle, GlAcHead, AcDesc, AcNature, Dr=CASE WHEN DC='D' THEN "+tnRowHandle+" ELSE 0 END, AmCR=Space(50), Remarks, Amount, \n";
			tcCommand = tcCommand+" CLOSINGBAL,MINBALTEXT,EXPIRETEXT,DATEDIFF(DD,EXPIRYDATE,MIN(TERMDATE))DAYSTOGO,Phone,fonoNew,LAC.LINK LEDGERLINK, GLACCOUNT.EXPIRYDATE ,GLACCOUNT.VERIFIED from GLACCOUNT INNER JOIN folaccaSh LAC ON GLACCOUNT.AC=LAC.Ac AND GLACCOUNT.BRANCHLINK=LAC.BRANCHLINK LEFT JOIN ARMLITEFO MIT ON GLACCOUNT.BRANCHLINK=MIT.INTERBRANCH AND GLACCOUNT.AC=MIT.AC \n";
			tcCommand = tcCommand+" where GLACCOUNT.BranchLink = '"+ CurrUserObj.FirmNumber +"' \t\t\n";
			tcCommand = tcCommand+" and LAC.Ac = '"+ fnSqlText(tcClientCode)+"' AND lac.OD!='1' \n";
			tcCommand = tcCommand+" \n";
			// The operator filter goes before GROUP BY, which lists every non-aggregated column
			// because DAYSTOGO uses MIN.
			tcCommand = tcCommand+ lclsLDClassLibrary.Loginoperatorfilter("glaccountuserprev","glaccount",1,true);
			tcCommand = tcCommand+" GROUP BY RowHandle, GlAcHead, AcDesc, AcNature, DC, Remarks, Amount, CLOSINGBAL, MINBALTEXT, EXPIRETEXT, EXPIRYDATE, Phone, fonoNew, LAC.LINK, GLACCOUNT.EXPIRYDATE, GLACCOUNT.VERIFIED \n";
			
			dtValidate_New = lclsLDClassLibrary.Ld_Datatable(tcCommand);
			
			tcErrorForFoot  = lclsLDClassLibrary.gcErrormessage; 

			if(ErrorHelper.HasError(tcErrorForFoot)) 
			{
				throw new Exception(tcErrorForFoot);
			}
			return(dtValidate_New);			
		}


		/// <summary>
		/// AmRC and Amount are constant 0 in every row returned.
		/// </summary>
		public DataTable getClBankDetails(int tnRowHandle,string tcClientCode)
		{
			DataTable dtValidate_New = new DataTable();
			string tcErrorForFoot=string.Empty;
			string tcCommand=string.Empty;

			tcCommand = tcCommand + "SELECT                                                    								\n";
			tcCommand = tcCommand + "bank.RowHandle,                                      										\n";
			tcCommand = tcCommand + "bank.AcDesc,                                                								\n";
			tcCommand = tcCommand + "bank.LAC.Link LedgerLink , 0 AmRC,0 Amount						                        \n";
			tcCommand = tcCommand + "FROM Gl2Clprs m                                                 								\n";
			tcCommand = tcCommand + "INNER JOIN GlAccount CGl ON m.Ac = CGl.Ac AND CGl.BranchLink = '" + CurrUserObj.FirmNumber + "' ";
			tcCommand = tcCommand + "INNER JOIN GlAccount PGl                                   								\n";
			tcCommand = tcCommand + "ON m.PBranchLink = PGl.BranchLink AND m.Pac = PGl.Ac                         								\n";
			tcCommand = tcCommand + "INNER JOIN GlAcHead L1 ON m.PGlAcHead = L1.GlAcHead                               								\n";
			tcCommand = tcCommand + "INNER JOIN GlAcHead L2 ON m.CGlAcHead = L2.GlAcHead                               								\n";
			tcCommand = tcCommand + "left join GLVARIABLES GV ON  bank.BranchLink = GV.BranchLink                                                               				\n";
			tcCommand = tcCommand + "WHERE m.BranchLink           = '" + CurrUserObj.FirmNumber  + "' ";
			tcCommand = tcCommand + "and m.Ac               = '"+ tcClientCode+"'			                  								\n";
			tcCommand = tcCommand + "                                                    								\n";
			tcCommand = tcCommand + "                                                    								\n";


			dtValidate_New = lclsLDClassLibrary.Ld_Datatable(tcCommand);
			tcErrorForFoot  =  lclsLDClassLibrary.gcErrormessage; 

			if(ErrorHelper.HasError(tcErrorForFoot)) 
			{
				throw new Exception(tcErrorForFoot);
			}

			return(dtValidate_New);			
		}



		public DataTable getChequeDetails(string tcAcCode, string tcCheque )
		{
			DataTable dtValidate_New = new DataTable();
			string tcErrorForFoot=string.Empty;
			string tcCommand=string.Empty;

			tcCommand = tcCommand + "SELECT BankCode,AcCode,ChequeNo,ChequeAmt,DEPOSITED FROM CBCHEQUEBOOK							\n WHERE BranchCode  = '" + CurrUserObj.FirmNumber  + "'								\n";
			tcCommand = tcCommand + "AND AcCode = '"+fnSqlText(tcAcCode)+"'								\n";
			// Matches the cheque against the first four characters of FinancialYear; a
			// FinancialYear shorter than four characters makes Substring throw
			// ArgumentOutOfRangeException.
			tcCommand = tcCommand + "AND ChequeNo = '"+fnSqlText(tcCheque)+"'	AND FinYear='"+ CurrUserObj.FinancialYear.Substring(0,4)+"'							\n";

			dtValidate_New = lclsLDClassLibrary.Ld_Datatable(tcCommand);
			tcErrorForFoot  =  lclsLDClassLibrary.gcErrormessage; 


			if(ErrorHelper.HasError(tcErrorForFoot)) 
			{
				throw new Exception(tcErrorForFoot);
			}

			return(dtValidate_New);	
		}



		/// <summary>
		/// Lists account heads paired with "AC . . . description" text for the firm's accounts
		/// under the operator filter.
		/// </summary>
		public DataTable getClientFilter(int tnCorrelate,string tcSeriesBrCode,string tcSearchFilter)
		{
			DataTable dtValidate_New = new DataTable();
			string tcErrorForFoot=string.Empty;
			string tcCommand=string.Empty;

			tcCommand = "SELECT	GlAcHead,AC+' . . .'+AcDesc Acdesc FROM GLACCOUNT";
			tcCommand = tcCommand + " Where	BranchLink='"+CurrUserObj.FirmNumber +"'	";
			tcCommand = tcCommand + lclsLDClassLibrary.Loginoperatorfilter("glaccountuserprev","glaccount",1,true);
			// tnCorrelate 1 restricts the list to GLMAIN.PerSonal equal to tcSeriesBrCode; any
			// other value adds nothing.
			if(tnCorrelate==1) 
			{
				tcCommand = tcCommand + "AND GLMAIN.PerSonal='"+ tcSeriesBrCode + "' ";
			}
			// An empty filter or "0" adds no category condition, and "'00'" gives AcCatg in
			// ('00'). Any other text is placed inside IN ( ) as is, so it must already be a
			// quoted, comma-separated list such as 'A1','B2'.
			if(tcSearchFilter=="")
			{
				tcCommand = tcCommand + " ";
			}
			else
			{
				if(tcSearchFilter != "")
				{
					if(tcSearchFilter == "0")
					{
						tcCommand = tcCommand + " ";
					} 
					else
					{
						if(tcSearchFilter == "'00'")
						{
							tcCommand = tcCommand + " AND  Gl_003.AcCatg in ('00') ";
						}
						else
						{
							tcCommand = tcCommand + "	AND Gl_003.AcCatg in (" + tcSearchFilter + ")  ";
						}
					}
				}
				
			}

			dtValidate_New = lclsLDClassLibrary.Ld_Datatable(tcCommand);
			tcErrorForFoot  =  lclsLDClassLibrary.gcErrormessage; 

			if(ErrorHelper.HasError(tcErrorForFoot)) 
				throw new Exception(tcErrorForFoot);

			return(dtValidate_New);			
		}



		/// <summary>
		/// Inserts one folcbd payment row per entry of p_LoginDet through LD_SPAutoCash and returns
		/// "1" once all rows are sent. p_ComionStr holds ~ separated common values: indexes 0 to 2
		/// feed the closing account lookup, and 3, 4, 5 and 8 go into the column list. p_msg gets
		/// each row's OPENING text plus " ," and a final MSG.
		/// </summary>
		public string UpdateAutoCashBank(string p_ComionStr,string p_LoginDet,string p_Str, ref string p_msg)
		{
			string result=null ;
			DbCommand dcmd=null;

			try
			{

				string[] LoginDet=p_LoginDet.Split(new string[] { "~" },StringSplitOptions.None);
				string[] CommonArray=p_ComionStr.Split(new string[] { "~" },StringSplitOptions.None);
				DataTable gDtMaster = new DataTable();

				// gsFoot is the checker-maker flag for FOLCBD; it is sent as bFootCheck and also
				// quoted into the column list.
				string gsFoot = new dalCashBankPayDetails(CurrUserObj).CheckerMakerFlag("FOLCBD");

				// Stops one short of the split length, so the input must end with ~; e.g. "r1~r2~"
				// splits into r1, r2 and an empty last part, and two rows are inserted.
				for(int i=0;i<LoginDet.Length-1;i++)
				{
					// Each row is split on µ and must have at least 11 fields, indexes 0 to 10.
					string[] RowsArray = System.Text.RegularExpressions.Regex.Split(LoginDet[i],"µ");

					String InsertColumn = "";
					String InsertValue = "";

					String OPENING=" INSERT INTO folcbd( ";

					// The branch link is left-padded with zeros to five characters after the
					// INSERT prefix, e.g. 12 becomes 00012.
					OPENING = OPENING + fnFill(CommonArray[2],"0",5," ");

					gDtMaster = null;

					string SqlCommand = "SELECT closeac  FROM Folacca WITH (NOLOCK) WHERE Branch = "  ;

					SqlCommand = SqlCommand + "'" + fnSqlText(CommonArray[0]) + "'" ;
					SqlCommand = SqlCommand + " AND YearCode = "  ;
					SqlCommand = SqlCommand + "'" + fnSqlText(CommonArray[1]) + "'" ;
					SqlCommand = SqlCommand + " AND BranchLink = "  ;
					SqlCommand = SqlCommand + "'" + fnSqlText(CommonArray[2]) + "'" ;

					// Looks up the closing account for the branch, year code and branch link; when
					// a row is found, its trimmed value is appended to OPENING.
					gDtMaster = new dalLDClassLibrary(CurrUserObj).LD_DataTable(SqlCommand,true);

					// The OK test reads lclsLDClassLibrary's message; any other message is
					// returned at once, ending the loop with the later rows unsent.
					if(lclsLDClassLibrary.gcErrormessage.Substring(0,2)=="OK") 
					{


						if(gDtMaster!=null)
						{
							if(gDtMaster.Rows.Count>0)
							{
								OPENING=OPENING + fnFill(gDtMaster.Rows[0][0].ToString().Trim(),"",7," ");
							}
						}
						
						// Value list order is fields 0, 1, 5, 2, 4, 6, 7, 8, 9, and each item, the
						// last included, ends with a comma.
						InsertValue = RowsArray[0] + ",";
						InsertValue += RowsArray[1] + ",";
						InsertValue += RowsArray[5] + ",";
						InsertValue += RowsArray[2] + ",";
						InsertValue += RowsArray[4] + ",";
						InsertValue += RowsArray[6] + ",";
						InsertValue += RowsArray[7] + ",";
						InsertValue += RowsArray[8] + ",";
						InsertValue += RowsArray[9] + ",";

						// Column list items in order: common 5, OPENING, common 3, common 4, row
						// 10, row 5, row 1, quoted gsFoot and quoted common 8, each ending in a
						// comma.
						InsertColumn = CommonArray[5] + "," ;
						InsertColumn += OPENING + "," ;
						InsertColumn += CommonArray[3] + "," ;
						InsertColumn += CommonArray[4] + "," ;
						InsertColumn += RowsArray[10] + "," ;
						InsertColumn += RowsArray[5] + "," ;
						InsertColumn += RowsArray[1] + ",'" + gsFoot + "','" ;
						InsertColumn += CommonArray[8] + "'," ;

						dcmd = lbDb.GetStoredProcCommand("LD_SPAutoCash");

						lbDb.AddInParameter(dcmd,"bCompanyCode",DbType.String, CurrUserObj.FirmNumber);
						lbDb.AddInParameter(dcmd,"bYearCode",DbType.String, CurrUserObj.FinancialYear);
						lbDb.AddInParameter(dcmd,"bLVNo",DbType.String, OPENING);
						lbDb.AddInParameter(dcmd,"bInsertColumn",DbType.String, InsertColumn);
						lbDb.AddInParameter(dcmd,"bInsertValue",DbType.String, InsertValue);
						// The procedure receives the fixed user name SYSTEM, not the logged-in
						// user.
						lbDb.AddInParameter(dcmd,"bUserName",DbType.String, "SYSTEM");
						lbDb.AddInParameter(dcmd,"bFootCheck",DbType.String, gsFoot);

						// Casting to OracleCommand requires the Database from DBHelper to be
						// Oracle based; any other provider makes this cast throw
						// InvalidCastException.
						OracleParameter oclPara1   = ((OracleCommand)dcmd).Parameters.Add("@bMessage",OracleDbType.Blob, null, ParameterDirection.Input) ;

						p_msg=p_msg+OPENING+" ,";

						// The full statement text is written to the local log file before it is
						// executed.
						bllBase.FileWrite("c:/LDERP.txt", InsertColumn + " VALUES(" + InsertValue);

						int temp =  lbDb.ExecuteNonQuery(dcmd);

					}
					else
					{
						return lclsLDClassLibrary.gcErrormessage;
					}

				}

				p_msg = p_msg + "MSG";

				string tcOpDescr ="AUTO PAYMENT UPDATION SUCESSFUL....";

				// Option history is written once after the loop, and only when every row went
				// through.
				new dalLDClassLibrary(this.CurrUserObj).OptionHistory("SP_OPTIONHISTORY", tcOpDescr, 5555,  "FAD",  "", "",  0,  true);

				result="1";
			
			}
			catch (Exception pEx)
			{
				result = pEx.Message;
				throw pEx;
			}
			finally
			{
				if (dcmd != null)
					dcmd.Dispose();
			}

			return result;

		}

		/// <summary>
		/// Pads p_str to p_No characters with p_fill, in front when p_Just is a space and behind
		/// otherwise; e.g. ("12","0",5," ") gives "00012". The fill is added once per missing
		/// character, so a two-character fill grows the string twice as fast. Strings already p_No
		/// or more long come back unchanged.
		/// </summary>
		public string fnFill(string p_str, string p_fill, int p_No, string p_Just)
		{
			for( int n = p_str.Length ; n < p_No ; n++ )
			{
				if (p_Just == " ")
					p_str = p_fill + p_str;
				else
					p_str = p_str +p_fill;
			}
			return  p_str ;
		}

		/// <summary>
		/// Doubles each single quote, so a'b becomes a''b inside a quoted literal; null comes back
		/// as null.
		/// </summary>
		private static string fnSqlText(string p_str)
		{
			return p_str == null ? p_str : p_str.Replace("'", "''");
		}
	}

}
