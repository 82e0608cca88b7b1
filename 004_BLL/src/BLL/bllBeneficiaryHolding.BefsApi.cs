/*
 * Gets an API token and uploads beneficiary holding transactions to an exchange endpoint. getToken
 * finds the member code and builds a login JSON from per-exchange config. It posts that JSON to
 * the authreq URL (raw bytes for MST, a gzip file for other exchanges) and returns the token only
 * when the reply's status is "00". CallBEFSApi reads the transaction XML and takes a token from
 * the Token config or from getToken. It then splits each table into chunks, writes each chunk as
 * JSON to a file, posts it, and collects the delivery_rrn rows of the replies into a compressed
 * result. A reply code other than "00" stops the run early and returns what was gathered so far.
 */
using Model;
using System;
using System.Data;
using System.IO;
using System.Text;
using System.Collections.Generic;
using System.Linq;
using BLL.Report.Helper;
namespace BLL
{
	public partial class bllBeneficiaryHolding : BllDisposable
	{
		#region Approval

		/// <summary>
		/// Returns a non-empty token or throws. There is no path that returns an empty string.
		/// </summary>
		public string getToken(string tcExchangecode)
		{
			string lcToken = string.Empty;
			string lcMemberCode = getMemberCode(tcExchangecode);
			// The member code goes into the login JSON as tmid, so a firm without a
			// CDSL_Member_Master row for this exchange and year cannot log in.
			if (string.IsNullOrWhiteSpace(lcMemberCode)) throw new Exception("Member Not registered with BEFS");


			string lcOption = "GetToken";
			evviLorClassLibrary cls = new evviLorClassLibrary(CurrentUser);
			// Records the token request in option history before any network call is made, so the
			// entry exists even when the login later fails.
			cls.OptionHistory("New Token", lcOption, 2757, "NEW", "", "", 0, true, 1);

			string ltcDownLoadPath = bllBase.getDownloadPath("", false).Replace("authreq", "DLMS");
            // getConfigDet prefixes the key with the exchange code, so "ApiURL" for "MST" reads
            // "MST_ApiURL". It throws its own configuration exception when the value is blank.
            if (string.IsNullOrWhiteSpace(getConfigDet("ApiURL", tcExchangecode)) || string.IsNullOrWhiteSpace(getConfigDet("Userid", tcExchangecode)) || string.IsNullOrWhiteSpace(getConfigDet("Password", tcExchangecode))) throw new Exception("Please Check API URL, Userid & Password");

            // getConfigDet throws when securityName is blank, so that key must be configured for a
            // token request to proceed.
            string lcIsin = getConfigDet("securityName", tcExchangecode);
            string lcCdsURL = getConfigDet("ApiURL", tcExchangecode).Trim();
            string lcUserId = getConfigDet("Userid", tcExchangecode);
            string privateKey = getConfigDet("Password", tcExchangecode);


            string lcPswdEnc = string.Empty;
			// For MST, a non-blank pkcs setting is sent as the password as is; otherwise the
			// password is passed through AES256Encrypt. Every other exchange uses Encrypt.
			if (tcExchangecode == "MST")
			{
				if (!string.IsNullOrWhiteSpace(getConfigDet("pkcs", tcExchangecode))) lcPswdEnc = getConfigDet("pkcs", tcExchangecode);
				else lcPswdEnc = AES256Encrypt( getConfigDet("Password", tcExchangecode), privateKey);
			}
			else lcPswdEnc = Encrypt(getConfigDet("Password", tcExchangecode), privateKey);
			// Values are inserted into the JSON without escaping, so the member code, user id and
			// encrypted password must not contain double quotes or backslashes.
			string ltcResp = "{ \"tmid\":\"" + lcMemberCode + "\", \"usid\":\"" + lcUserId + "\", \"pswd\":\"" + lcPswdEnc + "\" }";

			// Builds a unique text file name under the download path from getFileName; it is used
			// only by the non-MST branch and to name the response file.
			string ltcFileName = bllBase.getDownloadPath("", false) + "\\" + bllBase.getFileName() +".txt";

			byte[] lcData = null;
			FileInfo lcfile = null;

			string lcGzipExt = @"\Request.json.gz";
			string dataRes = string.Empty;

			// MST posts the login JSON directly as UTF-8 bytes. Other exchanges write the JSON to
			// a file, run GunZip on it, read the bytes from ltcFileName + "\Request.json.gz", and
			// delete both files before calling CallApi.
			if (tcExchangecode == "MST")
			{
				lcData = Encoding.UTF8.GetBytes(ltcResp);
				dataRes = callUrlBse(lcData, lcCdsURL + "authreq", "", "", "", "");
			}
			else
			{
				File.AppendAllText(ltcFileName, ltcResp);
				lcfile = new FileInfo(ltcFileName);
				string lcResp = GunZip(lcfile);
				lcData = File.ReadAllBytes(ltcFileName + lcGzipExt);
				if (File.Exists(ltcFileName)) File.Delete(ltcFileName);
				if (File.Exists(ltcFileName + lcGzipExt)) File.Delete(ltcFileName + lcGzipExt);
				dataRes = CallApi(lcData, lcCdsURL + "authreq", "", tcExchangecode);
            }

			// The response is appended as plain text to a file named "_Response.gz". For example,
			// "abc.txt" becomes "abc_Response.gz". The file is kept after the call.
			File.AppendAllText( ltcFileName.Replace(".txt", "") + "_Response.gz", dataRes);

			// A reply without the text "token" anywhere is thrown back with the raw reply as the
			// exception message.
			if (!dataRes.Contains("token")) throw new Exception(dataRes);
			DataTable dt = JsonStringToDataTable(dataRes);

			// Accepts replies that report their result in either a "code" or a "status" column.
			// "code" is renamed to "status" so that a single check reads both shapes. Only status
			// "00" yields a token; a reply with token "t" but status "01" leaves lcToken empty.
			if (dt != null && dt.Rows.Count > 0 && dt.Columns.Contains("token") && (dt.Columns.Contains("status") || dt.Columns.Contains("code")))
			{
				if (dt.Columns.Contains("code")) dt.Columns["code"].ColumnName = "status";
				if (Convert.ToString(dt.Rows[0]["status"]) != "" && Convert.ToString(dt.Rows[0]["status"]) == "00") lcToken = Convert.ToString(dt.Rows[0]["token"]);
			}

			// When no token was taken, the reply's info and message are put into the exception
			// text. A message of "FAIL" is replaced by the ResponseStatus text for the info value.
			if (string.IsNullOrWhiteSpace(lcToken))
			{
				string ltcResponse = string.Empty;
				string ltcMessage = string.Empty;
				if (dt != null && dt.Rows.Count > 0 && dt.Columns.Contains("info") && dt.Columns.Contains("message"))
				{
					ltcResponse = Convert.ToString(dt.Rows[0]["message"]);
					ltcMessage = Convert.ToString(dt.Rows[0]["info"]);
					if (Convert.ToString(dt.Rows[0]["message"]) == "FAIL") ltcResponse = ResponseStatus(ltcMessage);
				}
				throw new Exception("Token not received. Message Received  : " + ltcMessage + " Status : " + ltcResponse);
			}
			return lcToken;
		}

		/// <summary>
		/// Returns the compressed result package and reports through lcMessage: "Success." when
		/// every chunk was accepted, or the code and count of the first rejected chunk. TwoTier is
		/// not read here.
		/// </summary>
		public clsZipFile CallBEFSApi(string lcFileName, string tcExchangecode, out string lcMessage, bool TwoTier = false)
		{
			lcMessage = string.Empty;
			List<ListContainer> list = new List<ListContainer>();

			try
			{
				// Strips ".tmp" so the XML is read from lcFileName + ".xml" in the BEF folder.
				lcFileName = lcFileName.Replace(".tmp", "");
				DataSet ds = new DataSet();
				// The path is lower-cased before the replacement, so the "\byexchbef\" match
				// ignores the case of the configured path.
				string ltcPath = bllBase.getDownloadPath("", false).ToLower().Replace(@"\byexchbef\", @"\BEF\");
                bllBase.WriteLog("VendorDownloadPath", ltcPath + "\\" + lcFileName + ".xml");
                ds.ReadXml(ltcPath + "\\" + lcFileName + ".xml");

                // Chunk size defaults to 1000 rows. A non-blank api_json_chunks setting overrides
                // it and must be an integer, or Convert.ToInt32 throws. A value of 0 or less skips
                // the upload for every table.
                int chunkSize = 1000;
				if (!string.IsNullOrWhiteSpace(Convert.ToString(bllBase.WebConfigVal(CurrentUser, "api_json_chunks"))))
				{
					chunkSize = Convert.ToInt32(bllBase.WebConfigVal(CurrentUser, "api_json_chunks"));
				}


				byte[] lcData = null;
				FileInfo lcfile = null;
				string lcTxtFileName = string.Empty;
				string lcCdsURL = getConfigDet("ApiURL", tcExchangecode);
				string lcIsin = getConfigDet("securityName", tcExchangecode);


				string lcGzipExt = @"\Request.json.gz";
				// A configured Token is used as is and no login happens; getToken is called only
				// when that setting is blank.
				string lcToken = bllBase.WebConfigDirectVal("Token");
				if (string.IsNullOrWhiteSpace(lcToken)) lcToken = getToken(tcExchangecode);

				int lnCnt = 0;
				List<DataTable> lstdt = new List<DataTable>();
				DataTable dtExpBen = new DataTable();
				string apiMessageCode = string.Empty;
				string lcFileNameExt = string.Empty;
				string messageCode = string.Empty;
				string tasNumber = string.Empty;
				string lcDate = string.Empty;
				int I = 0;

				// Each table in the XML is processed independently. dtExpBen is reset per table,
				// and each table adds its own package to list.
				foreach (DataTable dt in ds.Tables)
				{
					DataTable dtTransactions = dt;

					if (dtTransactions != null && dtTransactions.Rows.Count > 0)
					{
						// For this licence value, rows whose Beneficiary_Holder_Category is "011"
						// or "021" (compared without regard to case) are dropped. A table left
						// with no rows is skipped entirely.
						if (CurrentUser.lcLicVal == "BEF20858")
						{
							List<DataRow> lstRows = dtTransactions.AsEnumerable().Where(row => !(string.Equals(row.Field<string>("Beneficiary_Holder_Category"), "011", StringComparison.OrdinalIgnoreCase) || string.Equals(row.Field<string>("Beneficiary_Holder_Category"), "021", StringComparison.OrdinalIgnoreCase))).ToList();
							if (lstRows.Count == 0) continue;
							dtTransactions = lstRows.CopyToDataTable();
						}

						apiMessageCode = string.Empty;

						// The header values come from the first row only, so every row in a table
						// is expected to share the slip number, creation date and message code.
						tasNumber = Convert.ToString(dtTransactions.Rows[0]["Trans_Advice_SlipNo"]).Trim();
						// Trans_MessageCreateDate must be in dd/MM/yyyy form, or ConvertDate
						// throws. It is reformatted to yyyy-MM-dd for the header and the file
						// name.
						lcDate = new bllBeneficiaryHolding(CurrentUser).ConvertDate(Convert.ToString(dtTransactions.Rows[0]["Trans_MessageCreateDate"]), "dd/MM/yyyy", "yyyy-MM-dd");
						messageCode = Convert.ToString(dtTransactions.Rows[0]["Trans_MessageCode"]);
						// compactOutput changes only the spacing inside the header fragment; the
						// fields and values are the same.
						if (compactOutput)
						{
							lcFileNameExt = ",\"DLMS_Txn_Msg_HDR\" : { \"tasNumber\": \"" + tasNumber + "\",\"creationDate\": \"" + lcDate + "\",\"messageCode\": \"" + Convert.ToString(dtTransactions.Rows[0]["Trans_MessageCode"]) + "\"}";
						}
						else
						{
							lcFileNameExt = ",\"DLMS_Txn_Msg_HDR\" : { \"tasNumber\": \"" + tasNumber + "\", \"creationDate\": \"" + lcDate + "\", \"messageCode\": \"" + Convert.ToString(dtTransactions.Rows[0]["Trans_MessageCode"]) + "\"}";
						}

						DataTable dtConverted = ConvertTable(dtTransactions);

						if (chunkSize > 0)
						{
							dtExpBen = new DataTable();
							List<DataTable> lstdtJson = new List<DataTable>();
							lstdtJson.Add(dtConverted);
							// Splits the converted rows into tables of at most chunkSize rows.
							// With 2500 rows and a size of 1000, that gives three chunks of 1000,
							// 1000 and 500.
							lstdt = new Report.Helper.ReportHelper().SplitDataTable(dtConverted, chunkSize);

							if (lstdt != null && lstdt.Count > 0)
							{
								foreach (DataTable drow in lstdt)
								{
									DataTable dtChunk = drow;

									I = (int)Convert.ToDateTime(lcDate).DayOfWeek;
									string ltcJson;
									string lcFileNameGzip;
									string ltcResponse;
									DataTable dtResponse;
									string ltcSucessCount;
									// The loop body runs once, because every path ends in a break
									// or a throw.
									while(true)
                                    {
										ltcJson = string.Empty;

										ltcJson = CreatJson(dtChunk, lcFileNameExt, tcExchangecode);

										int offset = ((int)DateTime.Now.DayOfWeek + 6) % 7;
										lcTxtFileName = bllBase.getDownloadPath("", false) + tasNumber + "_" + lcDate.Replace("-", "") + "_" + I.ToString().PadLeft(2, '0') + ".txt";
										// Any earlier file with the same name is deleted first, so
										// AppendAllText writes only this chunk's JSON.
										if (File.Exists(lcTxtFileName)) File.Delete(lcTxtFileName);
										File.AppendAllText(lcTxtFileName, ltcJson);

										lcFileNameGzip = @"\apisuccess.gz";
										ltcResponse = string.Empty;

										// MST sends through callasync to the "Request.post" path.
										// If the returned string names an existing file, that
										// file's contents are read and wrapped in brackets. Other
										// exchanges compress the chunk file and post it with
										// test_2 to the apisuccess.gz path followed by the
										// securityName value.
										if (tcExchangecode == "MST")
										{
											lcFileNameGzip = @"\Request.post";
											ltcResponse = callasync(lcData, lcCdsURL + "/" + lcFileNameGzip, lcToken, lcTxtFileName + lcGzipExt, tcExchangecode, "", "", "").Result;

											if (File.Exists(ltcResponse)) ltcResponse = "[" + File.ReadAllText(ltcResponse) + "]";
										}
										else
										{
											lcfile = new FileInfo(lcTxtFileName);
											GunZip(lcfile);
											lcData = File.ReadAllBytes(lcTxtFileName + lcGzipExt);
											ltcResponse = "[" + test_2(lcCdsURL + "/" + lcFileNameGzip + "/" + lcIsin, lcToken, lcTxtFileName + lcGzipExt) + "]";
										}

										// When an apires.txt file exists in the download folder,
										// its contents replace the reply from the exchange.
										if (File.Exists(bllBase.getDownloadPath("", false) + "\\apires.txt")) ltcResponse = File.ReadAllText(bllBase.getDownloadPath("", false) + "\\apires.txt");

										// The response file for this chunk name is overwritten, so
										// only the latest reply is kept.
										if (File.Exists(lcTxtFileName.Replace(".txt", "_Response.gz"))) File.Delete(lcTxtFileName.Replace(".txt", "_Response.gz"));
										File.AppendAllText(lcTxtFileName.Replace(".txt", "_Response.gz"), ltcResponse);

										// This connection failure text aborts the whole run
										// through the catch block below; chunks already sent are
										// not reported.
										if (ltcResponse.Contains("Status 0 It was not possible to reach the desired address")) { I++; throw new Exception(ltcResponse); }
										else
										{
											// The result code is read from "code" or else from
											// "status". The success text is read from
											// "total_successful_records" or else from "info". An
											// info value of "FAIL" is translated through
											// ResponseStatus.
											dtResponse = new bllPOAPayin(CurrentUser).JsonStringToDataTable(ltcResponse);

											ltcSucessCount = string.Empty;

											if (dtResponse != null && dtResponse.Rows.Count > 0)
											{
												if (dtResponse.Columns.Contains("code")) apiMessageCode = Convert.ToString(dtResponse.Rows[0]["code"]);
												else if (dtResponse.Columns.Contains("status")) apiMessageCode = Convert.ToString(dtResponse.Rows[0]["status"]);

												if (dtResponse.Columns.Contains("total_successful_records")) ltcSucessCount = Convert.ToString(dtResponse.Rows[0]["total_successful_records"]);
												else if (dtResponse.Columns.Contains("info")) ltcSucessCount = Convert.ToString(dtResponse.Rows[0]["info"]);

												if (!string.IsNullOrWhiteSpace(ltcSucessCount) && ltcSucessCount.Trim() == "FAIL") ltcSucessCount = ResponseStatus(apiMessageCode);
											}

											if (!ltcSucessCount.Contains("Successfully processed the contents file"))
											{
												break;
											}
											I++;
											break;
										}
									}
									string ltcResult = ltcResponse;

									// The data part starts 13 characters after "data" and ends
									// before "Request" (compact) or "usid" (otherwise). The
									// matching marker must come after "data", or Substring throws.
									if (ltcResponse.Contains("data"))
									{
										if (compactOutput)
										{
											ltcResult = ltcResponse.Substring(ltcResponse.IndexOf("data") + 13, ltcResponse.IndexOf("Request") - ltcResponse.IndexOf("data") - 11);
										}
										else
										{
											ltcResult = ltcResponse.Substring(ltcResponse.IndexOf("data") + 13, ltcResponse.IndexOf("usid") - ltcResponse.IndexOf("data") - 15);
										}
									}

									dtResponse = new bllPOAPayin(CurrentUser).JsonStringToDataTable(ltcResult);
									// Only replies that carry a delivery_rrn column contribute
									// rows. They are sorted by delivery_rrn within the chunk and
									// then merged into dtExpBen.
									if (dtResponse != null && dtResponse.Rows.Count > 0 && dtResponse.Columns.Contains("delivery_rrn")) { dtResponse.DefaultView.Sort = "delivery_rrn"; dtResponse = dtResponse.DefaultView.ToTable(); dtExpBen.Merge(dtResponse); }

									lnCnt = lnCnt + 1;
									int n = getProgressCnt(lnCnt, lstdt.Count);

									// The first chunk whose code is not "00" ends the whole run.
									// The rows gathered for this table are packaged and returned
									// at once, and later chunks and tables are never sent.
									if (apiMessageCode != "00")
									{
										lcMessage = "Message Code - " + apiMessageCode + " Total Records Count - " + ltcSucessCount;

										list.Add(new ListContainer { ListItem = Compressor.ExeByte(fillbenExpRes(dtExpBen, messageCode, apiMessageCode), "") });
										return Compressor.Execute(list, true, false, "");
									}
								}
							}

							// Reached only when every chunk of the table returned "00".
							list.Add(new ListContainer { ListItem = Compressor.ExeByte(fillbenExpRes(dtExpBen, messageCode, apiMessageCode), "") });
						}
					}
				}
			}
			catch (Exception ex)
			{
				// The message and stack trace are logged before the exception is rethrown to the
				// caller.
				bllBase.WriteLog("Benf_Holding_Exception", ex.Message + " " + ex.StackTrace);
				throw ex;
			}
			// Also reached when no table had rows; the package list is then empty.
			lcMessage = "Success.";

			return Compressor.Execute(list, true, false, "");
		}

        /// <summary>
        /// Returns the trimmed member code for the current firm, the given exchange and the
        /// financial year, or an empty string when no row matches. Single quotes in the exchange
        /// code are doubled before it is placed in the SQL text.
        /// </summary>
        public string getMemberCode(string tcExchangecode)
        {
			string lcMemberCode = string.Empty;
            DataTable dt = new DAL.dalLDClassLibrary(CurrentUser).LD_DataTable("select [Member Code] from CDSL_Member_Master Where firm_Number='" + CurrentUser.FirmNumber + "' and Exchange_Code = '" + (tcExchangecode ?? string.Empty).Replace("'", "''") + "' and Year_Name = " + CurrentUser.FinancialYear + " ", true);
			if (dt != null && dt.Rows.Count > 0) lcMemberCode = Convert.ToString(dt.Rows[0][0]).Trim();
			return lcMemberCode;
        }

		/// <summary>
		/// Returns the trimmed PAN_MF of the first matching member row for the current firm and
		/// year, with no exchange filter, or an empty string when none exists.
		/// </summary>
		public string getMemberPAN()
		{
			string lcMemberPAN = string.Empty;
			DataTable dt = new DAL.dalLDClassLibrary(CurrentUser).LD_DataTable("select Top 1 PAN_MF from CDSL_Member_Master Where firm_Number='" + CurrentUser.FirmNumber + "' and Year_Name = " + CurrentUser.FinancialYear + " ", true);
			if (dt != null && dt.Rows.Count > 0) lcMemberPAN = Convert.ToString(dt.Rows[0][0]).Trim();
			return lcMemberPAN;
		}
		#endregion
	}
}
