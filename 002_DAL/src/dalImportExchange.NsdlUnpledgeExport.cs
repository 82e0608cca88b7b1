/*
 * Produces fixed-width unpledge instruction files and delimited feedback files for one firm and
 * execution date over the Oracle connection held in loLdcommon, then records on each selected
 * transaction the slip number it was written under. Control runs straight through one method:
 * connection and process checks, the output folder, exchange parameters from loAldeRia, one
 * selection of records, instruction files for rows with updatecount 0 and then for rows with
 * updatecount 1, two feedback queries whose rows go to files grouped by ExchgFileName, and two
 * array-bound updates in one transaction. Status travels through loLdcommon.gcErrormessage, which
 * the library calls also set. After the first check, every failure closes the shared connection
 * and returns null. The slip book is advanced and committed once per instruction file, as each
 * file is opened.
 */
using System;
using System.Data;
using System.Data.Common;
using Oracle.ManagedDataAccess.Client;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;

namespace DAL
{
	public partial class dalImportExchange:DalDispose
	{
		/// <summary>
		/// Builds the unpledge instruction files and the feedback files for the approved records of
		/// one execution date, then records the slip numbers used against the pledge transactions.
		/// It returns a table with one row per file written and hands the selected records back
		/// through tblOutExportpledge. On any failure it returns null, leaves the reason in
		/// gcErrormessage and closes the shared connection.
		/// </summary>
		public DataTable NsdlUnPledgeExport_class(int tnEntireseries,long tnStartserialno,long tnEndserialno,int tnTransnet,Ldcommon.ldclasslibrary loLdcommon, string tcFilePath,DateTime tdExecutiondate, int tnDirectexport ,string tcExchangecode ,string tcExchangeoperation ,string tcBackend ,Ldcommon.ldclasslibrary loAldeRia , string tcPledgordpid,out DataTable tblOutExportpledge,int tnGrosslevelRRQ)
		{
			// Generates the unpledge export files and the feedback files for the selected demat records
			string lcStoplossfilechecksum="";	
			// One writer variable serves every output file in turn. Each section closes it before
			// opening the next file, and the catch block closes whatever it holds last.
			StreamWriter loTextfile=null;
			// A single command is reused for every slip book update and for both final updates.
			// Its Parameters, Transaction, CommandText and ArrayBindCount therefore carry over
			// from one use to the next unless they are set again.
			OracleCommand cmd=loLdcommon.gcConn.CreateCommand();
			// Holds only the most recently begun transaction. Each slip book step overwrites it,
			// and both the final Commit and the Rollback in the catch act on that latest one.
			OracleTransaction odbtrans=null;
			// The out parameter is cleared first so that every early return hands back null. Only
			// the success path at the end assigns the selected records to it.
			tblOutExportpledge=null;
			try
			{
				// The connection must already be open, because this method never opens it. This
				// return leaves the connection as it is, while every later failure closes it.
				if(loLdcommon.gcConn.State!=ConnectionState.Open)
				{
					// NOCONNECTION is the only thing the caller learns on this path, because
					// nothing is logged.
					loLdcommon.gcErrormessage=ResourceManagerDAL.GetString("NOCONNECTION");
					return null;
				}
				// A 32-bit process on a 64-bit system is refused before any work is done, and the
				// connection is closed.
				if(System.Environment.Is64BitOperatingSystem && !System.Environment.Is64BitProcess)
				{
					// This check runs before any file or query work, and it closes the connection
					// that the first check found open.
					loLdcommon.gcErrormessage=ResourceManagerDAL.GetString("ERRORINBUILDTYPE");
					if(loLdcommon.gcConn.State==ConnectionState.Open)
						loLdcommon.gcConn.Close();
					return null;
				}
				string lcFilepath;
				// A blank path makes the files go to the user's temp folder.
				if(tcFilePath.Trim()=="")
				{
					// GetTempPath returns a path that ends with a directory separator. File names
					// are joined to the folder by plain string concatenation, not Path.Combine, so
					// a folder the caller supplies is joined to the name resource exactly as
					// written.
					lcFilepath=System.IO.Path.GetTempPath();
				}
				else
					lcFilepath=tcFilePath.Trim();
				// try to create directory
				try
				{
					// CreateDirectory does nothing when the folder already exists; a failure here
					// ends the run with the folder name in the message.
					Directory.CreateDirectory(lcFilepath);
				}
				catch(Exception ex)
				{
					string lcStackTrace=string.Empty;
					// The lines of code which cause the exception.
					if(System.Text.RegularExpressions.Regex.IsMatch(ex.StackTrace,@"(\.cs|\.vb)((:line )|(:)|(:Z)|( in )|(Z Z Z )|(Z Z in )|(Z Z:Z ))(\d+)",RegexOptions.IgnoreCase))
					{
						// Index>0 skips a match at the very start of the trace text. When it
						// passes, the text from six characters past the first space in the trace
						// is kept in lcStackTrace.
						if(System.Text.RegularExpressions.Regex.Match(ex.StackTrace,@"(\.cs|\.vb)((:line )|(:)|(:Z)|( in )|(Z Z Z )|(Z Z in )|(Z Z:Z ))(\d+)",RegexOptions.IgnoreCase).Index>0)
						{
							lcStackTrace=Convert.ToString(ex.StackTrace.Substring(ex.StackTrace.IndexOf(" ",0)+6));
						}
					}
					// The failing folder is embedded in the message, followed by the literal text
					// \].
					loLdcommon.gcErrormessage=ResourceManagerDAL.GetString("UNABLETOGETTEMPDIR")+lcFilepath+@"\]";
					// This log call passes an empty firm number and user id, while the log call in
					// the outer catch passes both.
					loLdcommon.WriteToErrorLog("NSDL_UNPLEDGE",ex.StackTrace,loLdcommon.gcErrormessage,"","",lcStoplossfilechecksum);
					if(loLdcommon.gcConn.State==ConnectionState.Open)
						loLdcommon.gcConn.Close();
					return null;
				}
				// This is the exchange parameter table. Its name differs only in letter case from
				// oblDatatable, which holds the selected records, and it is separate from
				// oblDataTable1, the slip book. Row 0 of this table supplies directdebitacc,
				// depository, otherdpamccode and the ISIN columns used later in headers, lines and
				// feedback rows.
				DataTable oblDataTable=new DataTable();
				// exchange code as an SQL string literal for the filters passed to the addon library
				string lcExchangecodeSql=tcExchangecode.Replace("'","''");
				// The exchange code and the financial year enter this filter as text, not as bind
				// variables.
				string lcStrsql=ResourceManagerDAL.GetString("NSDLEXCHANGEPARAMETER")+lcExchangecodeSql+ResourceManagerDAL.GetString("NSDLEXCHANGEPARAMETERA")+loLdcommon.gcFinancialyear+"'";
				// The call returns its table and reports success only through gcErrormessage,
				// which the next check reads. If the table has no rows, the later reads of Rows[0]
				// throw and the outer catch handles the failure.
				oblDataTable=loAldeRia.getExchangeparameter(1,1,lcStrsql,"",tcBackend,ResourceManagerDAL.GetString("EXPORTNSDLEMAT"),tcExchangecode,tcExchangeoperation,loLdcommon);
				// Success is read from the first two characters of gcErrormessage. A message
				// shorter than two characters makes Substring throw, and the outer catch then
				// handles it.
				if(loLdcommon.gcErrormessage.Substring(0,2)!=ResourceManagerDAL.GetString("OPERATIONVALUESUCCESS"))
				{
					// From here on, each failure closes the shared connection before returning
					// null, so the caller finds it closed after any failed run.
					if(loLdcommon.gcConn.State==ConnectionState.Open)
						loLdcommon.gcConn.Close();
					return null;
				}
				// table of the generated files
				DataTable oblDataTablevalid=new DataTable();
				// lcStrsql1 is reused for every statement built below, and each build starts by
				// resetting it.
				string lcStrsql1="";
				// This query only shapes oblDataTablevalid. Its columns, including the one named
				// by NSDLUNPLFILENAME, become the columns of the returned table.
				lcStrsql1=Convert.ToString(ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADGENERATEFILENEW"));
				// moDataadapter is a field of the shared library object. Each query here replaces
				// the adapter it held, and the last one stays there after this method returns.
				loLdcommon.moDataadapter=new OracleDataAdapter(lcStrsql1,loLdcommon.gcConn);
				// The table of generated files gets its columns from this query. Each file written
				// later adds one row under the NSDLUNPLFILENAME column.
				int lnCount=loLdcommon.moDataadapter.Fill(oblDataTablevalid);
				// get the approved records for which file can be created
				DataTable oblDatatable=new DataTable();
				// The selection statement is the concatenation of the resource fragments below in
				// this exact order. Moving, dropping or repeating a line changes the SQL text
				// itself.
				lcStrsql1="";
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT1");	
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT1a");	
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT1b");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLMPLOADEXPORT2c");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2");	// new change sep 6 2007
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a");	
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a1");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a2");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a3");		
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a4");
				// In this statement, the exchange operation is the only value passed through a
				// placeholder, :exchangeoperation, which loSelect fills by name. All other values
				// are fixed fragments or text joined in.
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a5")+":exchangeoperation";	
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a6");					
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a7");	
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a8");	
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a9");//UPDATED WITH EXECSETTTYPE			
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2aa");	
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2ab");				
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2ac");					
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2ad");	
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2ae");	
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2af");					
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2ag");	
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2ah");			
				//NEWCHANGES
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a10");				
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a11");				
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a12");		
				//ACCOUNTNO NEW
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a13");
				//BINO
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a14");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a12");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a15");//LIKE PLEDGOR DPID
                //GROSS OR NET PLEDGEE DPID
                lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a16");
                //SECONDLINESTARTS
                lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a17");
                // From here the statement repeats one section many times. Each copy starts with
                // 2a17 and a fragment of its own (2a18 in this copy), then the common run 2a19 to
                // 2a34, then one of 2a35, 2a40 or 2a45, and ends with 2a12, 2a36, 2a13, 2a14 and
                // 2a15 twice. A change meant for every section has to be made in each copy.
                lcStrsql1=lcStrsql1+ ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a18");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a19");//TYPE OF PLEDGOR DEPOSITORY TWO CHARACTER BO=BO, DP=EXCHANGE
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a20");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a21");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a22");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a23");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a24");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a25");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a26");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a27");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a28");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a29");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a30");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a31");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a32");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a33");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a34");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a35");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a12");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a36");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a13");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a14");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a15");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a15");//LIKE PLEDGOR DPID
                //SECONDLINES
                lcStrsql1 = lcStrsql1 + ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a17");
                // This is the second copy of the section. Only the 2a37 fragment differs from the
                // copy above.
                lcStrsql1 = lcStrsql1 + ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a37");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a19");//TYPE OF PLEDGOR DEPOSITORY TWO CHARACTER BO=BO, DP=EXCHANGE
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a20");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a21");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a22");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a23");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a24");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a25");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a26");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a27");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a28");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a29");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a30");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a31");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a32");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a33");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a34");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a35");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a12");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a36");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a13");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a14");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a15");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a15");//LIKE PLEDGOR DPID
                //SECONDLINES
                lcStrsql1 = lcStrsql1 + ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a17");
                lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a38");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a19");//TYPE OF PLEDGOR DEPOSITORY TWO CHARACTER BO=BO, DP=EXCHANGE
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a20");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a21");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a22");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a23");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a24");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a25");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a26");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a27");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a28");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a29");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a30");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a31");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a32");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a33");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a34");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a35");		// new change sep 6 2007
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a12");	
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a36");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a13");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a14");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a15");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a15");//LIKE PLEDGOR DPID
                //SECONDLINES
                lcStrsql1=lcStrsql1 + ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a17");
                lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a39");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a19");//TYPE OF PLEDGOR DEPOSITORY TWO CHARACTER BO=BO, DP=EXCHANGE
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a20");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a21");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a22");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a23");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a24");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a25");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a26");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a27");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a28");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a29");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a30");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a31");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a32");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a33");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a34");
				// This is one of three copies that use 2a40 in the place where the others use
				// 2a35.
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a40");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a12");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a36");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a13");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a14");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a15");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a15");//LIKE PLEDGOR DPID
                //SECONDLINES
                lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a17");
                lcStrsql1=lcStrsql1+ ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a41");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a19");//TYPE OF PLEDGOR DEPOSITORY TWO CHARACTER BO=BO, DP=EXCHANGE
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a20");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a21");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a22");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a23");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a24");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a25");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a26");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a27");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a28");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a29");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a30");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a31");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a32");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a33");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a34");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a35");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a12");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a36");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a13");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a14");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a15");
                lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a15");//LIKE PLEDGOR DPID
                //SECONDLINES
                lcStrsql1 = lcStrsql1 + ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a17");
                lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a42");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a19");//TYPE OF PLEDGOR DEPOSITORY TWO CHARACTER BO=BO, DP=EXCHANGE
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a20");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a21");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a22");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a23");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a24");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a25");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a26");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a27");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a28");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a29");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a30");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a31");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a32");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a33");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a34");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a35");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a12");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a36");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a13");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a14");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a15");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a15");//LIKE PLEDGOR DPID
                //SECONDLINES
                lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a17");
                lcStrsql1=lcStrsql1+ ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a44");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a19");//TYPE OF PLEDGOR DEPOSITORY TWO CHARACTER BO=BO, DP=EXCHANGE
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a20");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a21");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a22");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a23");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a24");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a25");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a26");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a27");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a28");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a29");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a30");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a31");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a32");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a33");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a34");
				// This is the only copy that uses 2a45 in the place where the others use 2a35.
				lcStrsql1=lcStrsql1+ ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a45");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a12");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a36");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a13");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a14");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a15");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a15");//LIKE PLEDGOR DPID
                //SECONDLINES
                lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a17");
                lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a46");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a19");//TYPE OF PLEDGOR DEPOSITORY TWO CHARACTER BO=BO, DP=EXCHANGE
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a20");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a21");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a22");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a23");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a24");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a25");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a26");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a27");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a28");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a29");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a30");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a31");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a32");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a33");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a34");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a35");		// new change sep 6 2007
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a12");	
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a36");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a13");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a14");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a15");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a15");//LIKE PLEDGOR DPID
                //SECONDLINES
                lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a17");
                lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a47");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a19");//TYPE OF PLEDGOR DEPOSITORY TWO CHARACTER BO=BO, DP=EXCHANGE
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a20");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a21");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a22");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a23");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a24");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a25");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a26");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a27");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a28");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a29");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a30");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a31");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a32");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a33");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a34");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a40");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a12");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a36");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a13");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a14");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a15");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a15");//LIKE PLEDGOR DPID
                //SECONDLINES
                lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a17");
                lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a48");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a19");//TYPE OF PLEDGOR DEPOSITORY TWO CHARACTER BO=BO, DP=EXCHANGE
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a20");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a21");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a22");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a23");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a24");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a25");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a26");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a27");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a28");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a29");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a30");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a31");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a32");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a33");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a34");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a35");		
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a12");	
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a36");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a13");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a14");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a15");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a15");//LIKE PLEDGOR DPID
                //SECONDLINES
                lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a17");
                lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a49");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a19");//TYPE OF PLEDGOR DEPOSITORY TWO CHARACTER BO=BO, DP=EXCHANGE
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a20");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a21");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a22");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a23");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a24");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a25");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a26");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a27");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a28");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a29");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a30");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a31");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a32");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a33");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a34");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a35");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a12");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a36");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a13");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a14");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a15");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a15");//LIKE PLEDGOR DPID
                //SECONDLINES
                lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a17");
                lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a50");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a19");//TYPE OF PLEDGOR DEPOSITORY TWO CHARACTER BO=BO, DP=EXCHANGE
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a20");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a21");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a22");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a23");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a24");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a25");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a26");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a27");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a28");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a29");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a30");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a31");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a32");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a33");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a34");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a35");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a12");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a36");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a13");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a14");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a15");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a15");//LIKE PLEDGOR DPID
                //SECONDLINES
                lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a17");
                lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a51");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a19");//TYPE OF PLEDGOR DEPOSITORY TWO CHARACTER BO=BO, DP=EXCHANGE
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a20");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a21");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a22");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a23");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a24");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a25");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a26");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a27");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a28");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a29");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a30");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a31");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a32");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a33");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a34");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a35");		// new change sep 6 2007
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a12");	
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a36");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a13");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a14");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a15");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a15");//LIKE PLEDGOR DPID
                //SECONDLINES
                lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a17");
                lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a52");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a19");//TYPE OF PLEDGOR DEPOSITORY TWO CHARACTER BO=BO, DP=EXCHANGE
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a20");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a21");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a22");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a23");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a24");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a25");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a26");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a27");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a28");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a29");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a30");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a31");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a32");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a33");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a34");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a40");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a12");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a36");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a13");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a14");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a15");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a15");//LIKE PLEDGOR DPID
                //SECONDLINES
                lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a17");
                lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a53");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a19");//TYPE OF PLEDGOR DEPOSITORY TWO CHARACTER BO=BO, DP=EXCHANGE
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a20");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a21");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a22");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a23");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a24");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a25");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a26");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a27");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a28");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a29");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a30");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a31");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a32");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a33");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a34");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a35");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a12");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a36");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a13");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a14");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a15");
				// The last repeated section ends with 2a54 after a single 2a15, where the other
				// copies end with 2a15 twice.
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a54");
                //insertion
                lcStrsql1 = lcStrsql1 + ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADGENERATEFILENEWINSERTION");
               //SECONDLINES
                lcStrsql1=lcStrsql1+ ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a17");
                // After the insertion fragment, 2a17 and 2a54 appear again. After the dispatch
                // fragment, 2a17 is followed by 2a55.
                lcStrsql1=lcStrsql1+ ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a54");
               //Dispatch
                lcStrsql1=lcStrsql1+ ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADGENERATEFILENEWDISPATCH");
                //SECONDLINES
                lcStrsql1 = lcStrsql1 + ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a17");
                lcStrsql1=lcStrsql1+ ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a55");
				// The filter tail starts here: the firm number, the execution date, the pledgor DP
				// id and the optional serial range. This statement contains the whole tail twice,
				// and each feedback query contains it once, so a change to one copy must be made
				// to all four.
				lcStrsql1=lcStrsql1+ ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2ai");
				lcStrsql1=lcStrsql1+ ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2ai1");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT3");
				// The firm number goes in as a quoted literal, while the pledgor DP id below goes
				// in as a bind variable.
				lcStrsql1=lcStrsql1+"'"+loLdcommon.gcFirmnumber+"'";
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT4");
				// ToString gets no format provider, so the month abbreviation follows the current
				// thread culture. The pattern fixes a two-digit day and a four-digit year.
				lcStrsql1=lcStrsql1+"'"+tdExecutiondate.ToString("dd-MMM-yyyy")+"'";
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT4a");
				lcStrsql1=lcStrsql1+":pledgordpid";	
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT4a1");
				// The serial-number range filter is added only when the whole series is not
				// requested. The same condition is repeated in each query built below, so all of
				// them select the same records.
				if(tnEntireseries!=1)
				{
					// The serial bounds are inserted as plain decimal text between two fragments.
					// With tnEntireseries 0, start 100 and end 250, the text 100 and then 250
					// appears in the filter. Any tnEntireseries other than 1 applies the range,
					// and with 1 both bounds are ignored.
					lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORTA")+tnStartserialno.ToString()+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORTB")+tnEndserialno.ToString()+ResourceManagerDAL.GetString("NSDLUNPLEMSTRINGEMPTY");
				}
				//inner sort
				//SECONDLINES
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT4a2");//NEW CHANGE SEPT 13
				// The ordering fragments 4a2 and 4a3 close the first copy of the tail. The second
				// copy below adds 4b before the same pair.
				lcStrsql1=lcStrsql1+ ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT4a3");
				//SECONDLINES
				lcStrsql1=lcStrsql1+ ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2ai");
				// The second copy of the filter tail begins here. It repeats 2ai, 2ai1, the firm
				// and date literals, :pledgordpid and the range condition.
				lcStrsql1=lcStrsql1+ ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2ai1");	
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT3");
				lcStrsql1=lcStrsql1+"'"+loLdcommon.gcFirmnumber+"'";
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT4");
				lcStrsql1=lcStrsql1+"'"+tdExecutiondate.ToString("dd-MMM-yyyy")+"'";
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT4a");
				lcStrsql1=lcStrsql1+":pledgordpid";	
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT4a1");
				// The second copy of the range condition is built from the same arguments, so both
				// halves of the statement filter the same serial range.
				if(tnEntireseries!=1)
				{
					lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORTA")+tnStartserialno.ToString()+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORTB")+tnEndserialno.ToString()+ResourceManagerDAL.GetString("NSDLUNPLEMSTRINGEMPTY");
				}
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT4b");
				// sorting
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT4a2");//NEW CHANGE SEPT 13
				// The row order set by these final fragments is what keeps each account's rows
				// together for the file loops below.
				lcStrsql1=lcStrsql1+ ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT4a3");
				// The finished selection runs on the shared connection outside any transaction.
				OracleCommand loSelect=new OracleCommand(lcStrsql1,loLdcommon.gcConn);
				// BindByName lets the single pledgordpid parameter fill every :pledgordpid
				// placeholder in the statement. Without it, Oracle would bind parameters by
				// position and the repeated placeholder would not match.
				loSelect.BindByName=true;
				loSelect.Parameters.Add("exchangeoperation",OracleDbType.Varchar2).Value=tcExchangeoperation;
				loSelect.Parameters.Add("pledgordpid",OracleDbType.Varchar2).Value=tcPledgordpid;
				loLdcommon.moDataadapter=new OracleDataAdapter(loSelect);
				// lnCount1 equals the row count of oblDatatable, which the check below reads
				// directly.
				int lnCount1 = loLdcommon.moDataadapter.Fill(oblDatatable);
				// When nothing is selected, the method closes the connection and returns null, and
				// no slip number is used.
				if(oblDatatable.Rows.Count==0)
				{
					// Nothing has been written or committed at this point, so returning here
					// leaves the slip book and the records unchanged.
					if(loLdcommon.gcConn.State==ConnectionState.Open)
						loLdcommon.gcConn.Close();
					// The message is set after the connection is closed, and the out parameter
					// stays null.
					loLdcommon.gcErrormessage=ResourceManagerDAL.GetString("NORECORDSELECTED");
					return null;
				}
				// records not yet sent to the depository
				List<long> lnTransnoslsUpdateSlipbook=new List<long>();
				// These are the slip numbers already stored on each record, in the same order as
				// the transaction numbers beside them. Both lists feed the final updates.
				List<long> lnSlipnosUpdateSlipbook = new List<long>();
				// These are the new slip numbers, one for each data line written. The file loops
				// add them, not the counting loops.
				List<long> lnNewSeqNo = new List<long>();
				// Holds the firm slip number for the headers of the current set. It ends up as the
				// first value in the set that is neither null nor empty.
				string lnFirmnumberSlipno="";
				// Counts the rows in the current set. Zero means the set's whole file block is
				// skipped.
				int tnCountUpdateSlip=0;
				// Index of the first unsent row, or -1 when there is none. It is read only inside
				// the block that runs when the count is non-zero, so -1 is never used as an index.
				int lnFirstUnsent=-1;
				// A DBNull updatecount makes Convert.ToInt16 throw, which ends the run in the
				// outer catch. A value other than 0 or 1 puts the row in neither set, so it gets
				// no line and no update.
				for (int i = 0; i <= oblDatatable.Rows.Count - 1; ++i)
				{
					// An updatecount of 0 marks a record not yet sent; those go into the first set
					// of files. firmnumberslipno is taken from the first such row and is used in
					// every header of that set.
					if (Convert.ToInt16(oblDatatable.Rows[i]["updatecount"]) == 0)
					{
						//update the hldgsl
						if(lnFirstUnsent<0) lnFirstUnsent=i;
						// Convert.ToInt64 needs ledger_transno and slipno to be non-null numbers.
						// These values pick the rows that the final updates change.
						lnTransnoslsUpdateSlipbook.Add(Convert.ToInt64(oblDatatable.Rows[i]["ledger_transno"]));
						lnSlipnosUpdateSlipbook.Add(Convert.ToInt64(oblDatatable.Rows[i]["slipno"]));
						tnCountUpdateSlip++;
						
						if(string.IsNullOrEmpty(lnFirmnumberSlipno))
							lnFirmnumberSlipno=Convert.ToString(oblDatatable.Rows[i]["firmnumberslipno"]);
					}
				}
				DataRow loSliprow = null;
				// lnMaxStr counts every selected row in both sets, and it is passed with every
				// file registration of this set.
				int lnMaxStr = oblDatatable.Rows.Count;
				// Running count of data lines written in this set. It is not reset per file, so
				// each registration gets the total so far.
				int lnCommitStr = 0;
				string lcFileName = string.Empty;
				// lnSeqNo starts at 1, but it is replaced from the slip book before any header is
				// written.
				int lnSeqNo = 1;
				// loSerial is only a second reference to loAldeRia.
				Ldcommon.ldclasslibrary loSerial = loAldeRia;
				string lcSlipnoValues = "";
				// oblDataTable1 holds the slip book row read for the current number, and it is
				// replaced on every read.
				DataTable oblDataTable1 = new DataTable();
				// No file or slip number is taken when none of the selected records has
				// updatecount 0.
				if (tnCountUpdateSlip != 0)
				{
					lnSeqNo = 1;
					loSerial = loAldeRia;
					oblDataTable1 = new DataTable();
					// Reads the slip book for this exchange. Only row 0 is used, so when several
					// rows match, the first one returned decides the numbering.
					oblDataTable1 = loSerial.getslipbook(1,1,"",ResourceManagerDAL.GetString("NSDLSLIPBOOKGET")+lcExchangecodeSql+ResourceManagerDAL.GetString("NSDLSLIPBOOKGETA"),"",loLdcommon);
					// The slip book call reports through gcErrormessage just as the exchange
					// parameter call does, and the same two-character check applies.
					if(loLdcommon.gcErrormessage.Substring(0,2)!=ResourceManagerDAL.GetString("OPERATIONVALUESUCCESS"))
					{
						if(loLdcommon.gcConn.State==ConnectionState.Open)
							loLdcommon.gcConn.Close();
						return null;
					}
					// A missing slip book stops the run before any file is opened.
					if(oblDataTable1.Rows.Count==0)
					{
						loLdcommon.gcErrormessage=ResourceManagerDAL.GetString("NOBOOKSETUP");
						if(loLdcommon.gcConn.State==ConnectionState.Open)
							loLdcommon.gcConn.Close();
						return null;
					}	
					// last update slip no
					int lnSeqNold=Convert.ToInt32(oblDataTable1.Rows[0]["currentslipno"]);
					// The slip number is the book's base number plus the count already used. For
					// example, a base of 5000 with 12 used gives slip 5012, and the count is then
					// stored as 13 so the next file gets 5013.
					lnSeqNo=lnSeqNold+Convert.ToInt32(oblDataTable1.Rows[0]["currentnoslipno"]);
					// increment the value in slipbook
					oblDataTable1.Rows[0]["currentnoslipno"]=Convert.ToInt32(oblDataTable1.Rows[0]["currentnoslipno"])+1;
					// log the sequence no in the slipbook
					cmd.CommandType=CommandType.Text;		
					// start transaction
					odbtrans = loLdcommon.gcConn.BeginTransaction();
					cmd.Transaction=odbtrans;
					// The update text comes from three CLETECODE fragments. Its six placeholders
					// take the new count, the firm number and four columns of the book row just
					// read.
					cmd.CommandText=ResourceManagerDAL.GetString("CLETECODE");
					cmd.CommandText=cmd.CommandText+ResourceManagerDAL.GetString("CLETECODEX");
					cmd.CommandText=cmd.CommandText+ResourceManagerDAL.GetString("CLETECODEY");
					// cmd does not bind by name, so these values bind by position. The first
					// placeholder in the update text gets the new count and the last gets
					// bookcode, so adding them in another order would send values to the wrong
					// columns.
					OracleParameter parm1 = cmd.Parameters.Add("aa",Convert.ToInt32(oblDataTable1.Rows[0]["currentnoslipno"]));
					OracleParameter parm2 = cmd.Parameters.Add("ab",loLdcommon.gcFirmnumber);
					OracleParameter parm3 = cmd.Parameters.Add("ac",oblDataTable1.Rows[0]["booktype"]);
					OracleParameter parm4 = cmd.Parameters.Add("ad",oblDataTable1.Rows[0]["bookname"]);
					OracleParameter parm5 = cmd.Parameters.Add("ae",oblDataTable1.Rows[0]["vouchertype"]);
					OracleParameter parm6 = cmd.Parameters.Add("af",oblDataTable1.Rows[0]["bookcode"]);
					// The update stores the incremented count, so the number used for this file is
					// marked as taken before the file exists.
					int parm7 = cmd.ExecuteNonQuery();
					// The slip book increment is committed at once, before the file is written. A
					// later failure does not give the number back, because the rollback in the
					// catch block only reaches whichever transaction odbtrans holds at that point.
					odbtrans.Commit();
					// unique file name 
					lcFileName=lcFilepath+ResourceManagerDAL.GetString("NSDLUNPLEMFILENAME")+tcExchangecode.Trim()+(System.Convert.ToInt16(oblDatatable.Rows[lnFirstUnsent]["updatecount"])==0?ResourceManagerDAL.GetString("NSDLUNPLINITIAL"):ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK"))+ResourceManagerDAL.GetString("NSDLUNPLEMUNDERSCORE");
					// Within this block the row at lnFirstUnsent has updatecount 0, so the name
					// above always gets the NSDLUNPLINITIAL marker. Path.GetRandomFileName then
					// adds a random name that already contains a dot, and the extension resource
					// follows it, so each run makes fresh names. The StreamWriter created below
					// writes UTF-8 text.
					lcFileName=lcFileName+Path.GetRandomFileName()+ResourceManagerDAL.GetString("NSDLUNPLEMFILENAMEEXT");
					// create a writer and open the file
					try
					{
						if(File.Exists(lcFileName))
							File.Delete(lcFileName);
					}
					catch(Exception)
					{
						// A failed delete is recorded in gcWarningmessage, not gcErrormessage, so
						// it does not affect the success checks that read the error message.
						loLdcommon.gcWarningmessage=ResourceManagerDAL.GetString("UNABLETOINITIALISEFILEDETAILS")+lcFileName+ResourceManagerDAL.GetString("NSDLUNPLEMSTRINGEMPTY");
					}
					// StreamWriter creates or overwrites the file. A delete that failed above
					// leaves only a warning and does not stop the run.
					loTextfile=new StreamWriter(lcFileName);
					// The file is listed in the returned table as soon as it is opened, before any
					// line is written. The column named by NSDLUNPLFILENAME must exist in the
					// table filled earlier, or the row indexer throws.
					loSliprow=oblDataTablevalid.NewRow();
					loSliprow[ResourceManagerDAL.GetString("NSDLUNPLFILENAME")]=lcFileName;
					// The header that follows has these fields in order: the slip number
					// zero-padded to 8 digits (5012 becomes 00005012); the identifier resource;
					// the firm slip number trimmed and upper-cased; a resource chosen by
					// directdebitacc from the exchange parameters; lngeneratefileno from row 0 of
					// the selection, padded to 6 digits; the time as hhmmss on the 12-hour clock
					// (14:05:09 gives 020509); the user id cut or padded to exactly 8 characters;
					// and the depository padded to at least 8.
					oblDataTablevalid.Rows.Add(loSliprow);
					// write the header of the file
					//SLIPCOLUMN
					loTextfile.WriteLine(
						(lnSeqNo).ToString().Trim().PadLeft(8,'0')+
						ResourceManagerDAL.GetString("NSDLUNPLEMFILEIDENTIFIER")+
						lnFirmnumberSlipno.Trim().ToUpper()+
						(System.Convert.ToInt16(oblDataTable.Rows[0]["directdebitacc"])==1?ResourceManagerDAL.GetString("NSDLUNPLEMBENEACCOUNTBENE1"):ResourceManagerDAL.GetString("NSDLUNPLEMBENEACCOUNTBENE"))+
						System.Convert.ToInt32(oblDatatable.Rows[0]["lngeneratefileno"]).ToString().Trim().PadLeft(6,'0')+
						System.DateTime.Now.ToString("hhmmss")+
						loLdcommon.gcUserid.Trim().PadRight(8,' ').Substring(0,8)+
						System.Convert.ToString(oblDataTable.Rows[0]["depository"]).Trim().PadRight(8,' ')+
						ResourceManagerDAL.GetString("NSDLUNPLEMSTRINGEMPTY").PadLeft(2,' '));	
					// start creating the data line
					int lnI = System.Convert.ToInt32(oblDatatable.Rows[lnFirstUnsent]["updatecount"]);
                    // The comparison values start from the first unsent row, so that row does not
                    // close a file before anything has been written to it.
                    string lcPrevString = System.Convert.ToString(oblDatatable.Rows[lnFirstUnsent]["accountno"]);
                    string lcPrevStringdp = System.Convert.ToString(oblDatatable.Rows[lnFirstUnsent]["acctdpid"]);
					string lcAccountNo=ResourceManagerDAL.GetString("NSDLUNPLEMSTRINGEMPTY");
					// lnTotqty sums the raw units for the open file. It is scaled by 1000 only
					// when the trailer is written.
					double lnTotqty = 0.00;
					// Batch numbers run 1, 2, 3 within each file and appear in every data line as
					// six digits, such as 000001.
					int lnBatchNo = 1;
					string lnQuantity = ResourceManagerDAL.GetString("NSDLUNPLEMSTRINGEMPTY");
					for(int i=0;i<=oblDatatable.Rows.Count-1;++i)
					{
						// This uses the same updatecount filter as the counting loop, so lines are
						// written for exactly the rows whose transaction and slip numbers were
						// listed.
						if(Convert.ToInt16(oblDatatable.Rows[i]["updatecount"]) == 0)
						{
                            // A new file starts whenever the account number or its DP id changes
                            // from the previous written row. Rows of one account therefore have to
                            // arrive next to each other, which relies on the sort order of the
                            // select.
                            if (lcPrevString != Convert.ToString(oblDatatable.Rows[i]["accountno"]) || lcPrevStringdp != Convert.ToString(oblDatatable.Rows[i]["acctdpid"]))
							{
								// quantity 
								lnQuantity=(lnTotqty * 1000d).ToString().Trim();
								// The product is converted to text and padded, not rounded or
								// formatted. For example, 12.5 units gives 12500 and then
								// 000000000000012500. A product with a fraction keeps the decimal
								// separator of the current culture, and text longer than 18
								// characters is not cut.
								lnQuantity=lnQuantity.PadLeft(18,'0');
								// This trailer closes the previous account's file before the next
								// file is opened. It carries that account's quantity total,
								// written twice.
								loTextfile.WriteLine(
									(lnSeqNo).ToString().Trim().PadLeft(8,'0')+
									ResourceManagerDAL.GetString("NSDLUNPLEMSECLINE")+
									ResourceManagerDAL.GetString("NSDLUNPLEMZEROSTRING").PadLeft(36,'0')+
									ResourceManagerDAL.GetString("NSDLUNPLEMSTRINGEMPTY").PadLeft(15,' ')+
									ResourceManagerDAL.GetString("NSDLUNPLEMZEROSTRING").PadLeft(126,'0')+
									lnQuantity+
									ResourceManagerDAL.GetString("NSDLUNPLEMZEROSTRING").PadLeft(144,'0')+
									ResourceManagerDAL.GetString("NSDLUNPLEMZEROSTRING").PadRight(90,'0')+
									ResourceManagerDAL.GetString("NSDLUNPLEMSTRINGEMPTY").PadLeft(30,' ')+
									lnQuantity
									);
								// Close flushes the writer before FileInfo reads the size and
								// write time, so the registration records the finished file.
								if (loTextfile!=null)
								{
									loTextfile.Close();
									// Each closed file is registered together with its size and
									// write time, and with the running count of rows written so
									// far.
									loLdcommon.setUserImportFilesstat(tdExecutiondate,ResourceManagerDAL.GetString("NSDLUNPLEMCOPYFILE"),lcFileName,tcExchangecode,ResourceManagerDAL.GetString("NSDLUNPLEMSTRINGEMPTY"),0,lnMaxStr,lnCommitStr,   (new FileInfo(lcFileName)).Length, File.GetLastWriteTime(lcFileName), 0,0);
								}
								// get new serial no
								oblDataTable1 = new DataTable();
								// Every new file uses one more slip number. The book is read again
								// and advanced in a fresh committed transaction. With a stored
								// base of 5000 and a count of 13, this file gets 5013 and the
								// stored count becomes 14.
								loSerial = loAldeRia;
								oblDataTable1 = loSerial.getslipbook(1,1,"",ResourceManagerDAL.GetString("NSDLSLIPBOOKGET")+lcExchangecodeSql+ResourceManagerDAL.GetString("NSDLSLIPBOOKGETA"),"",loLdcommon);
								// A failure here leaves the earlier files of this set closed and
								// registered and their slip numbers committed. Only the connection
								// is closed before null is returned.
								if(loLdcommon.gcErrormessage.Substring(0,2)!=ResourceManagerDAL.GetString("OPERATIONVALUESUCCESS"))
								{
									if(loLdcommon.gcConn.State==ConnectionState.Open)
										loLdcommon.gcConn.Close();
									return null;
								}
								// An empty book at this point ends the run after earlier files of
								// this set have already been written, registered and numbered.
								if(oblDataTable1.Rows.Count==0)
								{
									loLdcommon.gcErrormessage=ResourceManagerDAL.GetString("NOBOOKSETUP");
									if(loLdcommon.gcConn.State==ConnectionState.Open)
										loLdcommon.gcConn.Close();
									return null;
								}	
								// last update slip no
								lnSeqNold=Convert.ToInt32(oblDataTable1.Rows[0]["currentslipno"]);
								lnSeqNo=lnSeqNold+Convert.ToInt32(oblDataTable1.Rows[0]["currentnoslipno"]);
								// increment the value in slipbook
								oblDataTable1.Rows[0]["currentnoslipno"]=Convert.ToInt32(oblDataTable1.Rows[0]["currentnoslipno"])+1;
								// log the sequence no in the slipbook
								cmd.CommandType=CommandType.Text;
								odbtrans = loLdcommon.gcConn.BeginTransaction();
								cmd.Transaction=odbtrans;
								cmd.CommandText=ResourceManagerDAL.GetString("CLETECODE");
								cmd.CommandText=cmd.CommandText+ResourceManagerDAL.GetString("CLETECODEX");
								cmd.CommandText=cmd.CommandText+ResourceManagerDAL.GetString("CLETECODEY");
								// Parameters are cleared before each reuse; adding the same names
								// again would otherwise leave duplicate bindings on the command.
								cmd.Parameters.Clear();
								// The same six values are bound again in the same order as the
								// first update. They now come from the book row just read.
								parm1 = cmd.Parameters.Add("aa",Convert.ToInt32(oblDataTable1.Rows[0]["currentnoslipno"]));
								parm2 = cmd.Parameters.Add("ab",loLdcommon.gcFirmnumber);
								parm3 = cmd.Parameters.Add("ac",oblDataTable1.Rows[0]["booktype"]);
								parm4 = cmd.Parameters.Add("ad",oblDataTable1.Rows[0]["bookname"]);
								parm5 = cmd.Parameters.Add("ae",oblDataTable1.Rows[0]["vouchertype"]);
								parm6 = cmd.Parameters.Add("af",oblDataTable1.Rows[0]["bookcode"]);
								parm7 = cmd.ExecuteNonQuery();
								odbtrans.Commit();
								// unique file name // start here
								lcFileName=lcFilepath+ResourceManagerDAL.GetString("NSDLUNPLEMFILENAME")+tcExchangecode.Trim()+(System.Convert.ToInt16(oblDatatable.Rows[i]["updatecount"])==0?ResourceManagerDAL.GetString("NSDLUNPLINITIAL"):ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK"))+ResourceManagerDAL.GetString("NSDLUNPLEMUNDERSCORE");
								lcFileName=lcFileName+Path.GetRandomFileName()+ResourceManagerDAL.GetString("NSDLUNPLEMFILENAMEEXT");
								// create a writer and open the file
								try
								{
									if(File.Exists(lcFileName))
										File.Delete(lcFileName);
								}
								catch(Exception)
								{
									loLdcommon.gcWarningmessage=ResourceManagerDAL.GetString("UNABLETOINITIALISEFILEDETAILS")+lcFileName+ResourceManagerDAL.GetString("NSDLUNPLEMSTRINGEMPTY");
								}
								// end here
								loTextfile=new StreamWriter(lcFileName);
								loSliprow=oblDataTablevalid.NewRow();
								loSliprow[ResourceManagerDAL.GetString("NSDLUNPLFILENAME")]=lcFileName;
								oblDataTablevalid.Rows.Add(loSliprow);
								// write the header of the file
								//STARTEDHERE
								loTextfile.WriteLine(
									(lnSeqNo).ToString().Trim().PadLeft(8,'0')+
									ResourceManagerDAL.GetString("NSDLUNPLEMFILEIDENTIFIER")+
									lnFirmnumberSlipno.Trim().ToUpper()+
									(System.Convert.ToInt16(oblDataTable.Rows[0]["directdebitacc"])==1?ResourceManagerDAL.GetString("NSDLUNPLEMBENEACCOUNTBENE1"):ResourceManagerDAL.GetString("NSDLUNPLEMBENEACCOUNTBENE"))+
									System.Convert.ToInt32(oblDatatable.Rows[i]["lngeneratefileno"]).ToString().Trim().PadLeft(6,'0')+
									System.DateTime.Now.ToString("hhmmss")+
									loLdcommon.gcUserid.Trim().PadRight(8,' ').Substring(0,8)+
									System.Convert.ToString(oblDataTable.Rows[0]["depository"]).Trim().PadRight(8,' ')+
									ResourceManagerDAL.GetString("NSDLUNPLEMSTRINGEMPTY").PadLeft(2,' '));	
								lnI=System.Convert.ToInt32(oblDatatable.Rows[i]["updatecount"]);
                                // The comparison values move to this row's account and DP id, so
                                // later rows of the same account stay in this file.
                                lcPrevString = System.Convert.ToString(oblDatatable.Rows[i]["accountno"]);
                                lcPrevStringdp = System.Convert.ToString(oblDatatable.Rows[i]["acctdpid"]);
								// The batch number and the quantity total restart for each new
								// file, so batch numbers count from 1 within an account.
								lnBatchNo=1;
								lnTotqty=0.00;
							}
							string lcSecondline=System.Convert.ToString(oblDataTable.Rows[0]["otherdpamccode"]).PadRight(8,' ');
							// unique batch for hldgsl
							lcAccountNo=oblDatatable.Rows[i]["acctno"].ToString().Trim().PadLeft(14,'0');// 32
							// This adds one slip number per written row, in the same row order in
							// which the first counting loop added transaction and slip numbers.
							// The bulk update at the end pairs the three lists by position, so
							// both loops must keep the same filter and the same order.
							lnNewSeqNo.Add((long)lnSeqNo);
							// Each data line carries its own quantity, scaled the same way. For
							// example, 2.5 units gives 2500, padded to 000000000000002500.
							lnQuantity=(System.Convert.ToDouble(oblDatatable.Rows[i]["Ledger_newunits"])*1000d).ToString().Trim();
							lnQuantity=lnQuantity.PadLeft(18,'0');
							// The data line holds, in order: the slip number; the pledgor-position
							// resource; the batch number; fillers padded to 14, 14 and 14; the DP
							// id and client id, each trimmed and joined with no separator; the
							// quantity; the generation resource; a 25-wide filler; the execution
							// date; a 6-wide filler; the receipt number and receipt sequence
							// joined; a 27-wide filler; the account number padded to 35; three
							// blank fillers; the pledgor-account resource; a 14-wide filler; the
							// receipt number again; the bene resource; and a filler of at least
							// 398. Trimmed values are joined without padding, so every later field
							// shifts when one of them changes length.
							loTextfile.WriteLine(
								(lnSeqNo).ToString().Trim().PadLeft(8,'0')+
								ResourceManagerDAL.GetString("NSDLUNPLEMPLEDGORPOS")+
								lnBatchNo.ToString().Trim().PadLeft(6,'0')+
								ResourceManagerDAL.GetString("NSDLUNPLEMSTRINGEMPTY").PadLeft(14,' ')+
								ResourceManagerDAL.GetString("NSDLUNPLEMZEROSTRING").PadLeft(14,'0')+
								ResourceManagerDAL.GetString("NSDLUNPLEMSTRINGEMPTY").PadLeft(14,' ')+
                                System.Convert.ToString(oblDatatable.Rows[i]["acctdpid"]).Trim()+//DP1
                                System.Convert.ToString(oblDatatable.Rows[i]["acctcltid"]).Trim()+//ACCID
                                lnQuantity+
								ResourceManagerDAL.GetString("NSDLUNPLEMRPLGENERATION")+
								ResourceManagerDAL.GetString("NSDLUNPLEMSTRINGEMPTY").PadRight(25,' ')+
								tdExecutiondate.ToString("dd-MMM-yyyy")+
								ResourceManagerDAL.GetString("NSDLUNPLEMSTRINGEMPTY").PadRight(6,' ')+
								System.Convert.ToString(oblDatatable.Rows[i]["Exch_Receiptno"]).Trim()+
								System.Convert.ToString(oblDatatable.Rows[i]["Exch_receiptseqno"]).Trim()+
								ResourceManagerDAL.GetString("NSDLUNPLEMSTRINGEMPTY").PadRight(27,' ')+
								lcAccountNo.PadRight(35,' ')+
								ResourceManagerDAL.GetString("NSDLUNPLEMSTRINGEMPTY").PadLeft(50,' ')+
								ResourceManagerDAL.GetString("NSDLUNPLEMSTRINGEMPTY").PadLeft(50,' ')+
								ResourceManagerDAL.GetString("NSDLUNPLEMSTRINGEMPTY").PadLeft(35,' ')+
								ResourceManagerDAL.GetString("NSDLUNPLEMPLEDGORACOOUNT")+
								ResourceManagerDAL.GetString("NSDLUNPLEMSTRINGEMPTY").PadRight(14,' ')+
								System.Convert.ToString(oblDatatable.Rows[i]["Exch_Receiptno"]).Trim()+
								ResourceManagerDAL.GetString("NSDLUNPLEMBENEACCOUNTBENE")+
								ResourceManagerDAL.GetString("NSDLUNPLEMSTRINGEMPTY").PadRight(398,' ')
								);
							// The count rises after the line is written, so a registration reports
							// only lines that were actually written.
							lnCommitStr++;
							lnBatchNo=lnBatchNo+1;
                            // These assignments repeat the values the comparison just matched,
                            // keeping the comparison values equal to the last written row.
                            lcPrevString = System.Convert.ToString(oblDatatable.Rows[i]["accountno"]);
                            lcPrevStringdp = System.Convert.ToString(oblDatatable.Rows[i]["acctdpid"]);
							// The total grows after the line is written, so the trailer covers
							// exactly this file's lines. For lines of 2.5 and 1.25 units, the
							// trailer quantity is 3750.
							lnTotqty=lnTotqty+System.Convert.ToDouble(oblDatatable.Rows[i]["Ledger_newunits"]);
						}
					}
					// This is the trailer for the last open file. The loop always writes at least
					// one row here, because this block runs only when some record has updatecount
					// 0.
					lnQuantity=(lnTotqty*1000d).ToString().Trim();
					lnQuantity=lnQuantity.PadLeft(18,'0');
					// The trailer holds, in order: the slip number in 8 digits; the
					// NSDLUNPLEMSECLINE resource; fillers padded to 36 zeros, 15 blanks and 126
					// zeros; the quantity; fillers padded to 144 and 90 zeros and to 30 blanks;
					// and the quantity again.
					loTextfile.WriteLine(
						(lnSeqNo).ToString().Trim().PadLeft(8,'0')+
						ResourceManagerDAL.GetString("NSDLUNPLEMSECLINE")+
						ResourceManagerDAL.GetString("NSDLUNPLEMZEROSTRING").PadLeft(36,'0')+
						ResourceManagerDAL.GetString("NSDLUNPLEMSTRINGEMPTY").PadLeft(15,' ')+
						ResourceManagerDAL.GetString("NSDLUNPLEMZEROSTRING").PadLeft(126,'0')+
						lnQuantity+
						ResourceManagerDAL.GetString("NSDLUNPLEMZEROSTRING").PadLeft(144,'0')+
						ResourceManagerDAL.GetString("NSDLUNPLEMZEROSTRING").PadRight(90,'0')+
						ResourceManagerDAL.GetString("NSDLUNPLEMSTRINGEMPTY").PadLeft(30,' ')+
						lnQuantity
						);
					// loTextfile was opened before the loop, so here it always refers to the last
					// file of this set.
					if (loTextfile!=null)
					{
						loTextfile.Close();
						// The file is registered with the running line count for the whole set,
						// not just this file.
						loLdcommon.setUserImportFilesstat(tdExecutiondate,ResourceManagerDAL.GetString("NSDLUNPLEMCOPYFILE"),lcFileName,tcExchangecode,ResourceManagerDAL.GetString("NSDLUNPLEMSTRINGEMPTY"),0,lnMaxStr,lnCommitStr,(new FileInfo(lcFileName)).Length, File.GetLastWriteTime(lcFileName), 0,0);
					}
					// This status is intermediate, and the success message at the end replaces it
					// on a completed run.
					loLdcommon.gcErrormessage=ResourceManagerDAL.GetString("NSDLUNPLEMSLIPGENERATE");
				}
				// records already sent once: generate the unpledge slips
				lnFirmnumberSlipno="";
				// The three lists are not cleared. The second set appends after the first, so the
				// final updates cover both sets in one array.
				tnCountUpdateSlip=0;
				// Index of the first already-sent row. It is read only when the second set is not
				// empty.
				int lnFirstSent=-1;
				for (int i = 0; i <= oblDatatable.Rows.Count - 1; ++i)
				{
					if (Convert.ToInt16(oblDatatable.Rows[i]["updatecount"]) == 1)
					{
						// Rows with updatecount 1 are appended after all updatecount 0 rows. The
						// second file loop appends their slip numbers in the same order, which
						// keeps the three lists the same length and aligned.
						if(lnFirstSent<0) lnFirstSent=i;
						lnTransnoslsUpdateSlipbook.Add(Convert.ToInt64(oblDatatable.Rows[i]["ledger_transno"]));
						lnSlipnosUpdateSlipbook.Add(Convert.ToInt64(oblDatatable.Rows[i]["slipno"]));
						tnCountUpdateSlip++;
						if(string.IsNullOrEmpty(lnFirmnumberSlipno))
							lnFirmnumberSlipno=Convert.ToString(oblDatatable.Rows[i]["firmnumberslipno"]);
					}
				}
				// The counters are reset so that the second set's registrations report that set's
				// own running line count, while lnMaxStr still counts every selected row.
				loSliprow=null;
				lnMaxStr=oblDatatable.Rows.Count;
				lnCommitStr=0;
				lcFileName=string.Empty;
				// Clearing the reference means that, when the second set is empty, the later null
				// checks do not treat the writer closed above as open.
				loTextfile=null;
				// This second set of files holds records that were already sent once, marked by
				// updatecount 1. It uses its own slip numbers from the same book, which are taken
				// and committed the same way.
				if (tnCountUpdateSlip != 0)
				{
					int lnSeqNoUnpledge=1;
					// The second set draws from the same book as the first, so its numbers
					// continue after the first set's last number.
					DataTable oblSlipbook=loAldeRia.getslipbook(1,1,"",ResourceManagerDAL.GetString("NSDLSLIPBOOKGET")+lcExchangecodeSql+ResourceManagerDAL.GetString("NSDLSLIPBOOKGETA"),"",loLdcommon);
					if(loLdcommon.gcErrormessage.Substring(0,2)!=ResourceManagerDAL.GetString("OPERATIONVALUESUCCESS"))
					{
						if(loLdcommon.gcConn.State==ConnectionState.Open)
							loLdcommon.gcConn.Close();
						return null;
					}
					if(oblSlipbook.Rows.Count==0)
					{
						loLdcommon.gcErrormessage=ResourceManagerDAL.GetString("NOBOOKSETUP");
						if(loLdcommon.gcConn.State==ConnectionState.Open)
							loLdcommon.gcConn.Close();
						return null;
					}
					// last update slip no
					int lnSeqNoldUnpledge=Convert.ToInt32(oblSlipbook.Rows[0]["currentslipno"]);
					// The numbering rule is the same as in the first set: the base plus the count
					// already used, after which the count is stored plus one.
					lnSeqNoUnpledge=lnSeqNoldUnpledge+Convert.ToInt32(oblSlipbook.Rows[0]["currentnoslipno"]);
					// increment the value in slipbook
					oblSlipbook.Rows[0]["currentnoslipno"]=Convert.ToInt32(oblSlipbook.Rows[0]["currentnoslipno"])+1;
					// From here the slip book step repeats the first set's pattern: read, compute,
					// increment, update in its own transaction, and commit.
					cmd.CommandType=CommandType.Text;
					odbtrans = loLdcommon.gcConn.BeginTransaction();
					cmd.Transaction=odbtrans;
					cmd.CommandText=ResourceManagerDAL.GetString("CLETECODE");
					cmd.CommandText=cmd.CommandText+ResourceManagerDAL.GetString("CLETECODEX");
					cmd.CommandText=cmd.CommandText+ResourceManagerDAL.GetString("CLETECODEY");
					// Clearing is needed even for this set's first number, because the command may
					// still carry the six parameters from the first set.
					cmd.Parameters.Clear();
					cmd.Parameters.Add("aa",Convert.ToInt32(oblSlipbook.Rows[0]["currentnoslipno"]));
					cmd.Parameters.Add("ab",loLdcommon.gcFirmnumber);
					cmd.Parameters.Add("ac",oblSlipbook.Rows[0]["booktype"]);
					cmd.Parameters.Add("ad",oblSlipbook.Rows[0]["bookname"]);
					cmd.Parameters.Add("ae",oblSlipbook.Rows[0]["vouchertype"]);
					cmd.Parameters.Add("af",oblSlipbook.Rows[0]["bookcode"]);
					cmd.ExecuteNonQuery();
					// Committing here makes the second set's first number permanent before its
					// file is opened.
					odbtrans.Commit();
					// unique file name
					lcFileName=lcFilepath+ResourceManagerDAL.GetString("NSDLUNPLEMFILENAME1")+tcExchangecode.Trim()+(System.Convert.ToInt16(oblDatatable.Rows[lnFirstSent]["updatecount"])==0?ResourceManagerDAL.GetString("NSDLUNPLINITIAL"):ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK"))+ResourceManagerDAL.GetString("NSDLUNPLEMUNDERSCORE");
					// The second set uses the NSDLUNPLEMFILENAME1 prefix. The row at lnFirstSent
					// has updatecount 1, so the marker chosen above is always NSDLUNPLEMFEEDBACK.
					lcFileName=lcFileName+Path.GetRandomFileName()+ResourceManagerDAL.GetString("NSDLUNPLEMFILENAMEEXT");
					try
					{
						if(File.Exists(lcFileName))
							File.Delete(lcFileName);
					}
					catch(Exception)
					{
						loLdcommon.gcWarningmessage=ResourceManagerDAL.GetString("UNABLETOINITIALISEFILEDETAILS")+lcFileName+ResourceManagerDAL.GetString("NSDLUNPLEMSTRINGEMPTY");
					}
					// The header written next differs from the first set's in two ways: it always
					// uses the NSDLUNPLEMBENEACCOUNTBENE resource instead of choosing by
					// directdebitacc, and it has no depository field.
					loTextfile=new StreamWriter(lcFileName);
					loSliprow=oblDataTablevalid.NewRow();
					loSliprow[ResourceManagerDAL.GetString("NSDLUNPLFILENAME")]=lcFileName;
					oblDataTablevalid.Rows.Add(loSliprow);
					// write the header of the file
					loTextfile.WriteLine(
						(lnSeqNoUnpledge).ToString().Trim().PadLeft(8,'0')+
						ResourceManagerDAL.GetString("NSDLUNPLEMFILEIDENTIFIER")+
						lnFirmnumberSlipno.Trim().ToUpper()+
						ResourceManagerDAL.GetString("NSDLUNPLEMBENEACCOUNTBENE")+
						System.Convert.ToInt32(oblDatatable.Rows[0]["lngeneratefileno"]).ToString().Trim().PadLeft(6,'0')+
						System.DateTime.Now.ToString("hhmmss")+
						loLdcommon.gcUserid.Trim().PadRight(8,' ').Substring(0,8)+
						ResourceManagerDAL.GetString("NSDLUNPLEMSTRINGEMPTY").PadLeft(2,' '));
					int lnUpdateCount=System.Convert.ToInt32(oblDatatable.Rows[lnFirstSent]["updatecount"]);
					// Only the account number is remembered for this set, and starting from the
					// first sent row means that row does not close a file.
					string lcPrevAccount=System.Convert.ToString(oblDatatable.Rows[lnFirstSent]["accountno"]);
					string lcAccountNoUnpledge=string.Empty;
					double lnTotqtyUnpledge=0.00;
					int lnBatchNoUnpledge=1;
					string lnQuantityUnpledge=string.Empty;
					for(int i=0;i<=oblDatatable.Rows.Count-1;++i)
					{
						// Rows of the first set are skipped here but keep their places in the
						// table, so the account comparison sees only second-set rows, in table
						// order.
						if(Convert.ToInt16(oblDatatable.Rows[i]["updatecount"]) == 1)
						{
							// In this section only the account number decides when a new file
							// starts; the DP id is not compared here.
							if(lcPrevAccount != Convert.ToString(oblDatatable.Rows[i]["accountno"]))
							{
								// The quantity and trailer use the same scaling and layout as in
								// the first set.
								lnQuantityUnpledge=(lnTotqtyUnpledge*1000d).ToString().Trim();
								lnQuantityUnpledge=lnQuantityUnpledge.PadLeft(18,'0');
								loTextfile.WriteLine(
									(lnSeqNoUnpledge).ToString().Trim().PadLeft(8,'0')+
									ResourceManagerDAL.GetString("NSDLUNPLEMSECLINE")+
									ResourceManagerDAL.GetString("NSDLUNPLEMZEROSTRING").PadLeft(36,'0')+
									ResourceManagerDAL.GetString("NSDLUNPLEMSTRINGEMPTY").PadLeft(15,' ')+
									ResourceManagerDAL.GetString("NSDLUNPLEMZEROSTRING").PadLeft(126,'0')+
									lnQuantityUnpledge+
									ResourceManagerDAL.GetString("NSDLUNPLEMZEROSTRING").PadLeft(144,'0')+
									ResourceManagerDAL.GetString("NSDLUNPLEMZEROSTRING").PadRight(90,'0')+
									ResourceManagerDAL.GetString("NSDLUNPLEMSTRINGEMPTY").PadLeft(30,' ')+
									lnQuantityUnpledge
									);
								if (loTextfile!=null)
								{
									loTextfile.Close();
									// The file is registered with the set's running line count, as
									// in the first set.
									loLdcommon.setUserImportFilesstat(tdExecutiondate,ResourceManagerDAL.GetString("NSDLUNPLEMCOPYFILE"),lcFileName,tcExchangecode,ResourceManagerDAL.GetString("NSDLUNPLEMSTRINGEMPTY"),0,lnMaxStr,lnCommitStr,(new FileInfo(lcFileName)).Length, File.GetLastWriteTime(lcFileName), 0,0);
								}
								// get new serial no
								oblSlipbook=new DataTable();
								// This is the same slip book query as above. A failure here
								// returns null after closing the connection, with the earlier
								// files of this set already closed and registered.
								oblSlipbook=loAldeRia.getslipbook(1,1,"",ResourceManagerDAL.GetString("NSDLSLIPBOOKGET")+lcExchangecodeSql+ResourceManagerDAL.GetString("NSDLSLIPBOOKGETA"),"",loLdcommon);
								if(loLdcommon.gcErrormessage.Substring(0,2)!=ResourceManagerDAL.GetString("OPERATIONVALUESUCCESS"))
								{
									if(loLdcommon.gcConn.State==ConnectionState.Open)
										loLdcommon.gcConn.Close();
									return null;
								}
								if(oblSlipbook.Rows.Count==0)
								{
									loLdcommon.gcErrormessage=ResourceManagerDAL.GetString("NOBOOKSETUP");
									if(loLdcommon.gcConn.State==ConnectionState.Open)
										loLdcommon.gcConn.Close();
									return null;
								}
								lnSeqNoldUnpledge=Convert.ToInt32(oblSlipbook.Rows[0]["currentslipno"]);
								// For a base of 7000 and a count of 4, this file gets 7004 and the
								// stored count becomes 5.
								lnSeqNoUnpledge=lnSeqNoldUnpledge+Convert.ToInt32(oblSlipbook.Rows[0]["currentnoslipno"]);
								oblSlipbook.Rows[0]["currentnoslipno"]=Convert.ToInt32(oblSlipbook.Rows[0]["currentnoslipno"])+1;
								cmd.CommandType=CommandType.Text;
								odbtrans = loLdcommon.gcConn.BeginTransaction();
								cmd.Transaction=odbtrans;
								cmd.CommandText=ResourceManagerDAL.GetString("CLETECODE");
								cmd.CommandText=cmd.CommandText+ResourceManagerDAL.GetString("CLETECODEX");
								cmd.CommandText=cmd.CommandText+ResourceManagerDAL.GetString("CLETECODEY");
								cmd.Parameters.Clear();
								// The parameters bind by position in the order aa to af, matching
								// the first set's update.
								cmd.Parameters.Add("aa",Convert.ToInt32(oblSlipbook.Rows[0]["currentnoslipno"]));
								cmd.Parameters.Add("ab",loLdcommon.gcFirmnumber);
								cmd.Parameters.Add("ac",oblSlipbook.Rows[0]["booktype"]);
								cmd.Parameters.Add("ad",oblSlipbook.Rows[0]["bookname"]);
								cmd.Parameters.Add("ae",oblSlipbook.Rows[0]["vouchertype"]);
								cmd.Parameters.Add("af",oblSlipbook.Rows[0]["bookcode"]);
								cmd.ExecuteNonQuery();
								odbtrans.Commit();
								// Row i has updatecount 1 here, so this name always gets the
								// NSDLUNPLEMFEEDBACK marker.
								lcFileName=lcFilepath+ResourceManagerDAL.GetString("NSDLUNPLEMFILENAME1")+tcExchangecode.Trim()+(System.Convert.ToInt16(oblDatatable.Rows[i]["updatecount"])==0?ResourceManagerDAL.GetString("NSDLUNPLINITIAL"):ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK"))+ResourceManagerDAL.GetString("NSDLUNPLEMUNDERSCORE");
								lcFileName=lcFileName+Path.GetRandomFileName()+ResourceManagerDAL.GetString("NSDLUNPLEMFILENAMEEXT");
								try
								{
									if(File.Exists(lcFileName))
										File.Delete(lcFileName);
								}
								catch(Exception)
								{
									loLdcommon.gcWarningmessage=ResourceManagerDAL.GetString("UNABLETOINITIALISEFILEDETAILS")+lcFileName+ResourceManagerDAL.GetString("NSDLUNPLEMSTRINGEMPTY");
								}
								loTextfile=new StreamWriter(lcFileName);
								loSliprow=oblDataTablevalid.NewRow();
								loSliprow[ResourceManagerDAL.GetString("NSDLUNPLFILENAME")]=lcFileName;
								oblDataTablevalid.Rows.Add(loSliprow);
								// lngeneratefileno comes from the row that opens the file, as in
								// the first set's later headers.
								loTextfile.WriteLine(
									(lnSeqNoUnpledge).ToString().Trim().PadLeft(8,'0')+
									ResourceManagerDAL.GetString("NSDLUNPLEMFILEIDENTIFIER")+
									lnFirmnumberSlipno.Trim().ToUpper()+
									ResourceManagerDAL.GetString("NSDLUNPLEMBENEACCOUNTBENE")+
									System.Convert.ToInt32(oblDatatable.Rows[i]["lngeneratefileno"]).ToString().Trim().PadLeft(6,'0')+
									System.DateTime.Now.ToString("hhmmss")+
									loLdcommon.gcUserid.Trim().PadRight(8,' ').Substring(0,8)+
									ResourceManagerDAL.GetString("NSDLUNPLEMSTRINGEMPTY").PadLeft(2,' '));
								lnUpdateCount=System.Convert.ToInt32(oblDatatable.Rows[i]["updatecount"]);
								// The comparison value moves to the account that opened this file.
								lcPrevAccount=System.Convert.ToString(oblDatatable.Rows[i]["accountno"]);
								// Batch numbering and the quantity total restart with each file.
								lnBatchNoUnpledge=1;
								lnTotqtyUnpledge=0.00;
							}
							// The first row of the exchange parameters supplies this value for
							// every account.
							string lcSecondlineUnpledge=System.Convert.ToString(oblDataTable.Rows[0]["otherdpamccode"]).PadRight(8,' ');
							// The account number is padded to 14 digits, so 123 becomes
							// 00000000000123, and the line pads it again to 35.
							lcAccountNoUnpledge=oblDatatable.Rows[i]["acctno"].ToString().Trim().PadLeft(14,'0');
							// This is the second half of the positional pairing with
							// lnTransnoslsUpdateSlipbook and lnSlipnosUpdateSlipbook. Each row
							// gets the slip number of the file it was written to.
							lnNewSeqNo.Add((long)lnSeqNoUnpledge);
							// The quantity for this line is Ledger_newunits times 1000 as text,
							// zero-padded to 18, so 0.5 units gives 000000000000000500.
							lnQuantityUnpledge=(System.Convert.ToDouble(oblDatatable.Rows[i]["Ledger_newunits"])*1000d).ToString().Trim();
							lnQuantityUnpledge=lnQuantityUnpledge.PadLeft(18,'0');
							// The layout is the same as the first set's data line, except that the
							// last resource before the filler is NSDLUNPLEMPLEDGEEACCOUNT instead
							// of NSDLUNPLEMBENEACCOUNTBENE.
							loTextfile.WriteLine(
								(lnSeqNoUnpledge).ToString().Trim().PadLeft(8,'0')+
								ResourceManagerDAL.GetString("NSDLUNPLEMPLEDGORPOS")+
								lnBatchNoUnpledge.ToString().Trim().PadLeft(6,'0')+
								ResourceManagerDAL.GetString("NSDLUNPLEMSTRINGEMPTY").PadLeft(14,' ')+
								ResourceManagerDAL.GetString("NSDLUNPLEMZEROSTRING").PadLeft(14,'0')+
								ResourceManagerDAL.GetString("NSDLUNPLEMSTRINGEMPTY").PadLeft(14,' ')+
								System.Convert.ToString(oblDatatable.Rows[i]["acctdpid"]).Trim()+
								System.Convert.ToString(oblDatatable.Rows[i]["acctcltid"]).Trim()+
								lnQuantityUnpledge+
								ResourceManagerDAL.GetString("NSDLUNPLEMRPLGENERATION")+
								ResourceManagerDAL.GetString("NSDLUNPLEMSTRINGEMPTY").PadRight(25,' ')+
								tdExecutiondate.ToString("dd-MMM-yyyy")+
								ResourceManagerDAL.GetString("NSDLUNPLEMSTRINGEMPTY").PadRight(6,' ')+
								System.Convert.ToString(oblDatatable.Rows[i]["Exch_Receiptno"]).Trim()+
								System.Convert.ToString(oblDatatable.Rows[i]["Exch_receiptseqno"]).Trim()+
								ResourceManagerDAL.GetString("NSDLUNPLEMSTRINGEMPTY").PadRight(27,' ')+
								lcAccountNoUnpledge.PadRight(35,' ')+
								ResourceManagerDAL.GetString("NSDLUNPLEMSTRINGEMPTY").PadLeft(50,' ')+
								ResourceManagerDAL.GetString("NSDLUNPLEMSTRINGEMPTY").PadLeft(50,' ')+
								ResourceManagerDAL.GetString("NSDLUNPLEMSTRINGEMPTY").PadLeft(35,' ')+
								ResourceManagerDAL.GetString("NSDLUNPLEMPLEDGORACOOUNT")+
								ResourceManagerDAL.GetString("NSDLUNPLEMSTRINGEMPTY").PadRight(14,' ')+
								System.Convert.ToString(oblDatatable.Rows[i]["Exch_Receiptno"]).Trim()+
								ResourceManagerDAL.GetString("NSDLUNPLEMPLEDGEEACCOUNT")+
								ResourceManagerDAL.GetString("NSDLUNPLEMSTRINGEMPTY").PadRight(398,' ')
								);
							// The count covers each written line across all files of this set and
							// is passed with each registration.
							lnCommitStr++;
							lnBatchNoUnpledge=lnBatchNoUnpledge+1;
							// The trailer total sums raw units and is scaled by 1000 only when
							// written, as in the first set.
							lnTotqtyUnpledge=lnTotqtyUnpledge+System.Convert.ToDouble(oblDatatable.Rows[i]["Ledger_newunits"]);
						}
					}
					// Trailer of the last file of the already-sent set.
					lnQuantityUnpledge=(lnTotqtyUnpledge*1000d).ToString().Trim();
					lnQuantityUnpledge=lnQuantityUnpledge.PadLeft(18,'0');
					// The trailer layout matches the first set's, with this set's slip number and
					// total. For lines of 3 and 4 units, the total field is 000000000000007000.
					loTextfile.WriteLine(
						(lnSeqNoUnpledge).ToString().Trim().PadLeft(8,'0')+
						ResourceManagerDAL.GetString("NSDLUNPLEMSECLINE")+
						ResourceManagerDAL.GetString("NSDLUNPLEMZEROSTRING").PadLeft(36,'0')+
						ResourceManagerDAL.GetString("NSDLUNPLEMSTRINGEMPTY").PadLeft(15,' ')+
						ResourceManagerDAL.GetString("NSDLUNPLEMZEROSTRING").PadLeft(126,'0')+
						lnQuantityUnpledge+
						ResourceManagerDAL.GetString("NSDLUNPLEMZEROSTRING").PadLeft(144,'0')+
						ResourceManagerDAL.GetString("NSDLUNPLEMZEROSTRING").PadRight(90,'0')+
						ResourceManagerDAL.GetString("NSDLUNPLEMSTRINGEMPTY").PadLeft(30,' ')+
						lnQuantityUnpledge
						);
					// The block opened a file before its loop, so the writer is always set here.
					if (loTextfile!=null)
					{
						loTextfile.Close();
						loLdcommon.setUserImportFilesstat(tdExecutiondate,ResourceManagerDAL.GetString("NSDLUNPLEMCOPYFILE"),lcFileName,tcExchangecode,ResourceManagerDAL.GetString("NSDLUNPLEMSTRINGEMPTY"),0,lnMaxStr,lnCommitStr,(new FileInfo(lcFileName)).Length, File.GetLastWriteTime(lcFileName), 0,0);
					}
					// This status is intermediate, and the success message at the end replaces it.
					loLdcommon.gcErrormessage=ResourceManagerDAL.GetString("NSDLUNPLEMSLIPGENERATE");
				}
				//**************FEEDBACK FROM NSDL STARTS HERE***********//
				DataTable oblDatafeedback=new DataTable();
				// The feedback statement is built in a fixed order, with UPLOADEXPORT fragments
				// interleaved with FEEDBACK fragments. Unlike the main selection, it has no
				// :exchangeoperation placeholder, and its filter tail appears only once.
				lcStrsql1="";
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT1");	
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT1a");	
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT1b");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLMPLOADEXPORT2c");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a");
				// The first six fragments match the opening of the main selection. From here, the
				// NSDLUNPLEMFEEDBACKTRADINGACCOUNT fragment begins the part that belongs only to
				// the feedback query.
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACKTRADINGACCOUNT");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a1");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACKSPACE01");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a2");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a3");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK002");
				//FEEDBACKACCOUNTNO
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a4");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a6");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK003");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a7");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK004");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a8");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK005");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a9");					
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACKTAXID");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2aa");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK007");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2ab");				
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK008");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2ac");					
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK009");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2ad");	
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0010");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2ae");	
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0011");	
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2af");
				//NEWCHANGESHORTID
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0012");
				// The pair FEEDBACK0012 and FEEDBACK0013 recurs several times below around
				// different UPLOADEXPORT keys. Each occurrence is part of the statement text, so
				// none of them can be removed as a duplicate without changing the SQL.
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2ag");					
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0013");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2ah");	
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0014");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2ai");	
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0015");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2aj");	
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0016");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2ak");					
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0017");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2al");	
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0018");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2am");	
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0019");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2an");					
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0020");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2ao");	
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0021");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2ap");					
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0022");	
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2ag");
				//NEWCHANGESHORTID
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0012");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2aq");					
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0013");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2ah");	
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0023");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2ar");	
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0024");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2as");	
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0025");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2at");					
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0026");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2au");	
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0027");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2av");	
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0028");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2aw");					
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0029");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2ax");	
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0030");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2ay");					
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0031");	
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2aa");	
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0032");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2az");					
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0033");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2ba");	
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0034");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2bb");	
				//--- include the brand event
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0035");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2bc");					
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0036");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2bd");	
				// new change sep 6 2007
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0037");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2be");	
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0038");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2bf");	
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0039");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2bg");					
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0040");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2bh");	
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0041");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2bi");	
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0042");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2bj");					
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0043");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2bk");	
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0044");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2bl");					
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0045");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2bm");	
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0046");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2bn");	
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0047");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2bo");					
				//PLEDGEEACCOUNT
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0048");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2bp");	
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0049");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2bq");	
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0050");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2br");					
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0051");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2bs");	
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0052");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2bt");	
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0053");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2bu");				
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0054");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2bv");	
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0055");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2bw");	
				//last-tr
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2bw1");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2bw2");	
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0056");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2bx");	
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0057");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2by");				
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0058");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2bz");	
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0059");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2c0");	
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0060");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2c1");				
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0061");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2c2");	
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0062");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2c3");					
				// The key NSDLUNPLEMFEEDBACK, which has no number, sits between 2c3 and 2c4. It is
				// a different resource from the numbered FEEDBACK keys.
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK");	
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2c4");
				//NEWCHANGESHORTID
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0012");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2c5");					
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0013");
				// From this point on, each FEEDBACK0013 is followed by 2h, whereas the two earlier
				// pairs were followed by 2ah.
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2h");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0063");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2c6");	
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0064");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2c7");	
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0065");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2c8");					
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0066");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2c9");	
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0067");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2ca");	
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0068");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2cb");					
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0069");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2cc");	
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0070");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2cd");					
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0071");	
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2aa");	
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0072");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2ce");					
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0073");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2cf");	
				//NEWCHANGESHORTID
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0012");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2cg");					
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0013");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2h");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0074");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2ch");	
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0075");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2ci");	
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0076");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2cj");					
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0077");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2ck");	
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0078");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2cl");	
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0079");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2cm");					
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0080");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2cn");	
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0081");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2cl");	
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0082");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2co");					
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0083");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2cp");	
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0084");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2cq");					
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0085");	
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2aa");	
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0086");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2cr");					
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0087");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2cs");	
				//NEWCHANGESHORTID
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0012");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2ct");					
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0013");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2h");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0088");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2cu");	
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0089");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2cv");	
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0090");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2cw");					
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0091");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2cx");	
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0092");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2cy");	
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0093");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2cz");					
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0094");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2d0");	
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0095");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2d1");					
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0096");	
				//brand2
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2aa");	
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0097");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2d2");					
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0098");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2d3");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0099");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2d4");	
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0100");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2d5");	
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0101");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2d6");					
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0102");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2d7");	
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0103");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2d8");	
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0104");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2d9");					
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0105");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2da");	
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0106");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2db");					
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0107");	
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2aa");	
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0108");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2dc");					
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0109");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2dd");	
				//NEWCHANGESHORTID
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0012");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2de");					
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0013");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2h");	
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0110");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2df");	
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0111");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2dg");	
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0112");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2dh");					
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0113");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2di");	
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0114");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2dj");	
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0115");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2dk");					
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0116");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2dl");	
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0117");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2dm");					
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0118");	
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2aa");	
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0119");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2dn");					
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0120");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2do");	
				//NEWCHANGESHORTID
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0012");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2dp");					
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0013");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2h");	
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0121");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2dq");	
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0122");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2dr");	
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0123");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2ds");					
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0124");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2dt");	
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0125");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2du");	
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0126");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2dv");					
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0127");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2dw");	
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0128");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2dx");					
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0129");	
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2aa");	
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0130");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2dy");					
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0131");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2dz");	
				//NEWCHANGESHORTID
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0012");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2e0");					
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0013");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2h");
				// The tail from here matches the main selection's filter: the firm number and
				// execution date as quoted literals, the :pledgordpid placeholder and the optional
				// serial range.
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2e1");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2e2");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT3");
				lcStrsql1=lcStrsql1+"'"+loLdcommon.gcFirmnumber+"'";
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT4");
				lcStrsql1=lcStrsql1+"'"+tdExecutiondate.ToString("dd-MMM-yyyy")+"'";
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT4a");
				lcStrsql1=lcStrsql1+":pledgordpid";	
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT4a1");
				// This range condition is the same as the main selection's, so the feedback rows
				// come from the same series.
				if(tnEntireseries!=1)
				{
					lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORTA")+tnStartserialno.ToString()+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORTB")+tnEndserialno.ToString()+ResourceManagerDAL.GetString("NSDLUNPLEMSTRINGEMPTY");
				}
				// 4b closes the feedback statement. The ordering fragments 4a2 and 4a3 that end
				// the main selection are not appended here.
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT4b");
				// sorting
				loSelect=new OracleCommand(lcStrsql1,loLdcommon.gcConn);
				// Only pledgordpid is bound, and binding by name places it at the one :pledgordpid
				// placeholder in this statement.
				loSelect.BindByName=true;
				loSelect.Parameters.Add("pledgordpid",OracleDbType.Varchar2).Value=tcPledgordpid;
				loLdcommon.moDataadapter=new OracleDataAdapter(loSelect);
				// An empty result is not an error here. The loop below then writes nothing and
				// opens no feedback file.
				int lnCount2=loLdcommon.moDataadapter.Fill(oblDatafeedback);
				// From here, lnMaxStr and lnCommitStr describe the feedback rows, and every
				// feedback registration passes them.
				lnMaxStr=oblDatafeedback.Rows.Count;
				lnCommitStr=0;
				string lcPrev=string.Empty;
				// This value goes into each registration of this loop as its document field. It is
				// set once here and not changed.
				string lcUploadDocno=ResourceManagerDAL.GetString("NSDLUNPLEMSTRINGEMPTY");	
				for(int i=0;i<=oblDatafeedback.Rows.Count-1;++i)
				{
					// Feedback rows are grouped by ExchgFileName, with one file per distinct name.
					// Rows with the same name must be contiguous, or the earlier file is deleted
					// and recreated.
					if(lcPrev!=Convert.ToString(oblDatafeedback.Rows[i]["ExchgFileName"]))
					{
						// check if any file is open then close it
						if(!String.IsNullOrEmpty(lcPrev))
						{
							// lcPrev becomes non-empty only after this loop has opened a file, so
							// the writer closed here is always the previous name's feedback file.
							// A row whose ExchgFileName is empty or DBNull, which Convert.ToString
							// turns into an empty string, matches the starting lcPrev and opens no
							// file.
							loTextfile.Close();
							// The registration uses lcFileName, which still names the previous
							// file until it is reassigned below.
							loLdcommon.setUserImportFilesstat(tdExecutiondate,ResourceManagerDAL.GetString("NSDLUNPLEMCOPYFEEDBACKFILE"),lcFileName,tcExchangecode,lcUploadDocno,0,lnMaxStr,lnCommitStr,(new FileInfo(lcFileName)).Length, File.GetLastWriteTime(lcFileName), 0,0);
						}
						// filename change check and open a new file if required
						lcPrev=Convert.ToString(oblDatafeedback.Rows[i]["ExchgFileName"]);
						// Unique file name
                        if(tnGrosslevelRRQ==1)
                        {
                            // With tnGrosslevelRRQ 1, the date in the name is written as
                            // dd-MMM-yyyy; otherwise it is ddMMMyyyy without hyphens. The rest of
                            // the name is the feedback prefix, ExchgFileName, the space resource
                            // and the extension, and the month text follows the current culture.
                            lcFileName=lcFilepath+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACKFILE")+Convert.ToString(oblDatafeedback.Rows[i]["ExchgFileName"])+ResourceManagerDAL.GetString("NSDLUNPLEMSPACE")+tdExecutiondate.ToString("dd-MMM-yyyy")+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACKFILEXT");
                        }
                        else
                        {
						    lcFileName=lcFilepath+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACKFILE")+Convert.ToString(oblDatafeedback.Rows[i]["ExchgFileName"])+ResourceManagerDAL.GetString("NSDLUNPLEMSPACE")+tdExecutiondate.ToString("ddMMMyyyy")+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACKFILEXT");
                        }
						// create a writer and open the file
						try
						{
							// Feedback names have no random part, so a rerun for the same
							// ExchgFileName and date deletes and replaces the earlier file.
							if(File.Exists(lcFileName))
								File.Delete(lcFileName);
						}
						catch(Exception)
						{
							loLdcommon.gcWarningmessage=ResourceManagerDAL.GetString("UNABLETOINITIALISEFILEDETAILS")+lcFileName+ResourceManagerDAL.GetString("NSDLUNPLEMSTRINGEMPTY");
						}
						// The feedback file joins the returned table of generated files, after the
						// instruction files.
						loTextfile=new StreamWriter(lcFileName);
						loSliprow=oblDataTablevalid.NewRow();
						loSliprow[ResourceManagerDAL.GetString("NSDLUNPLFILENAME")]=lcFileName;
						oblDataTablevalid.Rows.Add(loSliprow);
					}
					// The gross-level layout takes the DP id and client id from the row's
					// grosslevelrrqdpid and grosslevelrrqclid columns. The other layout uses
					// tcPledgordpid and loLdcommon.gcAccount on every line.
					if(tnGrosslevelRRQ==1)
					{
						// Fields are joined with the NSDLUNPLADDIN002 resource. The second field
						// comes from row 0 of the exchange parameters: from the column named by
						// ISIN12DIGIT when ExchgFileName equals the NSDLUNPLEMSTRINGEMPTY2
						// resource, and from the column named by GSECISIN otherwise.
						// Ledger_newunits is written as its plain text, not scaled by 1000 as in
						// the instruction files.
						loTextfile.WriteLine(
							Convert.ToString(oblDatafeedback.Rows[i]["ExchgFileName"])+
							ResourceManagerDAL.GetString("NSDLUNPLADDIN002")+
							(Convert.ToString(oblDatafeedback.Rows[i]["ExchgFileName"])==ResourceManagerDAL.GetString("NSDLUNPLEMSTRINGEMPTY2")?oblDataTable.Rows[0][ResourceManagerDAL.GetString("ISIN12DIGIT")]:oblDataTable.Rows[0][ResourceManagerDAL.GetString("GSECISIN")])+
							ResourceManagerDAL.GetString("NSDLUNPLADDIN002")+
							Convert.ToString(oblDatafeedback.Rows[i]["Ledger_newunits"])+
							ResourceManagerDAL.GetString("NSDLUNPLADDIN002")+
							Convert.ToString(oblDatafeedback.Rows[i]["grosslevelrrqdpid"])+
							ResourceManagerDAL.GetString("NSDLUNPLADDIN002")+
							Convert.ToString(oblDatafeedback.Rows[i]["grosslevelrrqclid"])
							);					
					}
					else
					{
						// The plain layout writes the same tcPledgordpid and gcAccount on every
						// line, so lines differ only in ExchgFileName, the ISIN field and the
						// units.
						loTextfile.WriteLine(
							Convert.ToString(oblDatafeedback.Rows[i]["ExchgFileName"])+
							ResourceManagerDAL.GetString("NSDLUNPLADDIN002")+
							(Convert.ToString(oblDatafeedback.Rows[i]["ExchgFileName"])==ResourceManagerDAL.GetString("NSDLUNPLEMSTRINGEMPTY2")?oblDataTable.Rows[0][ResourceManagerDAL.GetString("ISIN12DIGIT")]:oblDataTable.Rows[0][ResourceManagerDAL.GetString("GSECISIN")])+
							ResourceManagerDAL.GetString("NSDLUNPLADDIN002")+
							Convert.ToString(oblDatafeedback.Rows[i]["Ledger_newunits"])+
							ResourceManagerDAL.GetString("NSDLUNPLADDIN002")+
							tcPledgordpid+
							ResourceManagerDAL.GetString("NSDLUNPLADDIN002")+
							loLdcommon.gcAccount
							);
					}
					// This counts every feedback line of this query across all of its files.
					lnCommitStr++;
				}
				// The last feedback file is closed and registered only if this loop wrote at least
				// one row.
				if(lnCommitStr>0)
				{
					// Inside the lnCommitStr guard, this loop opened loTextfile, so the close and
					// registration act on the last feedback file.
					if (loTextfile!=null)
					{
						// Closing flushes the last feedback file before its size and write time
						// are read for registration.
						loTextfile.Close();
						loLdcommon.setUserImportFilesstat(tdExecutiondate,ResourceManagerDAL.GetString("NSDLUNPLEMCOPYFEEDBACKFILE"),lcFileName,tcExchangecode,lcUploadDocno,0,lnMaxStr,lnCommitStr,(new FileInfo(lcFileName)).Length, File.GetLastWriteTime(lcFileName), 0,0);
					}
				}
				//**************FEEDBACK FROM NSDL ENDS HERE***********//
				
				//NSDL UNPLEDGE EXPORT IMPORT BULK INSERT 
				oblDatafeedback=new DataTable();
				// This statement is the same sequence of fragments as the feedback query above,
				// with the same filter tail and the same single bound parameter.
				lcStrsql1="";
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT1");	
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT1a");	
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT1b");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLMPLOADEXPORT2c");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACKTRADINGACCOUNT");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a1");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACKSPACE01");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a2");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a3");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK002");
				//FEEDBACKACCOUNTNO
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a4");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a6");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK003");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a7");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK004");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a8");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK005");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2a9");					
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACKTAXID");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2aa");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK007");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2ab");				
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK008");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2ac");					
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK009");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2ad");	
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0010");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2ae");	
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0011");	
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2af");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0012");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2ag");					
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0013");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2ah");	
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0014");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2ai");	
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0015");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2aj");	
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0016");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2ak");					
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0017");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2al");	
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0018");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2am");	
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0019");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2an");					
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0020");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2ao");	
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0021");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2ap");					
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0022");	
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2ag");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0012");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2aq");					
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0013");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2ah");	
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0023");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2ar");	
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0024");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2as");	
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0025");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2at");					
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0026");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2au");	
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0027");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2av");	
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0028");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2aw");					
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0029");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2ax");	
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0030");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2ay");					
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0031");	
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2aa");	
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0032");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2az");					
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0033");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2ba");	
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0034");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2bb");	
				//--- include the brand event
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0035");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2bc");					
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0036");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2bd");	
				// new change sep 6 2007
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0037");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2be");	
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0038");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2bf");	
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0039");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2bg");					
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0040");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2bh");	
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0041");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2bi");	
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0042");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2bj");					
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0043");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2bk");	
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0044");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2bl");					
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0045");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2bm");	
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0046");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2bn");	
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0047");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2bo");					
				//PLEDGEEACCOUNT
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0048");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2bp");	
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0049");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2bq");	
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0050");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2br");					
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0051");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2bs");	
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0052");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2bt");	
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0053");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2bu");				
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0054");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2bv");	
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0055");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2bw");	
				//last-tr
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2bw1");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2bw2");	
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0056");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2bx");	
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0057");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2by");				
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0058");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2bz");	
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0059");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2c0");	
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0060");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2c1");				
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0061");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2c2");	
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0062");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2c3");					
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK");	
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2c4");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0012");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2c5");					
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0013");
				// As in the first feedback query, 2h follows each FEEDBACK0013 from this point.
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2h");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0063");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2c6");	
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0064");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2c7");	
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0065");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2c8");					
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0066");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2c9");	
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0067");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2ca");	
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0068");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2cb");					
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0069");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2cc");	
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0070");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2cd");					
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0071");	
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2aa");	
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0072");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2ce");					
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0073");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2cf");	
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0012");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2cg");					
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0013");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2h");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0074");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2ch");	
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0075");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2ci");	
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0076");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2cj");					
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0077");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2ck");	
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0078");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2cl");	
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0079");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2cm");					
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0080");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2cn");	
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0081");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2cl");	
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0082");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2co");					
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0083");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2cp");	
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0084");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2cq");					
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0085");	
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2aa");	
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0086");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2cr");					
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0087");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2cs");	
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0012");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2ct");					
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0013");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2h");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0088");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2cu");	
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0089");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2cv");	
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0090");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2cw");					
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0091");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2cx");	
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0092");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2cy");	
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0093");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2cz");					
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0094");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2d0");	
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0095");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2d1");					
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0096");	
				//brand2
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2aa");	
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0097");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2d2");					
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0098");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2d3");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0099");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2d4");	
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0100");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2d5");	
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0101");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2d6");					
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0102");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2d7");	
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0103");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2d8");	
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0104");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2d9");					
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0105");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2da");	
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0106");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2db");					
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0107");	
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2aa");	
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0108");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2dc");					
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0109");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2dd");	
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0012");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2de");					
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0013");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2h");	
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0110");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2df");	
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0111");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2dg");	
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0112");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2dh");					
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0113");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2di");	
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0114");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2dj");	
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0115");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2dk");					
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0116");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2dl");	
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0117");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2dm");					
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0118");	
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2aa");	
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0119");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2dn");					
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0120");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2do");	
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0012");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2dp");					
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0013");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2h");	
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0121");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2dq");	
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0122");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2dr");	
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0123");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2ds");					
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0124");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2dt");	
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0125");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2du");	
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0126");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2dv");					
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0127");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2dw");	
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0128");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2dx");					
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0129");	
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2aa");	
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0130");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2dy");					
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0131");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2dz");	
				//NEWCHANGESHORTID
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0012");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2e0");					
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACK0013");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2h");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2e1");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT2e2");
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT3");
				// The firm number and the date enter as quoted literals, as in the other three
				// copies of this tail.
				lcStrsql1=lcStrsql1+"'"+loLdcommon.gcFirmnumber+"'";
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT4");
				lcStrsql1=lcStrsql1+"'"+tdExecutiondate.ToString("dd-MMM-yyyy")+"'";
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT4a");
				lcStrsql1=lcStrsql1+":pledgordpid";	
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT4a1");
				// This range condition is the same again, so every query in the method stays on
				// the same series.
				if(tnEntireseries!=1)
				{
					lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORTA")+tnStartserialno.ToString()+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORTB")+tnEndserialno.ToString()+ResourceManagerDAL.GetString("NSDLUNPLEMSTRINGEMPTY");
				}
				lcStrsql1=lcStrsql1+ResourceManagerDAL.GetString("NSDLUNPLEMUPLOADEXPORT4b");
				// sorting
				loSelect=new OracleCommand(lcStrsql1,loLdcommon.gcConn);
				loSelect.BindByName=true;
				loSelect.Parameters.Add("pledgordpid",OracleDbType.Varchar2).Value=tcPledgordpid;
				loLdcommon.moDataadapter=new OracleDataAdapter(loSelect);
				// The rows fill a fresh table, because oblDatafeedback was replaced before this
				// query was built.
				lnCount2=loLdcommon.moDataadapter.Fill(oblDatafeedback);
				// The counters are reset so that this loop's registrations report its own rows.
				lnMaxStr=oblDatafeedback.Rows.Count;
				lnCommitStr=0;
				// lcPrev is reset so that the first row opens a new file even when its name equals
				// the last name of the previous loop.
				lcPrev=string.Empty;
				for(int i=0;i<=oblDatafeedback.Rows.Count-1;++i)
				{
					// Rows are grouped as in the first feedback loop, but here names always use
					// the ddMMMyyyy form and lines always use the tcPledgordpid and gcAccount
					// layout, whatever tnGrosslevelRRQ is.
					if(lcPrev!=Convert.ToString(oblDatafeedback.Rows[i]["ExchgFileName"]))
					{
						// check if any file is open then close it
						if(!String.IsNullOrEmpty(lcPrev))
						{
							// As in the first loop, lcPrev becomes non-empty only after this loop
							// has opened a file.
							loTextfile.Close();
							loLdcommon.setUserImportFilesstat(tdExecutiondate,ResourceManagerDAL.GetString("NSDLUNPLEMCOPYFEEDBACKFILE"),lcFileName,tcExchangecode,ResourceManagerDAL.GetString("NSDLUNPLEMSTRINGEMPTY"),0,lnMaxStr,lnCommitStr,(new FileInfo(lcFileName)).Length, File.GetLastWriteTime(lcFileName), 0,0);
						}
						// filename change check and open a new file if required
						lcPrev=Convert.ToString(oblDatafeedback.Rows[i]["ExchgFileName"]);
						// Unique file name
						lcFileName=lcFilepath+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACKFILE")+Convert.ToString(oblDatafeedback.Rows[i]["ExchgFileName"])+ResourceManagerDAL.GetString("NSDLUNPLEMSPACE")+tdExecutiondate.ToString("ddMMMyyyy")+ResourceManagerDAL.GetString("NSDLUNPLEMFEEDBACKFILEXT");
						// create a writer and open the file
						try
						{
							// A name that the first feedback loop already wrote is deleted here
							// and written again by this loop.
							if(File.Exists(lcFileName))
								File.Delete(lcFileName);
						}
						catch(Exception)
						{
							loLdcommon.gcWarningmessage=ResourceManagerDAL.GetString("UNABLETOINITIALISEFILEDETAILS")+lcFileName+ResourceManagerDAL.GetString("NSDLUNPLEMSTRINGEMPTY");
						}
						loTextfile=new StreamWriter(lcFileName);
						loSliprow=oblDataTablevalid.NewRow();
						loSliprow[ResourceManagerDAL.GetString("NSDLUNPLFILENAME")]=lcFileName;
						// The file is added to the returned table even when the first feedback
						// loop already listed the same name.
						oblDataTablevalid.Rows.Add(loSliprow);
					}
					// This line uses the same delimiter, ISIN choice and unscaled units as the
					// plain feedback line above.
					loTextfile.WriteLine(
							Convert.ToString(oblDatafeedback.Rows[i]["ExchgFileName"])+
							ResourceManagerDAL.GetString("NSDLUNPLADDIN002")+
							(Convert.ToString(oblDatafeedback.Rows[i]["ExchgFileName"])==ResourceManagerDAL.GetString("NSDLUNPLEMSTRINGEMPTY2")?oblDataTable.Rows[0][ResourceManagerDAL.GetString("ISIN12DIGIT")]:oblDataTable.Rows[0][ResourceManagerDAL.GetString("GSECISIN")])+
							ResourceManagerDAL.GetString("NSDLUNPLADDIN002")+
							Convert.ToString(oblDatafeedback.Rows[i]["Ledger_newunits"])+
							ResourceManagerDAL.GetString("NSDLUNPLADDIN002")+
							tcPledgordpid+
							ResourceManagerDAL.GetString("NSDLUNPLADDIN002")+
							loLdcommon.gcAccount
							);
					lnCommitStr++;
				}				
				// No row-count check applies here. When this query returns no rows, the null check
				// alone decides, and it acts on whatever writer and file name the earlier sections
				// left.
				if (loTextfile!=null)
				{
					loTextfile.Close();
					loLdcommon.setUserImportFilesstat(tdExecutiondate,ResourceManagerDAL.GetString("NSDLUNPLEMCOPYFEEDBACKFILE"),lcFileName,tcExchangecode,ResourceManagerDAL.GetString("NSDLUNPLEMSTRINGEMPTY"),0,lnMaxStr,lnCommitStr,(new FileInfo(lcFileName)).Length, File.GetLastWriteTime(lcFileName), 0,0);
				}

				// update the records to mark the slipbook status
				if (lnTransnoslsUpdateSlipbook.Count>0)
				{
					// Both updates run in one transaction, so the transaction records and the slip
					// records are changed together or not at all.
					odbtrans = loLdcommon.gcConn.BeginTransaction();
					// The updates run on cmd, which still holds the CLETECODE text and parameters
					// from the slip book steps. Both are replaced below before anything runs.
					cmd.Transaction=odbtrans;
					// hld trans new
					OracleParameter loTransno=new OracleParameter(ResourceManagerDAL.GetString("NSDLUNPLEMTRANSNO"),OracleDbType.NChar);
					// The same three parameter objects serve both updates. Clearing the collection
					// between statements lets them be added again.
					OracleParameter loLedgerAccodenew = new OracleParameter(ResourceManagerDAL.GetString("NSDLUNPLEMSERIAL"), OracleDbType.NChar);
					OracleParameter loSlipno=new OracleParameter(ResourceManagerDAL.GetString("NSDLUNPLEMFIRMNO"),OracleDbType.NChar);
					lcSlipnoValues=ResourceManagerDAL.GetString("NSDLUNPLEMUPDATE");
					lcSlipnoValues=lcSlipnoValues+ResourceManagerDAL.GetString("NSDLUNPLEMUPDATEA");
					// The user id and firm number are written into the statement text between
					// resource fragments instead of being bound.
					lcSlipnoValues=lcSlipnoValues+ResourceManagerDAL.GetString("NSDLUNPLEMUPDATEB")+loLdcommon.gcUserid+ResourceManagerDAL.GetString("NSDLUNPLEMUPDATEAA");
					lcSlipnoValues=lcSlipnoValues+ResourceManagerDAL.GetString("NSDLUNPLEMUPDATEC");
					lcSlipnoValues=lcSlipnoValues+ResourceManagerDAL.GetString("NSDLUNPLEMUPDATED")+loLdcommon.gcFirmnumber+ResourceManagerDAL.GetString("NSDLUNPLEMUPDATEE");
					// new vaqlue
					lcSlipnoValues=lcSlipnoValues+ResourceManagerDAL.GetString("NSDLUNPLEMUPDATED1");
					lcSlipnoValues=lcSlipnoValues+ResourceManagerDAL.GetString("NSDLUNPLEMUPDATEE1");
					cmd.CommandText=lcSlipnoValues;
					// With array binding, one ExecuteNonQuery runs the statement once for each
					// element. All three bound arrays must therefore hold exactly
					// lnTransnoslsUpdateSlipbook.Count values.
					cmd.ArrayBindCount=Convert.ToInt32(lnTransnoslsUpdateSlipbook.Count);
					// Clear removes the six slip book parameters still on cmd, which would
					// otherwise be bound as well.
					cmd.Parameters.Clear();							
					// cmd binds by position, so the add order (new slip number, transaction
					// number, stored slip number) must follow the placeholder order in the
					// statement text. Element k of each array belongs to the same record, so the
					// third record written gets its transaction number updated with the third new
					// slip number.
					cmd.Parameters.Add(loLedgerAccodenew).Value=lnNewSeqNo.ToArray();
					cmd.Parameters.Add(loTransno).Value=lnTransnoslsUpdateSlipbook.ToArray();
					cmd.Parameters.Add(loSlipno).Value=lnSlipnosUpdateSlipbook.ToArray();
					int parm9 = cmd.ExecuteNonQuery();
					// hldgsl New
					lcSlipnoValues=ResourceManagerDAL.GetString("NSDLUNPLEMUPDATFF");
					// The second statement shares every fragment with the first, except
					// NSDLUNPLEMUPDATFF at the start and HLDUPDATELED and HLDUPDATELED1 in the
					// places of NSDLUNPLEMUPDATED and NSDLUNPLEMUPDATED1.
					lcSlipnoValues=lcSlipnoValues+ResourceManagerDAL.GetString("NSDLUNPLEMUPDATEA");
					lcSlipnoValues=lcSlipnoValues+ResourceManagerDAL.GetString("NSDLUNPLEMUPDATEB")+loLdcommon.gcUserid+ResourceManagerDAL.GetString("NSDLUNPLEMUPDATEAA");
					lcSlipnoValues=lcSlipnoValues+ResourceManagerDAL.GetString("NSDLUNPLEMUPDATEC");
					lcSlipnoValues=lcSlipnoValues+ResourceManagerDAL.GetString("HLDUPDATELED")+loLdcommon.gcFirmnumber+ResourceManagerDAL.GetString("NSDLUNPLEMUPDATEE");
					// new vaqlue
					lcSlipnoValues=lcSlipnoValues+ResourceManagerDAL.GetString("HLDUPDATELED1");
					lcSlipnoValues=lcSlipnoValues+ResourceManagerDAL.GetString("NSDLUNPLEMUPDATEE1");
					cmd.CommandText=lcSlipnoValues;
					// ArrayBindCount is set again to the same count, and the values are bound
					// again from the same three lists, so both updates use identical arrays.
					cmd.ArrayBindCount=Convert.ToInt32(lnTransnoslsUpdateSlipbook.Count);
					cmd.Parameters.Clear();							
					cmd.Parameters.Add(loLedgerAccodenew).Value=lnNewSeqNo.ToArray();
					cmd.Parameters.Add(loTransno).Value=lnTransnoslsUpdateSlipbook.ToArray();
					cmd.Parameters.Add(loSlipno).Value=lnSlipnosUpdateSlipbook.ToArray();
					// If this second update throws, the catch rolls back the transaction, which
					// also undoes the first update.
					int parm10 = cmd.ExecuteNonQuery();
				}
				// commit
				if(odbtrans!=null)
					odbtrans.Commit();
				// The final success message replaces the intermediate slip-generation status.
				loLdcommon.gcErrormessage=ResourceManagerDAL.GetString("NSDLUNPLEMSUCESSFUL");
				// The selected records go back to the caller along with the table of file names.
				tblOutExportpledge =oblDatatable;
				// The returned table lists files in the order they were opened: instruction files
				// of the first set, then of the second set, then the feedback files of both
				// feedback queries.
				return oblDataTablevalid;
			}
			catch(Exception ex)
			{
				// lnErrorline stays 0 when no frame in the trace carries a .cs or .vb file
				// position.
				int lnErrorline=0;
				// The lines of code which cause the exception.
				if(System.Text.RegularExpressions.Regex.IsMatch(ex.StackTrace,@"(\.cs|\.vb)((:line )|(:)|(:Z)|( in )|(Z Z Z )|(Z Z in )|(Z Z:Z ))(\d+)",RegexOptions.IgnoreCase))
				{
					if(System.Text.RegularExpressions.Regex.Match(ex.StackTrace,@"(\.cs|\.vb)((:line )|(:)|(:Z)|( in )|(Z Z Z )|(Z Z in )|(Z Z:Z ))(\d+)",RegexOptions.IgnoreCase).Index>0)
					{
						// The line number is read from the matched stack-trace position and is
						// added to the error message.
						lnErrorline=Convert.ToInt32(System.Text.RegularExpressions.Regex.Match(ex.StackTrace,@"(\.cs|\.vb)((:line )|(:)|(:Z)|( in )|(Z Z Z )|(Z Z in )|(Z Z:Z ))(\d+)",RegexOptions.IgnoreCase).Groups[10].Value);
					}
				}
				// The message joins the ERROR resource, the exception text, a newline, the METHOD
				// resource with this method's name taken by reflection, and the ATLINE resource
				// with the extracted number.
				loLdcommon.gcErrormessage=ResourceManagerDAL.GetString("ERROR")+ex.Message+Environment.NewLine+ResourceManagerDAL.GetString("METHOD")+MethodBase.GetCurrentMethod().Name+ResourceManagerDAL.GetString("ATLINE")+lnErrorline.ToString();
				// Unlike the folder-creation log, this entry carries the firm number and the user
				// id.
				loLdcommon.WriteToErrorLog("NSDL_UNPLEDGE",ex.StackTrace,loLdcommon.gcErrormessage,loLdcommon.gcFirmnumber,loLdcommon.gcUserid,lcStoplossfilechecksum);
				// The open transaction is rolled back, and the connection and any open file are
				// closed, before null is returned.
				if(odbtrans!=null)
				{
					try
					{
						// Rollback can throw InvalidOperationException when the latest transaction
						// was already committed, as a slip book transaction is once its update has
						// run. The empty catch absorbs that so the cleanup below still runs.
						odbtrans.Rollback();
					}
					catch(InvalidOperationException)
					{
					}
				}
				if(loLdcommon.gcConn.State==ConnectionState.Open)
					loLdcommon.gcConn.Close();
				// The writer may hold a file that is only partly written. It is closed but stays
				// on disk, and the caller gets no table listing it because null is returned.
				if(loTextfile!=null)
					loTextfile.Close();
				// tblOutExportpledge is still null on this path, as set at the start.
				return null;
			}
		}
	}
}
