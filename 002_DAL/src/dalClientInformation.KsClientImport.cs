/*
 * Imports a staged batch of KS client data into Oracle through stored procedures, working through
 * the shared connection _oLD.gcConn. With crud status "C" it runs the insert procedure, commits,
 * then turns any '~'-separated error text into rows of loResponse with FN_SPLITSTRING. Otherwise
 * it backs up the batch, runs 28 loader methods in parallel on one transaction, and rolls back if
 * any loader reports "N". On success it commits, runs five post steps on their own connections and
 * transactions, and then calls the post procedure on a fresh transaction of the shared connection.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Web;
using System.Linq;
using System.Reflection;
using Oracle.ManagedDataAccess.Client;
using Microsoft.VisualBasic;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace DAL
{
	public partial class dalClientInformation : DalDispose
	{
		/// <summary>
		/// Returns a status message, the validation reason from ORA-20001, or null after an
		/// unexpected error, in which case the detail is in _oLD.gcErrormessage.
		/// "C" inserts new clients; any other value backs up the batch and runs the loaders.
		/// </summary>
		public string importKsClient(string tcBatchnumber, out DataTable loResponse, string tcCrudstatus, string tcIgnorevalidation)
		{
			string lcErrormsg = "";
			string lcsql = string.Empty;
			string lcconnectionstring = string.Empty;
			loResponse = new DataTable();
			OracleTransaction transaction = null;
			// One transaction on the shared connection is opened before either branch runs; the
			// "C" branch commits it after the insert, and the other branch passes it to the backup
			// and to every loader.
			transaction = _oLD.gcConn.BeginTransaction();
			OracleCommand sqlcmd;
			sqlcmd = new OracleCommand();
			sqlcmd.Connection = _oLD.gcConn;
			// Each flag starts at "Y" and is overwritten by the task that loads its part; a value
			// of "N" from any of them makes the whole batch fail at the check after WaitAll.
			string lcaddresslink = "Y";
			string lcfamilylink = "Y";
			string lcbanklink = "Y";
			string lcbanklinkbankbranchnotupdate = "Y";
			string lcbanklinkaccountnotupdate = "Y";
			string lcaltbanklink = "Y";
			string lcalbankbranchnotupdate = "Y";
			string lcaltbanklinkaccountnotupdate = "Y";
			string lcomnisyslink = "Y";
			string lcomnisysmasterinfoup = "Y";
			string lcomnisysiemupdate = "Y";
			string lcomnisysisppupdate = "Y";
			string lcomnisyscmupdate = "Y";
			string lcdpclibankload = "Y";
			string lcdpcliaddressbot = "Y";
			string lcdpcliformload = "Y";
			string lcdpcliformbot = "Y";
			string lcdpcliattachmentload = "Y";
			string lcdpcliattachmentloadbot = "Y";
			string lcdpcliecnformload = "Y";
			string lcdpcliecnformloadbot = "Y";
			string lcdpcliformedload = "Y";
			string lcdpclieformedbot = "Y";
			string lcdpcliimageload = "Y";
			string lcdpcliimageloadbot = "Y";
			string lcdppoaload = "Y";
			string lcdpcliembload = "Y";
			string lcdpcliembbot = "Y";
			bool lltransaction = true;
			try
			{
				// These parameter objects are shared by both branches; in the loader branch the
				// same instances are handed to the backup command and to every loader that takes
				// them.
				OracleParameter param3 = new OracleParameter("P_FIRMNUMBER", OracleDbType.Char, 10);
				OracleParameter param21 = new OracleParameter("P_BATCHNUMBER", OracleDbType.NChar);
				OracleParameter param22 = new OracleParameter("P_IGNOREVALIDATION", OracleDbType.Char);
				if (tcCrudstatus == "C")
				{
					try
					{
						sqlcmd.CommandText = @"MASTERINITIALIZATION.PRC_KS_INSERT_CLIENT";
						sqlcmd.CommandType = CommandType.StoredProcedure;
						sqlcmd.Transaction = transaction;
						sqlcmd.Parameters.Clear();
						sqlcmd.Parameters.Add(param3).Value = _oLD.gcFirmnumber;
						sqlcmd.Parameters.Add(param21).Value = tcBatchnumber;
						sqlcmd.Parameters.Add(param22).Value = tcIgnorevalidation;
						SaveToLocalLogFile(tcBatchnumber + " KS CLIENT INSERTION PROCEDURE ini start time " + DateTime.Now);
						var lnResult = sqlcmd.ExecuteNonQuery();
						SaveToLocalLogFile(tcBatchnumber + " KS CLIENT INSERTION PROCEDURE ini end time ");
					}
					catch (Exception ex)
					{
						SaveToLocalLogFile(tcBatchnumber + " KS CLIENT INSERTION PROCEDURE exception " + ex.InnerException + " " + ex.StackTrace + " " + ex.Message);
						// The text is split on '~' and the fourth piece is returned as the reason,
						// so a message shaped like "A~B~C~D" yields "D".
						if (ex.Message.Contains("ORA-20001"))
						{
							string[] lcMessageparts = ex.Message.Split('~');
							return lcMessageparts[3];
						}
						// For ORA-20002 the full message is kept and control falls through to the
						// commit below, so the query can split it into failure rows; any other
						// error returns a fixed text before the commit.
						if (ex.Message.Contains("ORA-20002"))
							lcErrormsg = ex.Message;
						else
							return "KS client insertion failed";
					}
					transaction.Commit();
					try
					{
						SaveToLocalLogFile(tcBatchnumber + " KS SELECT ERROR TABLE DATA start time");
						lcsql = string.Empty;
						// Returns one row per '~'-separated piece of :errormessage, each with
						// status 'Data Upload Failure' and the piece prefixed by 'Reason :'.
						lcsql = "Select 'Data Upload Failure' as status, 'Reason :' || COLUMN_VALUE as reason from table(select botables.FN_SPLITSTRING(:errormessage,'~') from dual)";

						_oLD.moDataadapter = new OracleDataAdapter(lcsql.ToString(), _oLD.gcConn);
						_oLD.moDataadapter.SelectCommand.Parameters.Add("errormessage", lcErrormsg);
						_oLD.moDataadapter.Fill(loResponse);
						SaveToLocalLogFile(tcBatchnumber + " KS SELECT ERROR TABLE DATA end time");
						// Any failure row marks the batch as failed in both the local result and
						// _oLD.gcErrormessage, and the shared connection is closed.
						DataRow[] result = loResponse.Select("status = 'Data Upload Failure'");
						if (result.Length > 0)
						{
							lcErrormsg = _oLD.gcErrormessage = "Data Upload Failure";
							if (_oLD.gcConn.State == ConnectionState.Open)
							{
								_oLD.gcConn.Close();
							}
						}
						// Throwing here sends control to the catch below, which returns the stored
						// message, for example "Data Upload Failure". If nothing is flagged,
						// lcErrormsg is still empty and is what the method returns at the end.
						mcErrormessage = _oLD.gcErrormessage;
						if (ErrorHelper.HasError(mcErrormessage))
							throw new Exception(mcErrormessage);
						SaveToLocalLogFile(tcBatchnumber + " KS CLIENT CLEAN ERROR TABLE end time");
					}
					catch (Exception ex)
					{
						mcErrormessage = _oLD.gcErrormessage;
						// lltransaction is set to false only here, and the method returns right
						// after, so the check in the other branch always sees true.
						lltransaction = false;
						SaveToLocalLogFile(tcBatchnumber + " KS CLIENT INSERTION PROCEDURE  Backup exception " + ex.Message + " " + ex.InnerException + " " + ex.StackTrace);
						return mcErrormessage;
					}
				}
				else
				{
					if (lltransaction)
					{
						OracleCommand sqlcmdbackup = new OracleCommand();
						sqlcmdbackup.Connection = _oLD.gcConn;
						sqlcmdbackup.CommandType = CommandType.StoredProcedure;
						sqlcmdbackup.Transaction = transaction;
						param3.Value = _oLD.gcFirmnumber;
						// The batch number is sent as an Int64 in this branch; a non-numeric value
						// makes Convert.ToInt64 throw, and the outer catch reports it with a null
						// result.
						param21.Value = Convert.ToInt64(tcBatchnumber);
						Task[] loTasks;
						try
						{
							sqlcmdbackup.CommandText = @"MASTERINITIALIZATION.PRC_KS_BACKUP_CLIENT";
							sqlcmdbackup.Parameters.Clear();
							sqlcmdbackup.Parameters.Add(param3);
							sqlcmdbackup.Parameters.Add(param21);
							SaveToLocalLogFile(tcBatchnumber + " KS CLIENT BACKUP PROCEDURE start time");
							sqlcmdbackup.ExecuteNonQuery();
							SaveToLocalLogFile(tcBatchnumber + " KS CLIENT BACKUP PROCEDURE end time");
						}
						catch (Exception ex)
						{
							SaveToLocalLogFile(tcBatchnumber + " KS CLIENT BACKUP PROCEDURE exception " + ex.Message + " " + ex.InnerException + " " + ex.StackTrace);
							return "KS client backup failed";
						}
						// All 28 tasks share one transaction and the same parameter objects, and
						// each lambda writes only its own captured flag. The flags are read only
						// after WaitAll. If any task throws, WaitAll raises an AggregateException
						// that the outer catch handles.
						loTasks = new Task[28];
						loTasks[0] = Task.Factory.StartNew(() => { lcfamilylink = ImportKsFamilyLink(param3, param21, transaction); });
						loTasks[1] = Task.Factory.StartNew(() => { lcbanklinkbankbranchnotupdate = ImportKsBankBranch(param3, param21, transaction); });
						loTasks[2] = Task.Factory.StartNew(() => { lcbanklinkaccountnotupdate = ImportKsBankAccount(param3, param21, transaction); });
						loTasks[3] = Task.Factory.StartNew(() => { lcaltbanklink = ImportKsAltBankLink(param3, param21, transaction); });
						loTasks[4] = Task.Factory.StartNew(() => { lcalbankbranchnotupdate = ImportKsAltBankBranch(param3, param21, transaction); });
						loTasks[5] = Task.Factory.StartNew(() => { lcaltbanklinkaccountnotupdate = ImportKsAltBankAccount(param3, param21, transaction); });
						loTasks[6] = Task.Factory.StartNew(() => { lcomnisyslink = ImportKsOmnisysLink(param3, param21, transaction); });
						loTasks[7] = Task.Factory.StartNew(() => { lcomnisysmasterinfoup = ImportKsOmnisysMasterInfo(param3, param21, transaction); });
						loTasks[8] = Task.Factory.StartNew(() => { lcomnisysiemupdate = ImportKsOmnisysIem(param3, param21, transaction); });
						loTasks[9] = Task.Factory.StartNew(() => { lcomnisysisppupdate = ImportKsOmnisysIspp(param3, param21, transaction); });
						loTasks[10] = Task.Factory.StartNew(() => { lcomnisyscmupdate = ImportKsOmnisysCm(param3, param21, transaction); });
						loTasks[11] = Task.Factory.StartNew(() => { lcdpclibankload = ImportKsDpClientBank(param3, param21, transaction); });
						loTasks[12] = Task.Factory.StartNew(() => { lcdpcliaddressbot = ImportKsDpClientAddress(param3, param21, transaction); });
						loTasks[13] = Task.Factory.StartNew(() => { lcdpcliformload = ImportKsDpClientForm(tcBatchnumber, transaction); });
						loTasks[14] = Task.Factory.StartNew(() => { lcdpcliformbot = ImportKsDpClientFormBot(tcBatchnumber, transaction); });
						loTasks[15] = Task.Factory.StartNew(() => { lcdpcliattachmentload = ImportKsDpClientAttachment(tcBatchnumber, transaction); });
						loTasks[16] = Task.Factory.StartNew(() => { lcdpcliattachmentloadbot = ImportKsDpClientAttachmentBot(tcBatchnumber, transaction); });
						loTasks[17] = Task.Factory.StartNew(() => { lcdpcliecnformload = ImportKsDpClientEcnForm(tcBatchnumber, transaction); });
						loTasks[18] = Task.Factory.StartNew(() => { lcdpcliecnformloadbot = ImportKsDpClientEcnFormBot(tcBatchnumber, transaction); });
						loTasks[19] = Task.Factory.StartNew(() => { lcdpcliformedload = ImportKsDpClientFormed(param3, param21, transaction); });
						loTasks[20] = Task.Factory.StartNew(() => { lcdpclieformedbot = ImportKsDpClientFormedBot(param3, param21, transaction); });
						loTasks[21] = Task.Factory.StartNew(() => { lcdpcliimageload = ImportKsDpClientImage(param3, param21, transaction); });
						loTasks[22] = Task.Factory.StartNew(() => { lcdpcliimageloadbot = ImportKsDpClientImageBot(param3, param21, transaction); });
						loTasks[23] = Task.Factory.StartNew(() => { lcdppoaload = ImportKsDpPoa(param3, param21, transaction); });
						loTasks[24] = Task.Factory.StartNew(() => { lcdpcliembload = ImportKsDpClientEmb(param3, param21, transaction); });
						loTasks[25] = Task.Factory.StartNew(() => { lcdpcliembbot = ImportKsDpClientEmbBot(param3, param21, transaction); });
						// These two calls assign no flag, so their results do not take part in the
						// failure check.
						loTasks[26] = Task.Factory.StartNew(() => { ImportKsDpPoaBot(param3, param21, transaction); });
						loTasks[27] = Task.Factory.StartNew(() => { ImportKsDpAccountCategory(param3, param21, transaction); });
						Task.WaitAll(loTasks);
						// One "N" among the flags is enough to fail the batch.
						bool llfailed = lcaddresslink == "N" || lcfamilylink == "N" || lcbanklink == "N" || lcbanklinkbankbranchnotupdate == "N"
							|| lcbanklinkaccountnotupdate == "N" || lcaltbanklink == "N" || lcalbankbranchnotupdate == "N" || lcaltbanklinkaccountnotupdate == "N"
							|| lcomnisyslink == "N" || lcomnisysmasterinfoup == "N" || lcomnisysiemupdate == "N" || lcomnisysisppupdate == "N"
							|| lcomnisyscmupdate == "N" || lcdpclibankload == "N" || lcdpcliaddressbot == "N" || lcdpcliformload == "N"
							|| lcdpcliformbot == "N" || lcdpcliattachmentload == "N" || lcdpcliattachmentloadbot == "N" || lcdpcliecnformload == "N"
							|| lcdpcliecnformloadbot == "N" || lcdpcliformedload == "N" || lcdpclieformedbot == "N" || lcdpcliimageload == "N"
							|| lcdpcliimageloadbot == "N" || lcdppoaload == "N" || lcdpcliembload == "N" || lcdpcliembbot == "N";
						if (llfailed)
						{
							// Rolling back undoes the backup and every loader write made in the
							// shared transaction, and the failure text is returned at the end.
							transaction.Rollback();
							lcErrormsg = "KS client upload failed";
						}
						else
						{
							// The loader work is committed first so that the post steps, which run
							// in other sessions, can see it.
							transaction.Commit();
							loTasks = new Task[5];
							OracleTransaction loTransaction1 = null;
							OracleTransaction loTransaction2 = null;
							OracleTransaction loTransaction3 = null;
							OracleTransaction loTransaction4 = null;
							OracleTransaction loTransaction5 = null;
							// Five separate connections are built from the same credentials, so
							// the post steps can run at the same time; each method returns its own
							// transaction through its out parameter.
							lcconnectionstring = "Data Source=" + CurrUserObj.DataString + ";User Id=" + _oLD.gcUserid + ";Password=" + _oLD.gcPassword + ";";
							OracleConnection loConnection1 = new OracleConnection(lcconnectionstring);
							OracleConnection loConnection2 = new OracleConnection(lcconnectionstring);
							OracleConnection loConnection3 = new OracleConnection(lcconnectionstring);
							OracleConnection loConnection4 = new OracleConnection(lcconnectionstring);
							OracleConnection loConnection5 = new OracleConnection(lcconnectionstring);
							// These calls reuse five of the earlier flags, and each post method
							// overwrites one of them with its own result.
							loTasks[0] = Task.Factory.StartNew(() => { lcomnisysiemupdate = PostKsOmnisysIem(loConnection1, param3, param21, out loTransaction1); });
							loTasks[1] = Task.Factory.StartNew(() => { lcomnisyscmupdate = PostKsOmnisysCm(loConnection2, param3, param21, out loTransaction2); });
							loTasks[2] = Task.Factory.StartNew(() => { lcdpcliaddressbot = PostKsDpClientAddress(loConnection3, param3, param21, out loTransaction3); });
							loTasks[3] = Task.Factory.StartNew(() => { lcdpclibankload = PostKsDpClientBank(loConnection4, param3, param21, out loTransaction4); });
							loTasks[4] = Task.Factory.StartNew(() => { lcomnisysisppupdate = PostKsOmnisysIspp(loConnection5, param3, param21, out loTransaction5); });
							Task.WaitAll(loTasks);
							// The five transactions are committed and their connections disposed
							// only when all five steps return "Y"; otherwise none of them is
							// committed here.
							if (lcomnisysiemupdate == "Y" && lcomnisyscmupdate == "Y" && lcdpcliaddressbot == "Y" && lcdpclibankload == "Y" && lcomnisysisppupdate == "Y")
							{
								lcErrormsg = "Data Upload Success";
								loTransaction1.Commit();
								loTransaction2.Commit();
								loTransaction3.Commit();
								loTransaction4.Commit();
								loTransaction5.Commit();
								loConnection1.Dispose();
								loConnection2.Dispose();
								loConnection3.Dispose();
								loConnection4.Dispose();
								loConnection5.Dispose();
								loConnection1 = null;
								loConnection2 = null;
								loConnection3 = null;
								loConnection4 = null;
								loConnection5 = null;
							}
							try
							{
								// A new transaction is needed because the first one on the shared
								// connection was committed above.
								transaction = _oLD.gcConn.BeginTransaction();
								OracleCommand sqlcmdpost = new OracleCommand();
								sqlcmdpost.Connection = _oLD.gcConn;
								sqlcmdpost.Transaction = transaction;
								sqlcmdpost.CommandType = CommandType.StoredProcedure;
								sqlcmdpost.CommandText = @"MASTERINITIALIZATION.PRC_KS_POST_CLIENT";
								sqlcmdpost.Parameters.Clear();
								// Clones are added instead of the originals, which are already in
								// the backup command's parameter collection.
								sqlcmdpost.Parameters.Add(param3.Clone());
								sqlcmdpost.Parameters.Add(param21.Clone());
								SaveToLocalLogFile(tcBatchnumber + " KS CLIENT POST PROCEDURE start time " + DateTime.Now);
								sqlcmdpost.ExecuteNonQuery();
								SaveToLocalLogFile(tcBatchnumber + " KS CLIENT POST PROCEDURE end time ");
							}
							catch (Exception ex)
							{
								SaveToLocalLogFile(tcBatchnumber + " KS CLIENT INSERTION PROCEDURE exception " + ex.InnerException + " " + ex.StackTrace + " " + ex.Message);
								return "KS client post processing failed";
							}
							transaction.Commit();
							// The success text is set here whenever the post procedure completes,
							// whatever the five post steps returned.
							lcErrormsg = "Data Upload Success";
						}
					}
				}
			}
			catch (Exception ex)
			{
				int lineNumber = 0;
				const string lineSearch = @"line \d+";
				if (Regex.IsMatch(ex.StackTrace, lineSearch))
				{
					var match = Regex.Match(ex.StackTrace, lineSearch);
					if (match.Index > 0)
					{
						lineNumber = Convert.ToInt32(match.Value.Substring(5));
					}
				}

				// The stored message holds the exception text, the name of this method and the
				// line number found above.
				_oLD.gcErrormessage = "iRISK!-e~Error : " + ex.Message + System.Environment.NewLine + "Source : " + System.Reflection.MethodBase.GetCurrentMethod().Name + " Line No. : " + lineNumber.ToString();
				if (_oLD.gcConn.State == System.Data.ConnectionState.Open)
				{
					_oLD.gcConn.Close();
				}
				// lcsql is logged with the error; it holds the failure query only when the "C"
				// branch got that far, and is empty otherwise.
				_oLD.WriteToErrorLog("Import KS Client", ex.StackTrace, _oLD.gcErrormessage, _oLD.gcFirmnumber, _oLD.gcUserid + _oLD.gcLoginipaddress, lcsql);
				// Null tells the caller to read _oLD.gcErrormessage.
				return null;
			}
			finally
			{
				// Runs after every path out of the try, including the early returns in both
				// branches.
				Kill(_oLD);
			}

			return lcErrormsg;
		}
	}
}
