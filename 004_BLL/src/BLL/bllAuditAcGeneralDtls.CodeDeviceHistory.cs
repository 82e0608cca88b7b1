/*
 * Converts audit-history rows from a DataTable into AuditJobbingSC objects, in two variants: one
 * for code history and one that also carries old and new device values. Both walk every row
 * through a LINQ projection. Each optional column is read only when the table has it, and
 * otherwise falls back to an empty string or 0.0. The two modification-date columns are read
 * without that check, so a table lacking either one fails on its first row. Any exception is
 * written to the error log under one shared tag, and the method still returns its list rather than
 * throwing.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Model;

namespace BLL
{
	public partial class bllAuditAcGeneralDtls : BllDisposable
	{
		/// <summary>
		/// Maps each row of objCCodeSchm to one AuditJobbingSC in row order, and an empty table
		/// yields an empty list. For example, a table without an NOLDBROKMIN column gives every
		/// item NOLDBROKMIN 0.0, while a present column is converted through bllBase.Double.
		/// </summary>
		public List<AuditJobbingSC> GetGenSCCdHstrData(DataTable objCCodeSchm)
		{
			// Created before the try so that the method can return it, empty or partly filled,
			// even after an exception.
			List<AuditJobbingSC> list = new List<AuditJobbingSC>();
			try
			{
				// AddRange pulls this lazy query one row at a time. If a later row throws, the
				// items built from earlier rows stay in the returned list.
				list.AddRange(from DataRow objRw in objCCodeSchm.AsEnumerable()
				select new AuditJobbingSC
				{
					// The Columns.Contains guards let callers pass tables with fewer columns.
					// CBROKCODE alone goes through StringWithoutTrim instead of String.
					// DMASTERMODDATE and DDETAILMODDATE have no guard, so a missing column makes
					// the row indexer throw at once.
					CBROKCODE = (objCCodeSchm.Columns.Contains("CBROKCODE") ? bllBase.StringWithoutTrim(objRw["CBROKCODE"], true) : ""),
					COLDBROKNAME = (objCCodeSchm.Columns.Contains("COLDBROKNAME") ? bllBase.String(objRw["COLDBROKNAME"], true) : ""),
					CNEWBROKNAME = (objCCodeSchm.Columns.Contains("CNEWBROKNAME") ? bllBase.String(objRw["CNEWBROKNAME"], true) : ""),
					NOLDBROKMIN = (objCCodeSchm.Columns.Contains("NOLDBROKMIN") ? bllBase.Double(objRw["NOLDBROKMIN"]) : 0.0),
					NNEWBROKMIN = (objCCodeSchm.Columns.Contains("NNEWBROKMIN") ? bllBase.Double(objRw["NNEWBROKMIN"]) : 0.0),
					COLDBROKDEFAULT = (objCCodeSchm.Columns.Contains("COLDBROKDEFAULT") ? bllBase.String(objRw["COLDBROKDEFAULT"], true) : ""),
					CNEWBROKDEFAULT = (objCCodeSchm.Columns.Contains("CNEWBROKDEFAULT") ? bllBase.String(objRw["CNEWBROKDEFAULT"], true) : ""),
					NOLDMAXORDERBROK = (objCCodeSchm.Columns.Contains("NOLDMAXORDERBROK") ? bllBase.Double(objRw["NOLDMAXORDERBROK"]) : 0.0),
					NNEWMAXORDERBROK = (objCCodeSchm.Columns.Contains("NNEWMAXORDERBROK") ? bllBase.Double(objRw["NNEWMAXORDERBROK"]) : 0.0),
					NOLDSTARTRS = (objCCodeSchm.Columns.Contains("NOLDSTARTRS") ? bllBase.Double(objRw["NOLDSTARTRS"]) : 0.0),
					NNEWSTARTRS = (objCCodeSchm.Columns.Contains("NNEWSTARTRS") ? bllBase.Double(objRw["NNEWSTARTRS"]) : 0.0),
					NOLDENDRS = (objCCodeSchm.Columns.Contains("NOLDENDRS") ? bllBase.Double(objRw["NOLDENDRS"]) : 0.0),
					NNEWENDRS = (objCCodeSchm.Columns.Contains("NNEWENDRS") ? bllBase.Double(objRw["NNEWENDRS"]) : 0.0),
					NOLDBROKRATE = (objCCodeSchm.Columns.Contains("NOLDBROKRATE") ? bllBase.Double(objRw["NOLDBROKRATE"]) : 0.0),
					NNEWBROKRATE = (objCCodeSchm.Columns.Contains("NNEWBROKRATE") ? bllBase.Double(objRw["NNEWBROKRATE"]) : 0.0),
					COLDBROKRS = (objCCodeSchm.Columns.Contains("COLDBROKRS") ? bllBase.String(objRw["COLDBROKRS"], true) : ""),
					CNEWBROKRS = (objCCodeSchm.Columns.Contains("CNEWBROKRS") ? bllBase.String(objRw["CNEWBROKRS"], true) : ""),
					NOLDDBROKRATE = (objCCodeSchm.Columns.Contains("NOLDDBROKRATE") ? bllBase.Double(objRw["NOLDDBROKRATE"]) : 0.0),
					NNEWDBROKRATE = (objCCodeSchm.Columns.Contains("NNEWDBROKRATE") ? bllBase.Double(objRw["NNEWDBROKRATE"]) : 0.0),
					COLDDBROKRS = (objCCodeSchm.Columns.Contains("COLDDBROKRS") ? bllBase.String(objRw["COLDDBROKRS"], true) : ""),
					CNEWDBROKRS = (objCCodeSchm.Columns.Contains("CNEWDBROKRS") ? bllBase.String(objRw["CNEWDBROKRS"], true) : ""),
					CMODULE = (objCCodeSchm.Columns.Contains("CMODULE") ? bllBase.String(objRw["CMODULE"], true) : ""),
					CINTERNALACTION = (objCCodeSchm.Columns.Contains("CINTERNALACTION") ? bllBase.String(objRw["CINTERNALACTION"], true) : ""),
					DMASTERMODDATE = bllBase.DateTime(objRw["DMASTERMODDATE"]),
					CMASTERUSERNAME = (objCCodeSchm.Columns.Contains("CMASTERUSERNAME") ? bllBase.String(objRw["CMASTERUSERNAME"], true) : ""),
					CMASTERMACHINEIP = (objCCodeSchm.Columns.Contains("CMASTERMACHINEIP") ? bllBase.String(objRw["CMASTERMACHINEIP"], true) : ""),
					DDETAILMODDATE = bllBase.DateTime(objRw["DDETAILMODDATE"]),
					CDETAILUSERNAME = (objCCodeSchm.Columns.Contains("CDETAILUSERNAME") ? bllBase.String(objRw["CDETAILUSERNAME"], true) : ""),
					CDETAILMACHINEIP = (objCCodeSchm.Columns.Contains("CDETAILMACHINEIP") ? bllBase.String(objRw["CDETAILMACHINEIP"], true) : "")
				});
			}
			catch (Exception ex)
			{
				// The exception is logged and not rethrown, so callers see only the list. This tag
				// is also used by the device variant, so the log entry alone does not show which
				// method failed.
				bllBase.WriteErrorLog(ex, "AuditAC_GenST");
			}
			// Holds every converted row on success; after a failure it holds only the rows
			// converted before the throw.
			return list;
		}

		/// <summary>
		/// Same mapping as GetGenSCCdHstrData, with COLDDEVICE and CNEWDEVICE added.
		/// CINTERNALACTION is never assigned here, so items keep whatever value AuditJobbingSC
		/// starts with.
		/// </summary>
		public List<AuditJobbingSC> GetGenSCDeviceHstrData(DataTable objCCodeSchm)
		{
			// Declared outside the try for the same reason as in the code-history method: it must
			// still be returnable after a caught exception.
			List<AuditJobbingSC> list = new List<AuditJobbingSC>();
			try
			{
				// AddRange enumerates the query lazily, as in the other method. A table lacking
				// DMASTERMODDATE or DDETAILMODDATE therefore throws on its first row and returns
				// an empty list.
				list.AddRange(from DataRow objRw in objCCodeSchm.AsEnumerable()
				select new AuditJobbingSC
				{
					// Text columns use bllBase.String with true, except CBROKCODE, which uses
					// StringWithoutTrim. Numeric columns use bllBase.Double and default to 0.0
					// when absent.
					CBROKCODE = (objCCodeSchm.Columns.Contains("CBROKCODE") ? bllBase.StringWithoutTrim(objRw["CBROKCODE"], true) : ""),
					COLDDEVICE = (objCCodeSchm.Columns.Contains("COLDDEVICE") ? bllBase.String(objRw["COLDDEVICE"], true) : ""),
					CNEWDEVICE = (objCCodeSchm.Columns.Contains("CNEWDEVICE") ? bllBase.String(objRw["CNEWDEVICE"], true) : ""),
					COLDBROKNAME = (objCCodeSchm.Columns.Contains("COLDBROKNAME") ? bllBase.String(objRw["COLDBROKNAME"], true) : ""),
					CNEWBROKNAME = (objCCodeSchm.Columns.Contains("CNEWBROKNAME") ? bllBase.String(objRw["CNEWBROKNAME"], true) : ""),
					NOLDBROKMIN = (objCCodeSchm.Columns.Contains("NOLDBROKMIN") ? bllBase.Double(objRw["NOLDBROKMIN"]) : 0.0),
					NNEWBROKMIN = (objCCodeSchm.Columns.Contains("NNEWBROKMIN") ? bllBase.Double(objRw["NNEWBROKMIN"]) : 0.0),
					COLDBROKDEFAULT = (objCCodeSchm.Columns.Contains("COLDBROKDEFAULT") ? bllBase.String(objRw["COLDBROKDEFAULT"], true) : ""),
					CNEWBROKDEFAULT = (objCCodeSchm.Columns.Contains("CNEWBROKDEFAULT") ? bllBase.String(objRw["CNEWBROKDEFAULT"], true) : ""),
					NOLDMAXORDERBROK = (objCCodeSchm.Columns.Contains("NOLDMAXORDERBROK") ? bllBase.Double(objRw["NOLDMAXORDERBROK"]) : 0.0),
					NNEWMAXORDERBROK = (objCCodeSchm.Columns.Contains("NNEWMAXORDERBROK") ? bllBase.Double(objRw["NNEWMAXORDERBROK"]) : 0.0),
					NOLDSTARTRS = (objCCodeSchm.Columns.Contains("NOLDSTARTRS") ? bllBase.Double(objRw["NOLDSTARTRS"]) : 0.0),
					NNEWSTARTRS = (objCCodeSchm.Columns.Contains("NNEWSTARTRS") ? bllBase.Double(objRw["NNEWSTARTRS"]) : 0.0),
					NOLDENDRS = (objCCodeSchm.Columns.Contains("NOLDENDRS") ? bllBase.Double(objRw["NOLDENDRS"]) : 0.0),
					NNEWENDRS = (objCCodeSchm.Columns.Contains("NNEWENDRS") ? bllBase.Double(objRw["NNEWENDRS"]) : 0.0),
					NOLDBROKRATE = (objCCodeSchm.Columns.Contains("NOLDBROKRATE") ? bllBase.Double(objRw["NOLDBROKRATE"]) : 0.0),
					NNEWBROKRATE = (objCCodeSchm.Columns.Contains("NNEWBROKRATE") ? bllBase.Double(objRw["NNEWBROKRATE"]) : 0.0),
					COLDBROKRS = (objCCodeSchm.Columns.Contains("COLDBROKRS") ? bllBase.String(objRw["COLDBROKRS"], true) : ""),
					CNEWBROKRS = (objCCodeSchm.Columns.Contains("CNEWBROKRS") ? bllBase.String(objRw["CNEWBROKRS"], true) : ""),
					NOLDDBROKRATE = (objCCodeSchm.Columns.Contains("NOLDDBROKRATE") ? bllBase.Double(objRw["NOLDDBROKRATE"]) : 0.0),
					NNEWDBROKRATE = (objCCodeSchm.Columns.Contains("NNEWDBROKRATE") ? bllBase.Double(objRw["NNEWDBROKRATE"]) : 0.0),
					COLDDBROKRS = (objCCodeSchm.Columns.Contains("COLDDBROKRS") ? bllBase.String(objRw["COLDDBROKRS"], true) : ""),
					CNEWDBROKRS = (objCCodeSchm.Columns.Contains("CNEWDBROKRS") ? bllBase.String(objRw["CNEWDBROKRS"], true) : ""),
					CMODULE = (objCCodeSchm.Columns.Contains("CMODULE") ? bllBase.String(objRw["CMODULE"], true) : ""),
					DMASTERMODDATE = bllBase.DateTime(objRw["DMASTERMODDATE"]),
					CMASTERUSERNAME = (objCCodeSchm.Columns.Contains("CMASTERUSERNAME") ? bllBase.String(objRw["CMASTERUSERNAME"], true) : ""),
					CMASTERMACHINEIP = (objCCodeSchm.Columns.Contains("CMASTERMACHINEIP") ? bllBase.String(objRw["CMASTERMACHINEIP"], true) : ""),
					DDETAILMODDATE = bllBase.DateTime(objRw["DDETAILMODDATE"]),
					CDETAILUSERNAME = (objCCodeSchm.Columns.Contains("CDETAILUSERNAME") ? bllBase.String(objRw["CDETAILUSERNAME"], true) : ""),
					CDETAILMACHINEIP = (objCCodeSchm.Columns.Contains("CDETAILMACHINEIP") ? bllBase.String(objRw["CDETAILMACHINEIP"], true) : "")
				});
			}
			catch (Exception ex)
			{
				// Same log tag as the code-history method, so entries from the two methods cannot
				// be told apart by tag.
				bllBase.WriteErrorLog(ex, "AuditAC_GenST");
			}
			// An empty list here can mean either an empty table or a failure that happened on the
			// first row.
			return list;
		}
	}
}
