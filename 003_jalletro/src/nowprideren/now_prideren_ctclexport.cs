/*
 * Exports client segment product rows from an Oracle database to a dash-delimited text file and
 * returns the queried rows as a DataTable. Invclientsegmentenabled checks the shared connection on
 * loLdcommon and builds one large SQL string whose joins and filters depend on its flag arguments.
 * It fills a DataTable from that query, then runs a second query for a single last-change date
 * and, when asked, a third query that serves only as a lookup for IPO and FPO rows. Each main row
 * becomes one line, or two for matched IPO/FPO rows, in a file under the chosen folder, and the
 * run is recorded through setUserImportFilesstat. Failures are reported through gcErrormessage and
 * WriteToErrorLog with null returned, and on every return after the first check the connection is
 * closed if it is open.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Data;
using System.IO;
using Oracle.ManagedDataAccess.Client;

namespace nowprideren
{
	public partial class now_prideren_ctclexport
	{
		/// <summary>
		/// Returns the filled main-query DataTable and sets tcProductfile to the written file's
		/// path, or returns null with tcProductfile null on any failure. The flags are compared
		/// with 1 or 0. tnTimeselection 1 limits detail rows to the tdStartdate..tdEnddate window.
		/// tnOnlymodified 1 keeps only ids changed in that window across nine related tables.
		/// tnEntireclient 0 filters by client name, and tnOnlyactiveclient 1 requires an enabled
		/// service row. tnIncludeipo 1 enables the second IPO/FPO lines. The connection must be
		/// open on entry and is closed on return, so each call needs a freshly opened connection.
		/// </summary>
		public DataTable Invclientsegmentenabled(string tcFilepath, Ldcommon.ldclasslibrary loLdcommon, int tnEntireclient, string tcClientlike, int tnOnlyactiveclient, string tcFirmfilter, out string tcProductfile, string tcVersionnumber, bool tlPriderenfile, int tnTimeselection, DateTime tdStartdate, DateTime tdEnddate, int tnOnlymodified, int tnIgnoreprovider, int tnIncludeipo)
		{
			// This check runs before anything else, so no folder or file is created, and
			// gcErrormessage carries the reason.
			if (loLdcommon.gcConn.State != System.Data.ConnectionState.Open){
				loLdcommon.gcErrormessage = "Database connection is not open.";
				tcProductfile = null;
				return null;
			}
			// A 32-bit process on a 64-bit operating system is turned away before any query runs.
			// The connection is closed here because the earlier check has just shown it to be
			// open.
			if (Environment.Is64BitOperatingSystem){
				if (!Environment.Is64BitProcess){
					loLdcommon.gcErrormessage = "Wrong Oracle driver for a 64-bit operating system.";
					if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open){
						loLdcommon.gcConn.Close();
					}
					tcProductfile = null;
					return null;
				}
			}
			// Declared before the try with a null default so the catch block can tell whether a
			// file was opened and close it.
			var loWriter = default(System.IO.StreamWriter);
			// Kept outside the try so the catch can pass the most recently built query text to the
			// error log.
			string lcSql = string.Empty;
			try{
				string lcFilepath;
				// An all-blank path falls back to the system temp folder, whose path ends with a
				// directory separator. The export file name is appended straight onto lcFilepath
				// below, so a caller-supplied folder needs a trailing separator for the file to
				// land inside it.
				if (tcFilepath.Trim() == string.Empty){
					lcFilepath = System.IO.Path.GetTempPath();
				}else{
					lcFilepath = tcFilepath.Trim();
				}
				// A missing folder is created first. If creating it fails, the call ends with null
				// after logging and closing the connection, before any query runs.
				if (!Directory.Exists(lcFilepath)){
					try{
						var loInfo = System.IO.Directory.CreateDirectory(lcFilepath);
					}catch (Exception ex){
						string lcString = string.Empty;
						if (System.Text.RegularExpressions.Regex.IsMatch(ex.StackTrace, "line[0-9]{1,}")){
							if (System.Text.RegularExpressions.Regex.Match(ex.StackTrace, "line[0-9]{1,}").Index > 0){
								string lcLinenumber = System.Convert.ToString(ex.StackTrace.Substring(ex.StackTrace.IndexOf("line ", 0) + 6));
							}
						}
						// lcSql is still empty at this point, so this log entry carries no query
						// text.
						loLdcommon.gcErrormessage = "Unable to create folder " + lcFilepath + ". Please check permissions.";
						loLdcommon.WriteToErrorLog("ErrorLog", ex.StackTrace, loLdcommon.gcErrormessage, string.Empty, "Title", lcSql);
						if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open){
							loLdcommon.gcConn.Close();
						}
						tcProductfile = null;
						return null;
					}
				}
				
				string lcWhere = string.Empty;
				// Only the value 1 turns on this filter. The BETWEEN includes both ends, and the
				// text reaches the main WHERE further down through lcWhere. Each date is formatted
				// as text and read back by TO_DATE with a mask that matches that text.
				if (tnTimeselection == 1){
					lcWhere = "AND cd.dupd_stmp BETWEEN TO_DATE('" + tdStartdate.ToString("MM/dd/yyyy HH:mm:ss") + "', 'MM/DD/YYYY HH24:MI:SS')";
					lcWhere = lcWhere + " AND TO_DATE('" + tdEnddate.ToString("MM/dd/yyyy HH:mm:ss") + "', 'MM/DD/YYYY HH24:MI:SS')";
				}
				
				// The name combines a prefix chosen by tlPriderenfile, the trimmed gcUserid and
				// the current local time to the second. Two calls by the same user in the same
				// second produce the same name, and the later StreamWriter overwrites the earlier
				// file.
				string lcProductfile = string.Empty;
				if (tlPriderenfile){
					lcProductfile = lcFilepath + "Prideren_Export_" + loLdcommon.gcUserid.Trim() + "_" + DateTime.Now.ToString("yyyyMMdd_hhmmss") + ".txt";
				}else{
					lcProductfile = lcFilepath + "New_File_Export_" + loLdcommon.gcUserid.Trim() + "_" + DateTime.Now.ToString("yyyyMMdd_hhmmss") + ".txt";
				}
				DataTable loData = new DataTable();
				
				lcSql += "    WITH product_master AS (                                        ";
				lcSql += "    SELECT cp2.cprd_rcno,                                           ";
				lcSql += "    cp2.cprd_rcno cp2cprd_rcno,                                     ";
				// The CASE tests the sum of the seven hit counts first. When that sum is 0, the
				// override is just the sum of the three max columns, so the ELSE branch, which
				// divides by the same sum, never divides by zero. For example, all hits 0 with max
				// values 5, 3 and 2 gives 10. A NULL hit count makes the sum NULL, which fails the
				// = 0 test, and the ELSE result is then NULL.
				lcSql += "    CASE                                                            ";
				lcSql += "    WHEN(lball_hits + annual_renewable_hits + renewable_hits +       ";
				lcSql += "      once_per_account_hits+once_per_client_hits + once_per_citizen_hits + ";
				lcSql += "      once_per_submittedaccount_hits) = 0 THEN titlemax+retailmax+tradecontrolmax ";
				lcSql += "    ELSE (titlemax+titlemax+tradecontrolmax)/(lball_hits + annual_renewable_hits +             ";
				lcSql += "           renewable_hits + once_per_account_hits + once_per_client_hits + ";
				lcSql += "           once_per_citizen_hits + once_per_submittedaccount_hits)+lball_hits +         ";
				lcSql += "     annual_renewable_hits + renewable_hits + once_per_account_hits + ";
				lcSql += "     once_per_client_hits+once_per_citizen_hits + once_per_submittedaccount_hits + ";
				lcSql += "     titlemax+titlemax+tradecontrolmax END maxPriceOverride,   ";
				lcSql += "     launchdate,   										                                                ";
				lcSql += "     once_per_account_hits,     ";
				lcSql += "     once_per_client_hits,     ";
				lcSql += "     once_per_citizen_hits,   ";
				lcSql += "     lball_hits,           ";
				lcSql += "     annual_renewable_hits,      ";
				lcSql += "     renewable_hits,        								                                             ";
				lcSql += "     lprd_title_price,			                                                                        ";
				lcSql += "     lprd_property_price,      					                                                          ";
				lcSql += "     lprd_product_price,  											                                                ";
				lcSql += "     lprd_trade_price,  				                                                                  ";
				lcSql += "     lprd_business_price,           					                                                        ";
				lcSql += "     lprd_canada_price,                        					                                          ";
				lcSql += "     lprd_ab_price,          					                                                            ";
				lcSql += "     lprd_ab_property,          					                                                          ";
				lcSql += "     lprd_ab_product,          							                                                          ";
				lcSql += "     lprd_ab_trade,          					                                                                ";
				lcSql += "     lprd_ab_business,          					                                                              ";
				lcSql += "     lprd_bc_price,          					                                                                ";
				lcSql += "     lprd_bc_property,          					                                                              ";
				lcSql += "     lprd_bc_product,          					                                                              ";
				lcSql += "     lprd_bc_trade,          					                                                                ";
				lcSql += "     lprd_bc_business,          					                                                              ";
				lcSql += "     lprd_mb_price,          					                                                                ";
				lcSql += "     lprd_mb_property,          					                                                              ";
				lcSql += "     lprd_mb_product,          					                                                              ";
				lcSql += "     lprd_mb_trade,          					                                                                ";
				lcSql += "     lprd_mb_business,                                         					                            ";
				lcSql += "     lprd_on_price,          					                                                                ";
				lcSql += "     lprd_mb_property on_property,   					                                                        ";
				lcSql += "     lprd_mb_product on_product,          					                                                    ";
				lcSql += "     lprd_mb_trade on_trade,          					                                                        ";
				lcSql += "     lprd_mb_business on_business,          					                                                    ";
				lcSql += "     lprd_nb_price,          					                                                                ";

				lcSql += "     lprd_nb_property,          					                                                              ";
				lcSql += "     lprd_nb_product,          					                                                              ";
				lcSql += "     lprd_nb_trade,          					                                                                ";
				lcSql += "     lprd_nb_business,          					                                                              ";
				lcSql += "     lprd_nf_price,          					                                                                ";
				lcSql += "     lprd_nf_property,          					                                                              ";
				lcSql += "     lprd_nf_product,          					                                                              ";
				lcSql += "     lprd_nf_trade,          					                                                                ";
				lcSql += "     lprd_nf_business,          					                                                              ";
				lcSql += "     lprd_ns_price,          					                                                                ";
				lcSql += "     lprd_ns_property,          					                                                              ";
				lcSql += "     lprd_ns_product,          					                                                              ";
				lcSql += "     lprd_ns_trade,          					                                                                ";
				lcSql += "     lprd_ns_business,          					                                                              ";
				lcSql += "     lprd_nt_price,          					                                                                ";
				lcSql += "     lprd_nt_property,          					                                                              ";
				lcSql += "     lprd_nt_product,          					                                                              ";
				lcSql += "     lprd_nt_trade,          					                                                                ";
				lcSql += "     lprd_nt_business,          					                                                              ";
				lcSql += "     lprd_nu_price,          					                                                                ";
				lcSql += "     lprd_nu_property,          					                                                              ";
				lcSql += "     lprd_nu_product,          					                                                              ";
				lcSql += "     lprd_nu_trade,          					                                                                ";
				lcSql += "     lprd_nu_busines,          					                                                              ";
				lcSql += "     lprd_pe_price,          					                                                                ";
				lcSql += "     lprd_pe_property,          					                                                              ";
				lcSql += "     lprd_pe_product,          					                                                              ";
				lcSql += "     lprd_pe_trade,          					                                                                ";
				lcSql += "     lprd_pe_business,          					                                                              ";
				lcSql += "     lprd_qc_price,          					                                                                ";
				lcSql += "     lprd_qc_property,          					                                                              ";
				lcSql += "     lprd_qc_product,          					                                                              ";
				lcSql += "     lprd_qc_trade,          					                                                                ";
				lcSql += "     lprd_qc_business,          					                                                              ";
				lcSql += "     lprd_sk_price,          					                                                                ";
				lcSql += "     lprd_sk_property,          					                                                              ";
				lcSql += "     lprd_sk_product,          					                                                              ";
				lcSql += "     lprd_sk_trade,          					                                                                ";
				lcSql += "     lprd_sk_business,          					                                                              ";
				lcSql += "     lprd_territory_price,  					                                                                ";
				lcSql += "     lprd_territory_property,  				                                                              ";
				lcSql += "     lprd_territory_product,          		                                                            ";
				lcSql += "     lprd_territory_trade,          			                                                              ";
				
				lcSql += "     lprd_territory_business      ";
				lcSql += "     FROM csprdrecords2 cp2        ";
				lcSql += "     WHERE NOT cp2.cprd_statcode IN ('I', 'T')  ";
				lcSql += "     ) ";
				
				// DISTINCT compares every selected column. It collapses rows duplicated by the
				// joins, but two rows for one drec_ldid that differ in any column both remain.
				lcSql += "    SELECT DISTINCT cd.drec_ldid,                                    ";
				lcSql += "           cs.subs_subname client_name,                                ";
				lcSql += "           pseg.cpsg_recordcode recordcode,                            ";
				lcSql += "           cs.subs_invsegment invoicesegment,                          ";
				lcSql += "           cs.subs_repsegment reportsegment,                           ";
				lcSql += "           cp.cprd_product productcode,                                ";
				lcSql += "           ss.psgp_parseletter territory,                              ";
				lcSql += "           cp.cprd_prodname productname,                               ";
				lcSql += "           cd.drec_statcode statuscode,                                ";
				lcSql += "           cd.dupd_stmp modified,                                      ";
				lcSql += "           cd.drec_gnrlatr1 generalattributes,                         ";
				// amount and usepadef share one test. When both tbusiness columns are NULL, the
				// title price is used as is and usepadef is Y. Otherwise COALESCE takes the first
				// non-null of the direct value, the title price times the monthly factor and the
				// title price, rounded to two places. Example: direct value NULL, monthly 0 and
				// title price 12.50 give 12.50 * 0, so amount is 0.00 and usepadef is N.
				lcSql += "           CASE WHEN psgpex_tbusiness_ldid IS NULL AND psgpex_tbusiness_monthly IS NULL THEN cp2.lprd_title_price ";
				lcSql += "           ELSE ROUND(COALESCE(psgpex_tbusiness_ldid, cp2.lprd_title_price * psgpex_tbusiness_monthly, cp2.lprd_title_price), 2) END amount, cs.subs_subtype subtype,     ";
				lcSql += "           CASE WHEN  psgpex_tbusiness_ldid IS NULL AND psgpex_tbusiness_monthly IS NULL THEN 'Y' ELSE 'N' END usepadef, ";
				lcSql += "           cp.cprd_listtype productlisttype,	                        ";
				lcSql += "           cp.cprd_newdate productnewdate,                             ";
				lcSql += "           cp.cprd_vndrinvtery inventoryvendor,                        ";
				lcSql += "psgpex_tbusiness_ldid,                                                 ";
				lcSql += "psgpex_tbusiness_monthly,                                              ";
				lcSql += "isnb_tbusiness_ldid,                                                   ";
				lcSql += "isnb_tbusiness_monthly,            ";
				lcSql += "psgp_monthly_prodsetid,              ";
				lcSql += "(cp2.lprd_title_price*psgp_monthly_prodsetid) monthlyprice,        ";
				// The correlated subquery must return at most one csprodlines row per product
				// line, otherwise Oracle fails the whole query. Oracle's CONCAT treats a NULL part
				// as empty, so a price of 12.5 with type X gives "$12.5 X".
				lcSql += "CONCAT(CONCAT('$',cp2.lprd_title_price), ' ', (SELECT cprl_prodtype FROM csprodlines WHERE cprd_prodLine = cprl_prodLine )) AS pricelist,         ";
				lcSql += "cp2.title_cost,                      ";
				lcSql += "cp2.lprd_title_price,                  ";
				lcSql += "cp2.lprd_property_price ,            ";
				lcSql += "cp2.lprd_product_price,                       ";
				lcSql += "cp2.lprd_trade_price ,               ";
				lcSql += "cp2.lprd_business_price ,            ";
				lcSql += "cp2.lprd_canada_price ,              ";
				lcSql += "cp2.lprd_ab_price,                   ";
				lcSql += "cp2.lprd_ab_property,                ";
				lcSql += "cp2.lprd_ab_product,                 ";
				lcSql += "cp2.lprd_ab_trade,                                              ";
				lcSql += "cp2.lprd_ab_business,                                           ";
				lcSql += "cp2.lprd_bc_price,                                              ";
				lcSql += "cp2.lprd_bc_property,                                           ";
				lcSql += "cp2.lprd_bc_product ,                 ";
				lcSql += "cp2.lprd_bc_trade ,                  ";
				lcSql += "cp2.lprd_bc_business ,              ";
				lcSql += "cp2.lprd_mb_price ,                   ";
				lcSql += "cp2.lprd_mb_property,                ";
				lcSql += "cp2.lprd_mb_product ,                 ";
				lcSql += "cp2.lprd_mb_trade ,                   ";
				lcSql += "cp2.lprd_mb_business ,                ";
				lcSql += "cp2.lprd_on_price,                    ";
				lcSql += "cp2.on_property    ,              ";
				lcSql += "cp2.on_product   ,                  ";
				lcSql += "cp2.on_trade    ,                   ";
				lcSql += "cp2.on_business ,                      ";
				lcSql += "cp2.lprd_nb_price ,                   ";
				lcSql += "cp2.lprd_nb_property,                ";
				lcSql += "cp2.lprd_nb_product  ,                ";
				lcSql += "cp2.lprd_nb_trade     ,               ";
				lcSql += "cp2.lprd_nb_business  ,               ";
				lcSql += "cp2.lprd_nf_price,                    ";
				lcSql += "cp2.lprd_nf_property    ,             ";
				lcSql += "cp2.lprd_nf_product ,                 ";
				lcSql += "cp2.lprd_nf_trade    ,                ";
				lcSql += "cp2.lprd_nf_business     ,            ";
				lcSql += "cp2.lprd_ns_price       ,             ";
				lcSql += "cp2.lprd_ns_property,                 ";
				lcSql += "cp2.lprd_ns_product,                  ";
				lcSql += "cp2.lprd_ns_trade,                    ";
				lcSql += "cp2.lprd_ns_business ,                ";
				lcSql += "cp2.lprd_nt_price,                    ";
				lcSql += "cp2.lprd_nt_property ,                ";
				lcSql += "cp2.lprd_nt_product ,                  ";
				lcSql += "cp2.lprd_nt_trade         ,           ";
				lcSql += "cp2.lprd_nt_business   ,              ";
				lcSql += "cp2.lprd_nu_price,                    ";
				lcSql += "cp2.lprd_nu_property    ,             ";
				lcSql += "cp2.lprd_nu_product      ,                   ";
				lcSql += "cp2.lprd_nu_trade   ,                 ";
				lcSql += "cp2.lprd_nu_busines    ,              ";
				lcSql += "cp2.lprd_pe_price      ,              ";
				lcSql += "cp2.lprd_pe_property   ,              ";
				lcSql += "cp2.lprd_pe_product      ,                   ";
				lcSql += "cp2.lprd_pe_trade         ,           ";
				lcSql += "cp2.lprd_pe_business    ,             ";
				lcSql += "cp2.lprd_qc_price       ,             ";
				lcSql += "cp2.lprd_qc_property    ,             ";
				lcSql += "cp2.lprd_qc_product     ,             ";
				lcSql += "cp2.lprd_qc_trade       ,             ";
				lcSql += "cp2.lprd_qc_business       ,          ";
				lcSql += "cp2.lprd_sk_price     ,               ";
				lcSql += "cp2.lprd_sk_property   ,              ";
				lcSql += "cp2.lprd_sk_product   ,               ";
				lcSql += "cp2.lprd_sk_trade,                    ";
				lcSql += "cp2.lprd_sk_business,                 ";
				lcSql += "cp2.lprd_territory_price,             ";
				lcSql += "cp2.lprd_territory_property,          ";
				lcSql += "cp2.lprd_territory_product,           ";
				lcSql += "cp2.lprd_territory_trade,             ";
				lcSql += "cp2.lprd_territory_business           ";
				// Subscriber, segment product, detail record, site and product rows are joined
				// with inner joins, so a detail row that lacks any of them is dropped. The ex row,
				// product_master, record codes and isnosubsections are outer joins and only add
				// columns, possibly NULL.
				lcSql += "    FROM csubscribers cs                                             ";
				lcSql += "    JOIN cspsegprod cps                                              ";
				// Together with the WHERE test cps.spgp_repsegment = cs.subs_repsegment, this ON
				// clause comes down to equal invoice and report segments with subs_attnrefclient
				// at most subs_repsegment. The equality branch covers equal, and the OR branch
				// covers less than.
				lcSql += "    ON  cps.spgp_invsegment = cs.subs_invsegment                     ";
				lcSql += "    AND (( cps.spgp_repsegment = cs.subs_repsegment                      ";
				lcSql += "    AND cs.subs_attnrefclient = cs.subs_repsegment )                         ";
				lcSql += "    OR cs.subs_attnrefclient < cs.subs_repsegment                    ";
				lcSql += "    )                                                                ";
				lcSql += "    JOIN csdtrecords cd                                              ";
				// Each detail row links to the cps row whose spgp_rcno equals its
				// drec_segmentrowid.
				lcSql += "    ON cd.drec_segmentrowid = cps.spgp_rcno                           ";
				lcSql += "    JOIN cspsegprodsites2 ss                                         ";
				lcSql += "    ON ss.psgp_rcno = cd.drec_sitesrowid                             ";
				lcSql += "    LEFT OUTER JOIN cspsegprodex ss2                                 ";
				lcSql += "    ON ss2.psgpex_rowid = cd.drec_sitesexrowid                       ";
				lcSql += "    JOIN csprdrecords cp                                             ";
				lcSql += "    ON cp.cprd_rowid = cd.drec_prodrowid                             ";
				lcSql += "    LEFT OUTER JOIN product_master cp2                                     ";
				lcSql += "    ON cp2.cprd_rcno = cp.cprd_rowid                             ";
				lcSql += "    LEFT OUTER JOIN cspsegprodcodes2 pseg                            ";
				lcSql += "    ON pseg.cpsg_rowid = cps.spgp_rowid2                             ";
				// Only isnosubsections rows with subset 1 and section 0 can attach. Detail rows
				// with no such match keep NULLs rather than being dropped.
				lcSql += "    LEFT OUTER JOIN isnosubsections                                  ";
				lcSql += "    ON ss2.psgpex_isno = isno_isno                                   ";
				lcSql += "    AND isno_subset = 1                                          ";
				lcSql += "    AND isno_section = 0                                         ";
				// The inner join to a union of ids keeps only detail records stamped within the
				// window, either in their own row or in a related row. The related rows are the
				// segment, site, ex, product, product master, record code, subscriber and property
				// rows, each limited to the firm by the same floor test. UNION removes repeated
				// ids, so the join does not multiply rows. This window applies even when
				// tnTimeselection is not 1.
				if (tnOnlymodified == 1){
					lcSql += "    JOIN (                                                           ";
					lcSql += "    SELECT x1.drec_ldid FROM csdtrecords x1                         ";
					lcSql += "    JOIN cspsegprod y1 ON y1.spgp_rcno = x1.drec_segmentrowid       ";
					// floor(segment / 10000) keeps the leading digits of the numeric report
					// segment; 1234567890 / 10000 floors to 123456, which must equal the bound
					// firm number. :firmnumber appears in every branch but is bound once, because
					// binding is by name.
					lcSql = lcSql + "    WHERE floor(y1.spgp_repsegment / 10000) = :firmnumber";
					lcSql = lcSql + "    AND x1.dupd_stmp BETWEEN TO_DATE('" + tdStartdate.ToString("MM/dd/yyyy HH:mm:ss") + "', 'MM/DD/YYYY HH24:MI:SS')";
					lcSql = lcSql + " AND TO_DATE('" + tdEnddate.ToString("MM/dd/yyyy HH:mm:ss") + "', 'MM/DD/YYYY HH24:MI:SS')";
					lcSql += "    UNION                                                            ";
					lcSql += "    SELECT x2.drec_ldid FROM csdtrecords x2                         ";
					lcSql += "    JOIN cspsegprod y2 ON y2.spgp_rcno = x2.drec_segmentrowid       ";
					lcSql = lcSql + "    WHERE floor(y2.spgp_repsegment / 10000) = :firmnumber";
					lcSql = lcSql + "    AND y2.dupd_stmp BETWEEN TO_DATE('" + tdStartdate.ToString("MM/dd/yyyy HH:mm:ss") + "', 'MM/DD/YYYY HH24:MI:SS')";
					lcSql = lcSql + " AND TO_DATE('" + tdEnddate.ToString("MM/dd/yyyy HH:mm:ss") + "', 'MM/DD/YYYY HH24:MI:SS')";
					lcSql += "    UNION                                                            ";
					lcSql += "    SELECT x3.drec_ldid FROM csdtrecords x3 JOIN cspsegprod y3 ON y3.spgp_rcno = x3.drec_segmentrowid ";
					lcSql += "    JOIN cspsegprodsites2 z3 ON z3.psgp_rcno = x3.drec_sitesrowid   ";
					lcSql = lcSql + "    WHERE floor(y3.spgp_repsegment / 10000) = :firmnumber";
					lcSql = lcSql + "    AND z3.dupd_stmp BETWEEN TO_DATE('" + tdStartdate.ToString("MM/dd/yyyy HH:mm:ss") + "', 'MM/DD/YYYY HH24:MI:SS')";
					lcSql = lcSql + " AND TO_DATE('" + tdEnddate.ToString("MM/dd/yyyy HH:mm:ss") + "', 'MM/DD/YYYY HH24:MI:SS')";
					lcSql += "    UNION                                                            ";
					lcSql += "    SELECT x4.drec_ldid FROM csdtrecords x4 JOIN cspsegprod y4 ON y4.spgp_rcno = x4.drec_segmentrowid ";
					lcSql += "    JOIN cspsegprodex z4 ON z4.psgpex_rowid = x4.drec_sitesexrowid  ";
					lcSql = lcSql + "    WHERE floor(y4.spgp_repsegment / 10000) = :firmnumber";
					lcSql = lcSql + "    AND z4.dupd_stmp BETWEEN TO_DATE('" + tdStartdate.ToString("MM/dd/yyyy HH:mm:ss") + "', 'MM/DD/YYYY HH24:MI:SS')";
					lcSql = lcSql + " AND TO_DATE('" + tdEnddate.ToString("MM/dd/yyyy HH:mm:ss") + "', 'MM/DD/YYYY HH24:MI:SS')";
					lcSql += "    UNION                                                            ";
					lcSql += "    SELECT x5.drec_ldid FROM csdtrecords x5 JOIN cspsegprod y5 ON y5.spgp_rcno = x5.drec_segmentrowid ";
					lcSql += "    JOIN csprdrecords z5 ON z5.cprd_rowid = x5.drec_prodrowid       ";
					lcSql = lcSql + "    WHERE floor(y5.spgp_repsegment / 10000) = :firmnumber";
					lcSql = lcSql + "    AND z5.dupd_stmp BETWEEN TO_DATE('" + tdStartdate.ToString("MM/dd/yyyy HH:mm:ss") + "', 'MM/DD/YYYY HH24:MI:SS')";
					lcSql = lcSql + " AND TO_DATE('" + tdEnddate.ToString("MM/dd/yyyy HH:mm:ss") + "', 'MM/DD/YYYY HH24:MI:SS')";
					lcSql += "    UNION                                                            ";
					lcSql += "    SELECT x6.drec_ldid FROM csdtrecords x6 JOIN cspsegprod y6 ON y6.spgp_rcno = x6.drec_segmentrowid ";
					lcSql += "    JOIN csprdrecords2 z6 ON z6.cprd_rcno = x6.drec_prodrowid       ";
					lcSql = lcSql + "    WHERE floor(y6.spgp_repsegment / 10000) = :firmnumber";
					lcSql = lcSql + "    AND z6.dupd_stmp BETWEEN TO_DATE('" + tdStartdate.ToString("MM/dd/yyyy HH:mm:ss") + "', 'MM/DD/YYYY HH24:MI:SS')";
					lcSql = lcSql + " AND TO_DATE('" + tdEnddate.ToString("MM/dd/yyyy HH:mm:ss") + "', 'MM/DD/YYYY HH24:MI:SS')";
					lcSql += "    UNION                                                            ";
					lcSql += "    SELECT x7.drec_ldid FROM csdtrecords x7 JOIN cspsegprod y7 ON y7.spgp_rcno = x7.drec_segmentrowid ";
					lcSql += "    JOIN cspsegprodcodes2 z7 ON z7.cpsg_rowid = y7.spgp_rowid2      ";
					lcSql = lcSql + "    WHERE floor(y7.spgp_repsegment / 10000) = :firmnumber";
					lcSql = lcSql + "    AND z7.dupd_stmp BETWEEN TO_DATE('" + tdStartdate.ToString("MM/dd/yyyy HH:mm:ss") + "', 'MM/DD/YYYY HH24:MI:SS')";
					lcSql = lcSql + " AND TO_DATE('" + tdEnddate.ToString("MM/dd/yyyy HH:mm:ss") + "', 'MM/DD/YYYY HH24:MI:SS')";
					lcSql += "    UNION                                                            ";
					lcSql += "    SELECT x8.drec_ldid FROM csdtrecords x8 JOIN cspsegprod y8 ON y8.spgp_rcno = x8.drec_segmentrowid ";
					lcSql += "    JOIN csubscribers z8 ON z8.subs_repsegment = y8.spgp_repsegment ";
					lcSql = lcSql + "    WHERE floor(y8.spgp_repsegment / 10000) = :firmnumber";
					lcSql = lcSql + "    AND z8.dupd_stmp BETWEEN TO_DATE('" + tdStartdate.ToString("MM/dd/yyyy HH:mm:ss") + "', 'MM/DD/YYYY HH24:MI:SS')";
					lcSql = lcSql + " AND TO_DATE('" + tdEnddate.ToString("MM/dd/yyyy HH:mm:ss") + "', 'MM/DD/YYYY HH24:MI:SS')";
					lcSql += "    UNION                                                            ";
					lcSql += "    SELECT x9.drec_ldid FROM csdtrecords x9 JOIN cspsegprod y9 ON y9.spgp_rcno = x9.drec_segmentrowid ";
					lcSql += "    JOIN locsdata_property_itl z9 ON z9.dbps_rowid = y9.spgp_sublocalrowid ";
					lcSql = lcSql + "    WHERE floor(y9.spgp_repsegment / 10000) = :firmnumber";
					lcSql = lcSql + "    AND z9.dupd_stmp BETWEEN TO_DATE('" + tdStartdate.ToString("MM/dd/yyyy HH:mm:ss") + "', 'MM/DD/YYYY HH24:MI:SS')";
					lcSql = lcSql + " AND TO_DATE('" + tdEnddate.ToString("MM/dd/yyyy HH:mm:ss") + "', 'MM/DD/YYYY HH24:MI:SS')";
					lcSql += "    ) modrec ON modrec.drec_ldid = cd.drec_ldid                     ";
				}
				lcSql += "    WHERE cd.drec_segmenttype = 2                                    ";
				lcSql += "      AND cps.spgp_docsite <> 'Y'                                    ";
				lcSql += "      AND cps.spgp_segmenttype = 2                                   ";
				lcSql += "      AND cps.spgp_altsegmenttype = 2                                 ";
				lcSql += "      AND cps.spgp_repsegment = cs.subs_repsegment                       ";
				lcSql += "      AND cps.spgp_statcode NOT IN ('I', 'T')                        ";
				lcSql += "      AND cd.drec_statcode NOT IN ('I', 'T')                         ";
				lcSql += "      AND SUBSTR(TRIM(cs.subs_repsegment), -2) NOT IN ('-8', '-9', '-0') ";
				// The subscriber name is lowercased before LIKE, so tcClientlike must be lowercase
				// and carry its own % or _ wildcards. It is bound as a parameter, not spliced into
				// the text. A null tcClientlike is bound as an empty string, which Oracle treats
				// as NULL, so no row matches.
				if (tnEntireclient == 0){
					lcSql = lcSql + "      AND LOWER(cs.subs_subname) LIKE :clientlike ";
				}
				// An empty tcFirmfilter limits rows to the caller's own gcFirmnumber. Otherwise
				// each comma-separated entry gets its own bind name: "12,34" produces IN
				// (:firmfilter0,:firmfilter1), bound below to "12" and "34". Entries are bound
				// exactly as split, without trimming.
				if (tcFirmfilter == string.Empty){
					lcSql += "      AND floor(cs.subs_repsegment / 10000) = ";
					lcSql += ":firmnumber ";
				}else{
					string[] laFirms = tcFirmfilter.Split(',');
					string lcFirmlist = string.Empty;
					for (int lnFirm = 0; lnFirm < laFirms.Length; lnFirm++){
						lcFirmlist += (lnFirm > 0 ? "," : string.Empty) + ":firmfilter" + lnFirm.ToString();
					}
					lcSql += "AND floor(cs.subs_repsegment / 10000) IN (" + lcFirmlist + ")";
				}
				if (tnOnlymodified == 1){
					lcSql += " AND cps.spgp_statcode NOT IN ('I', 'T') ";
				}
				// Prideren files are always limited to 'US' territory rows. The alternate file
				// drops that limit only when tnIgnoreprovider is nonzero.
				if (tlPriderenfile){
					lcSql += "AND  ss.psgp_parseletter = 'US'      ";
				}else{
					if (tnIgnoreprovider == 0){
						lcSql += "AND  ss.psgp_parseletter = 'US'      ";
					}
				}
				// The subscriber status test also excludes D, unlike the I/T-only tests on the
				// other tables.
				lcSql += " AND cs.subs_pastatcode NOT IN ('I', 'T','D')     ";
				// The comparison with 0 drops any row where psgpex_tbusiness_monthly is NULL. For
				// every row returned, the CASE tests above therefore take their ELSE branch:
				// usepadef is N, and amount is the rounded direct value when present, otherwise
				// the title price times 0.
				lcSql += " AND psgpex_tbusiness_monthly = 0          ";
				// The detail row and its product must carry the same status code.
				lcSql += " AND cd.drec_statcode = cp.cprd_statcode     ";
				// lcWhere is empty unless tnTimeselection is 1.
				lcSql += lcWhere;
				// ROWNUM <= 1 keeps the scalar subquery to at most one row. The test passes when
				// at least one matching clicntsa row with a non-null svc_syscode exists for the
				// first six characters of the report segment.
				if (tnOnlyactiveclient == 1){
					lcSql += " AND (SELECT svc_syscode  FROM clicntsa WHERE subscriber = SUBSTR (cps.spgp_repsegment, 1, 6)      ";
					lcSql += " AND adminsys = '03010100' AND perm_enab = 'Y' AND svc_enab = 'Y'        ";
					lcSql += " AND svc_syscode <> '6935' AND svc_syscode<> '7819' AND ROWNUM <= 1 ) IS NOT NULL   ";
				}
				// Drops subscribers whose invoice segment appears in csparentqualproxy as both
				// source and target for segment types 2 and 2. COUNT(INQALIAS) counts only
				// non-null values, so matching rows whose inqalias is NULL do not cause the
				// exclusion.
				lcSql += " AND NOT EXISTS (                  ";
				lcSql += " SELECT inqalias,		             ";
				lcSql += " csg_segtype, 		             ";
				lcSql += " csg_altsegtype,		             ";
				lcSql += " csg_srcsegment,		             ";
				lcSql += " csg_targetsegment	             ";
				lcSql += " FROM csparentqualproxy C3	         ";
				lcSql += " WHERE C3.csg_segtype = 2          ";
				lcSql += " AND C3.csg_altsegtype = 2         ";
				lcSql += " AND C3.csg_srcsegment = subs_invsegment                    ";
				lcSql += " AND C3.csg_targetsegment = subs_invsegment GROUP BY inqalias,csg_segtype,csg_altsegtype,csg_srcsegment,csg_targetsegment    ";
				lcSql += " HAVING COUNT(INQALIAS)>=1) ";
				// BindByName matches parameters by name instead of position. It is needed because
				// :firmnumber can appear many times and the parameters are added in an order
				// unrelated to their place in the text.
				OracleDataAdapter loAdapter = new OracleDataAdapter(lcSql, loLdcommon.gcConn);
				loAdapter.SelectCommand.BindByName = true;
				// firmnumber is added exactly when the text contains :firmnumber. The
				// modified-rows union always uses it, and the firm test uses it when tcFirmfilter
				// is empty. gcFirmnumber is passed as a string.
				if (tnOnlymodified == 1 || tcFirmfilter == string.Empty){
					loAdapter.SelectCommand.Parameters.Add(new OracleParameter("firmnumber", System.Convert.ToString(loLdcommon.gcFirmnumber)));
				}
				if (tnEntireclient == 0){
					loAdapter.SelectCommand.Parameters.Add(new OracleParameter("clientlike", tcClientlike ?? string.Empty));
				}
				// Values are added in the same split order used to build the bind names, so
				// firmfilterN always receives the Nth entry.
				if (tcFirmfilter != string.Empty){
					string[] laFirmvalues = tcFirmfilter.Split(',');
					for (int lnFirm = 0; lnFirm < laFirmvalues.Length; lnFirm++){
						loAdapter.SelectCommand.Parameters.Add(new OracleParameter("firmfilter" + lnFirm.ToString(), laFirmvalues[lnFirm]));
					}
				}
				// Each adapter is stored on loLdcommon.moDataadapter, so after the call it holds
				// whichever adapter was filled last.
				loLdcommon.moDataadapter = loAdapter;
				// All main rows are loaded into memory here before the file is opened.
				var tnRowCount = loAdapter.Fill(loData);
				
				DataTable loIncl = new DataTable();
				string lcLastdate = string.Empty;
				lcSql = string.Empty;
				
				// One date is stamped onto every Prideren line: the latest change among detail
				// records that have no segment row. The CROSS JOIN returns no rows when
				// jstp_taggedprods is empty, and in that case the fixed fallback date is used.
				lcSql = "SELECT MAX(dupd_stmp) maxupdateddate ";
				lcSql += " FROM   csdtrecords CROSS JOIN jstp_taggedprods ";
				lcSql += " WHERE  ( drec_segmentrowid <= 0 OR drec_segmentrowid IS NULL ) ";
				lcSql += " AND drec_statcode NOT IN ('I', 'T') ";
				loLdcommon.moDataadapter = new OracleDataAdapter(lcSql, loLdcommon.gcConn);
				loLdcommon.moDataadapter.Fill(loIncl);
				// The date uses the same MM/dd/yyyy HH:mm:ss pattern as the fallback text, so this
				// field has the same shape on every line.
				if (loIncl.Rows.Count > 0 && loIncl.Rows[0]["maxupdateddate"] != DBNull.Value){
					lcLastdate = System.Convert.ToDateTime(loIncl.Rows[0]["maxupdateddate"]).ToString("MM/dd/yyyy HH:mm:ss");
				}else{
					lcLastdate = "01/01/1999 00:00:00";
				}
				DataTable loIcrt = new DataTable();
				// Loaded only when tnIncludeipo is 1, and used only as a lookup by drec_ldid for
				// IPO and FPO rows. REPLACE strips "-0-0" from the id, so the lookup matches only
				// main-query ids that carry no such suffix. This query reads csprdrecords2
				// directly, with the same status filter that product_master applies.
				if (tnIncludeipo == 1){
					lcSql = string.Empty;
					lcSql = "SELECT ";
					lcSql = lcSql + " csub.subs_subname" + ",";
					lcSql = lcSql + " csub.subs_subtype" + ",";
					lcSql = lcSql + " pm.cpsg_recordcode" + ",";
					lcSql = lcSql + " REPLACE(drec_ldid, '-0-0', '') drec_ldid" + ",";
					lcSql = lcSql + " csub.subs_invsegment" + ",";
					lcSql = lcSql + " csub.subs_repsegment" + ",";
					// When the first character of the trimmed drec_gnrlatr1 is Y, title_cost and
					// the four prices become 0 and usepadef becomes Y.
					lcSql = lcSql + "        CASE WHEN SUBSTRING(TRIM(drec_gnrlatr1) FROM 1 FOR 1) = 'Y' THEN 0 ELSE cp2.title_cost END title_cost" + ",";
					lcSql = lcSql + "        CASE WHEN SUBSTRING(TRIM(drec_gnrlatr1) FROM 1 FOR 1) = 'Y' THEN 0 ELSE cp2.lprd_product_price END lprd_product_price" + ",";
					lcSql = lcSql + "        CASE WHEN SUBSTRING(TRIM(drec_gnrlatr1) FROM 1 FOR 1) = 'Y' THEN 0 ELSE cp2.lprd_trade_price END lprd_trade_price" + ",";
					lcSql = lcSql + "        CASE WHEN SUBSTRING(TRIM(drec_gnrlatr1) FROM 1 FOR 1) = 'Y' THEN 0 ELSE cp2.lprd_business_price END lprd_business_price" + ",";
					lcSql = lcSql + "        CASE WHEN SUBSTRING(TRIM(drec_gnrlatr1) FROM 1 FOR 1) = 'Y' THEN 0 ELSE cp2.lprd_property_price END lprd_property_price" + ",";
					lcSql = lcSql + "        CASE WHEN SUBSTRING(TRIM(drec_gnrlatr1) FROM 1 FOR 1) = 'Y' THEN 'Y' ELSE 'N' END usepadef" + ",";
					lcSql = lcSql + " cp.cprd_product" + ",";
					lcSql = lcSql + " CASE WHEN pseg.cpsg_statcode = 'T' THEN drec_statcode ELSE userdefinedstatus_international_property_data(dbps_rcno,drec_statcode) END AS drec_statcode" + ",";
					lcSql = lcSql + " CASE WHEN pseg.cpsg_statcode = 'T' THEN dupd_stmp ELSE dbps.upd_userdefined_itl END AS dupd_stmp" + ",";
					lcSql = lcSql + " CASE WHEN drec_segmentrowid = 4019399 THEN 'B' ELSE drec_gnrlatr2 END AS drec_gnrlatr2" + ",";
					lcSql = lcSql + " drec_gnrlatr1" + ",";
					lcSql = lcSql + " lprd_title_price" + ",";
					lcSql = lcSql + " ss.psgp_parseletter" + ",";
					lcSql = lcSql + " cp.cprd_prodname" + ",";
					lcSql = lcSql + " cp.cprd_listtype" + ",";
					lcSql = lcSql + " cp.cprd_newdate" + ",";
					lcSql = lcSql + " cp.cprd_vndrinvtery" + ",";
					lcSql = lcSql + " isnb_tbusiness_ldid" + ",";
					lcSql = lcSql + " isnb_tbusiness_monthly" + ",";
					lcSql = lcSql + " pseg.cpsg_recordcode";
					// The function is called once for each csuscudesub row through the CROSS JOIN,
					// taking that row's report segment as its argument.
					lcSql = lcSql + " FROM csuscudesub csub CROSS JOIN reorderhistory_hitpercentage_v2(csub.subs_repsegment) rep ";
					lcSql = lcSql + " JOIN cspsegprod cps on cps.spgp_repsegment = rep.repsegment_returned ";
					lcSql = lcSql + " JOIN csdtrecords cd on cd.drec_segmentrowid = cps.spgp_rcno  AND cd.drec_segmenttype = 2 ";
					lcSql = lcSql + " JOIN cspsegprodsites2 ss on ss.psgp_rcno = cd.drec_sitesrowid ";
					lcSql = lcSql + " JOIN cspsegprodex ss2 on ss2.psgpex_rowid = cd.drec_sitesexrowid ";
					lcSql = lcSql + " JOIN csprdrecords cp on cp.cprd_rowid = cd.drec_prodrowid ";
					lcSql = lcSql + " LEFT OUTER JOIN csprdrecords2 cp2 on cp2.cprd_rcno = cp.cprd_rowid AND NOT cp2.cprd_statcode IN ('I', 'T') ";
					lcSql = lcSql + " LEFT OUTER JOIN cspsegprodcodes2 pseg on pseg.cpsg_rowid = cps.spgp_rowid2 ";
					lcSql = lcSql + " LEFT OUTER JOIN isnosubsections ON ss2.psgpex_isno = isno_isno AND isno_subset = 1 AND isno_section = 0 ";
					lcSql = lcSql + " LEFT OUTER JOIN csprodlines ON cp2.cprd_prodLine  = cprl_prodLine ";
					lcSql = lcSql + " LEFT OUTER JOIN cs_mperiodproductinfo ON psgp_monthly_prodsetid = mpc_rcno ";
					lcSql = lcSql + " left outer join locsdata_property_itl dbps on cps.spgp_sublocalrowid = dbps.dbps_rowid";
					// A row passes if any of the three hit tests holds. NULL counts are read as 0,
					// so a row whose three values are all NULL passes through the second test.
					lcSql = lcSql + " WHERE ( COALESCE(rep.xactionhit,0)=1 or COALESCE(rep.annual_renewablehit,0)=0 or COALESCE(rep.incomplete_txnhits,0)=0)  ";
					// Unlike the main query, this one requires equal report and invoice segments
					// and applies no client-name, time, territory or active-client filters.
					lcSql = lcSql + " and cps.spgp_segmenttype in (2) AND cps.spgp_repsegment = cps.spgp_invsegment AND cps.spgp_docsite <> 'Y' AND cps.spgp_segmenttype = 2 ";
					lcSql = lcSql + " AND cps.spgp_altsegmenttype = 2 AND cps.spgp_statcode NOT IN ('I', 'T') AND drec_statcode NOT IN ('I', 'T') ";
					lcSql = lcSql + " AND SUBSTR(TRIM(subs_repsegment), -2) NOT IN ('-8', '-9', '-0') ";
					lcSql = lcSql + " AND csub.subs_pastatcode NOT IN ('T', 'I') ";
					lcSql = lcSql + " AND cp.cprd_statcode = drec_statcode ";
					lcSql = lcSql + "      AND floor(rep.repsegment_returned / 10000) = :firmnumber";
					lcSql = lcSql + " AND EXISTS (SELECT csub.subs_invsegment FROM             ";
					lcSql = lcSql + " cssegsection33 WHERE rep.repsegment_returned = siso_seg ";
					lcSql = lcSql + " AND  205 = 205)                                          ";
					OracleDataAdapter loIpoadapter = new OracleDataAdapter(lcSql, loLdcommon.gcConn);
					loIpoadapter.SelectCommand.BindByName = true;
					// Only :firmnumber is bound here; it is compared against the segment returned
					// by the function, not the subscriber's own segment.
					loIpoadapter.SelectCommand.Parameters.Add(new OracleParameter("firmnumber", System.Convert.ToString(loLdcommon.gcFirmnumber)));
					loLdcommon.moDataadapter = loIpoadapter;
					loIpoadapter.Fill(loIcrt);
				}
				// StreamWriter creates the file, or overwrites an existing one with the same name.
				loWriter = new System.IO.StreamWriter(lcProductfile);
				// The header names the seven dash-separated fields that every data line carries.
				loWriter.WriteLine("LDID-LDID-SUBTYPE-RECORDCODE-LASTDATE-AMOUNT-USEPADEF");
				long lnRecordscount = loData.Rows.Count;
				long lnRecordsmatched = 0;
				int lnRecord = 0;
				// One pass over the main rows in the order the query returned them. The query has
				// no ORDER BY, so that order is not fixed.
				while (lnRecord <= loData.Rows.Count - 1){
					if (tlPriderenfile){
						DataRow[] loRows;
						// Example with drec_ldid A7, subtype IPO, recordcode R2, amount 0 and
						// usepadef N: "A7-A7-IPO-R2-<last date>-0-N". Each field is trimmed before
						// joining.
						loWriter.WriteLine(System.Convert.ToString(loData.Rows[System.Convert.ToInt32(lnRecord)]["drec_ldid"]).Trim() + "-" + System.Convert.ToString(loData.Rows[System.Convert.ToInt32(lnRecord)]["drec_ldid"]).Trim() + "-" + System.Convert.ToString(loData.Rows[System.Convert.ToInt32(lnRecord)]["subtype"]).Trim() + "-" + System.Convert.ToString(loData.Rows[System.Convert.ToInt32(lnRecord)]["recordcode"]).Trim() + "-" + lcLastdate + "-" + System.Convert.ToString(loData.Rows[System.Convert.ToInt32(lnRecord)]["amount"]).Trim() + "-" + System.Convert.ToString(loData.Rows[System.Convert.ToInt32(lnRecord)]["usepadef"]).Trim());
						if (tnIncludeipo == 1){
							// The IPO/FPO test runs only when tnIncludeipo is 1, which is also the
							// only case in which loIcrt was filled.
							if (System.Convert.ToString(loData.Rows[System.Convert.ToInt32(lnRecord)]["subtype"]).Trim() == "IPO" || System.Convert.ToString(loData.Rows[System.Convert.ToInt32(lnRecord)]["subtype"]).Trim() == "FPO"){
								// The id is placed as a quoted string literal into a DataTable
								// filter expression.
								loRows = loIcrt.Select("drec_ldid = '" + System.Convert.ToString(loData.Rows[System.Convert.ToInt32(lnRecord)]["drec_ldid"]) + "' ");
								if (loRows.Count() > 0){
									// A matching loIcrt id produces a second line with the same
									// main-row values, but with "---" between subtype and
									// recordcode, which leaves two empty fields:
									// "A7-A7-IPO---R2-...". Several matching loIcrt rows still add
									// only one line.
									loWriter.WriteLine(System.Convert.ToString(loData.Rows[System.Convert.ToInt32(lnRecord)]["drec_ldid"]).Trim() + "-" + System.Convert.ToString(loData.Rows[System.Convert.ToInt32(lnRecord)]["drec_ldid"]).Trim() + "-" + System.Convert.ToString(loData.Rows[System.Convert.ToInt32(lnRecord)]["subtype"]).Trim() + "---" + System.Convert.ToString(loData.Rows[System.Convert.ToInt32(lnRecord)]["recordcode"]).Trim() + "-" + lcLastdate + "-" + System.Convert.ToString(loData.Rows[System.Convert.ToInt32(lnRecord)]["amount"]).Trim() + "-" + System.Convert.ToString(loData.Rows[System.Convert.ToInt32(lnRecord)]["usepadef"]).Trim());
								}
							}
						}
						
					}else{
						// The alternate file writes a literal 1 where the Prideren file writes the
						// last-change date.
						loWriter.WriteLine(System.Convert.ToString(loData.Rows[System.Convert.ToInt32(lnRecord)]["drec_ldid"]).Trim() + "-" + System.Convert.ToString(loData.Rows[System.Convert.ToInt32(lnRecord)]["drec_ldid"]).Trim() + "-" + System.Convert.ToString(loData.Rows[System.Convert.ToInt32(lnRecord)]["subtype"]).Trim() + "-" + System.Convert.ToString(loData.Rows[System.Convert.ToInt32(lnRecord)]["recordcode"]).Trim() + "-1-" + System.Convert.ToString(loData.Rows[System.Convert.ToInt32(lnRecord)]["amount"]).Trim() + "-" + System.Convert.ToString(loData.Rows[System.Convert.ToInt32(lnRecord)]["usepadef"]).Trim());
					}
					// Incremented once per main row, including rows that wrote a second IPO line,
					// so it always ends equal to lnRecordscount.
					lnRecordsmatched = lnRecordsmatched + 1;
					lnRecord = lnRecord + 1;
				}
				
				// The writer is closed before the file's length and write time are read below, so
				// buffered text is flushed and counted.
				if (loWriter != null){
					loWriter.Close();
				}
				// Set only after the file is complete; every failure path sets it to null instead.
				tcProductfile = lcProductfile;
				if (tlPriderenfile){
					// Row counts, file size and last-write time go to the import statistics. The
					// Prideren and alternate runs differ only in the label text.
					string tcMessage = loLdcommon.setUserImportFilesstat(DateTime.Now, "PRIDEREN INVCLIENTSEGMENT", lcProductfile.Trim() +"Title" + tcVersionnumber.Trim(), "Title", "Title", 0, lnRecordscount, lnRecordsmatched, new FileInfo(lcProductfile).Length, System.IO.File.GetLastWriteTime(lcProductfile));
				}else{
					string tcMessage = loLdcommon.setUserImportFilesstat(DateTime.Now, "PRIDEREN INVCLIENTSEGMENT (ALTERNATE)", lcProductfile.Trim() + "Title" + tcVersionnumber.Trim(), "Title", "Title", 0, lnRecordscount, lnRecordsmatched, new FileInfo(lcProductfile).Length, System.IO.File.GetLastWriteTime(lcProductfile));
				}
				// gcErrormessage is also set on success, so callers read it after either outcome.
				loLdcommon.gcErrormessage = "Processed Record Count: " + loData.Rows.Count.ToString();
				// The connection is closed on success too, so a following call must reopen it;
				// otherwise the first check rejects the call.
				if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open){
					loLdcommon.gcConn.Close();
				}
				// The returned table holds every column of the main query, far more than the seven
				// fields written to the file.
				return loData;
				
			}catch (Exception ex){
				// lnLinenumber stays 0 unless the stack trace contains "line" followed directly by
				// digits at a position past its start.
				int lnLinenumber = 0;
				if (System.Text.RegularExpressions.Regex.IsMatch(ex.StackTrace, "line[0-9]{1,}")){
					if (System.Text.RegularExpressions.Regex.Match(ex.StackTrace, "line[0-9]{1,}").Index > 0){
						lnLinenumber = System.Convert.ToInt32(ex.StackTrace.Substring(ex.StackTrace.IndexOf("line ", 0) + 6));
					}
				}
				
				// This message replaces any earlier gcErrormessage and names the current method,
				// found through reflection, along with the parsed line number.
				loLdcommon.gcErrormessage = "Error Msg: " + ex.Message + Environment.NewLine + "Method: " + System.Reflection.MethodBase.GetCurrentMethod().Name + ", Line Number: " + lnLinenumber;
				// lcSql holds whichever query text was last assigned (the main, last-date or IPO
				// query), so the log shows the last step reached, which is not always the one that
				// failed.
				loLdcommon.WriteToErrorLog("ErrorLog", ex.StackTrace, loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber, loLdcommon.gcUserid, lcSql);
				if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open){
					loLdcommon.gcConn.Close();
				}
				// A file opened before the failure is closed but stays on disk partly written.
				// tcProductfile is null, so the caller does not get its path.
				if (loWriter != null){
					loWriter.Close();
				}
				tcProductfile = null;
				return null;
			}
		}
	}
}
