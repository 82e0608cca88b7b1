/*
 * Turns rows read from a DataTable into single audit model objects: one for a cash or bank voucher
 * entry and one for a client depository account change, which holds paired old and new values per
 * field. Each method checks that the table holds rows, projects the first row through a LINQ query
 * and returns the result, or else returns an object with default values. Cell values go through
 * the bllBase conversion helpers by column name, and the column names come from enmColumnNames
 * members via ToString. The two methods share no state and need no call order.
 */
using BLL;
using Model;
using System;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace BLL
{
    public partial class bllAuditAcGeneralDtls: BllDisposable
    {
        #region BllMethod

        /// <summary>
        /// Builds an AuditCashBkAddSC from the first row of the table. The caller always gets an
        /// object back, never null, so it cannot tell an empty result from a row whose values
        /// convert to defaults unless it checks the table itself. Columns are looked up by the text
        /// of enmColumnNames members, so a renamed enum member changes which column is read.
        /// </summary>
        public AuditCashBkAddSC BLLAuditCashBkAdd(DataTable dt)
        {
            // This default instance is what gets returned when the table is null or has no rows.
            // In that case every property keeps whatever the AuditCashBkAddSC constructor gives
            // it.
            AuditCashBkAddSC Obj = new AuditCashBkAddSC();
            // The null check comes first, so the Rows access never runs on a null table. A table
            // with columns but zero rows skips the mapping and takes the same default path as
            // null.
            if (dt != null && dt.Rows.Count > 0)
            {
                // The query is only run by First(), which stops after projecting one element. So
                // with a three-row table only row 0 is converted, and rows 1 and 2 are never read
                // or converted. The Rows.Count guard above means First() always has an element to
                // return here.
                Obj = (from DataRow dr in dt.AsEnumerable()
                       select new AuditCashBkAddSC()
                       {
                           // Both date fields, this one and DENTRYDATE, are read without a
                           // Columns.Contains check, so the table must have both columns, because
                           // indexing a DataRow by a missing column name throws. Every other field
                           // is guarded. A missing column gives "" for strings and 0 for numbers.
                           // For example, a table without CCHEQUENUMBER yields CCHEQUENUMBER = "".
                           // The product code, import source and cash/bank type are read as
                           // Double. The rest are strings passed through bllBase.String with its
                           // second argument set to true.
                           DVOUCHERDT = bllBase.DateTime(dr[enmColumnNames.DVOUCHERDT.ToString()]),
                           CVOUCHERNO = dt.Columns.Contains(enmColumnNames.CVOUCHERNO.ToString()) ? bllBase.String(dr[enmColumnNames.CVOUCHERNO.ToString()], true) : "",
                           CBANKCODE = dt.Columns.Contains(enmColumnNames.CBANKCODE.ToString()) ? bllBase.String(dr[enmColumnNames.CBANKCODE.ToString()], true) : "",
                           CEXCHANGE = dt.Columns.Contains(enmColumnNames.CEXCHANGE.ToString()) ? bllBase.String(dr[enmColumnNames.CEXCHANGE.ToString()], true) : "",
                           CBRANCHCODE = dt.Columns.Contains(enmColumnNames.CBRANCHCODE.ToString()) ? bllBase.String(dr[enmColumnNames.CBRANCHCODE.ToString()], true) : "",
                           NPRODUCTCODE = dt.Columns.Contains(enmColumnNames.NPRODUCTCODE.ToString()) ? bllBase.Double(dr[enmColumnNames.NPRODUCTCODE.ToString()]) : 0,
                           CCLIENTCODE = dt.Columns.Contains(enmColumnNames.CCLIENTCODE.ToString()) ? bllBase.String(dr[enmColumnNames.CCLIENTCODE.ToString()], true) : "",
                           CCLIENTNAME = dt.Columns.Contains(enmColumnNames.CCLIENTNAME.ToString()) ? bllBase.String(dr[enmColumnNames.CCLIENTNAME.ToString()], true) : "",
                           CCRDR = dt.Columns.Contains(enmColumnNames.CCRDR.ToString()) ? bllBase.String(dr[enmColumnNames.CCRDR.ToString()], true) : "",
                           NDEBIT = dt.Columns.Contains(enmColumnNames.NDEBIT.ToString()) ? bllBase.Double(dr[enmColumnNames.NDEBIT.ToString()]) : 0,
                           NCREDIT = dt.Columns.Contains(enmColumnNames.NCREDIT.ToString()) ? bllBase.Double(dr[enmColumnNames.NCREDIT.ToString()]) : 0,
                           CCLIENTBANKNAME = dt.Columns.Contains(enmColumnNames.CCLIENTBANKNAME.ToString()) ? bllBase.String(dr[enmColumnNames.CCLIENTBANKNAME.ToString()], true) : "",
                           CACNUMBER = dt.Columns.Contains(enmColumnNames.CACNUMBER.ToString()) ? bllBase.String(dr[enmColumnNames.CACNUMBER.ToString()], true) : "",
                           CCHEQUENUMBER = dt.Columns.Contains(enmColumnNames.CCHEQUENUMBER.ToString()) ? bllBase.String(dr[enmColumnNames.CCHEQUENUMBER.ToString()], true) : "",
                           CDESCRIPTION1 = dt.Columns.Contains(enmColumnNames.CDESCRIPTION1.ToString()) ? bllBase.String(dr[enmColumnNames.CDESCRIPTION1.ToString()], true) : "",
                           CDESCRIPTION2 = dt.Columns.Contains(enmColumnNames.CDESCRIPTION2.ToString()) ? bllBase.String(dr[enmColumnNames.CDESCRIPTION2.ToString()], true) : "",
                           CDESCRIPTION3 = dt.Columns.Contains(enmColumnNames.CDESCRIPTION3.ToString()) ? bllBase.String(dr[enmColumnNames.CDESCRIPTION3.ToString()], true) : "",
                           CDESCRIPTION4 = dt.Columns.Contains(enmColumnNames.CDESCRIPTION4.ToString()) ? bllBase.String(dr[enmColumnNames.CDESCRIPTION4.ToString()], true) : "",
                           CRECEIVEDBRANCHCODE = dt.Columns.Contains(enmColumnNames.CRECEIVEDBRANCHCODE.ToString()) ? bllBase.String(dr[enmColumnNames.CRECEIVEDBRANCHCODE.ToString()], true) : "",
                           NIMPORTFROM = dt.Columns.Contains(enmColumnNames.NIMPORTFROM.ToString()) ? bllBase.Double(dr[enmColumnNames.NIMPORTFROM.ToString()]) : 0,
                           DENTRYDATE = bllBase.DateTime(dr[enmColumnNames.DENTRYDATE.ToString()]),
                           COPERATOR = dt.Columns.Contains(enmColumnNames.COPERATOR.ToString()) ? bllBase.String(dr[enmColumnNames.COPERATOR.ToString()], true) : "",
                           NCASHBANKTYPE = dt.Columns.Contains(enmColumnNames.NCASHBANKTYPE.ToString()) ? bllBase.Double(dr[enmColumnNames.NCASHBANKTYPE.ToString()]) : 0
                       }).First();

            }
            // Returns either the mapped first row or the default instance from the start of the
            // method.
            return Obj;
        }

        /// <summary>
        /// Builds an AuditClDpAccountSC from the first row of the table. Most fields come in
        /// old/new pairs, so each pair shows one attribute as it was before a change and as it was
        /// after. It follows the same null, empty and first-row-only rules as BLLAuditCashBkAdd,
        /// and the caller likewise always gets a non-null object.
        /// </summary>
        public AuditClDpAccountSC BLLClDpAccount(DataTable dt)
        {
            // Returned unchanged when the table is null or empty. Its property values are then the
            // constructor defaults of AuditClDpAccountSC.
            AuditClDpAccountSC Obj = new AuditClDpAccountSC();
            // Checking for null before Rows.Count means the Rows access never runs on a null
            // table. An empty table is treated the same as a null one.
            if (dt != null && dt.Rows.Count > 0)
            {
                // As in the cash/bank mapping, First() ends enumeration after the first row, so
                // any further rows in the table are ignored. The row-count guard ensures First()
                // does not run on an empty sequence.
                Obj = (from DataRow dr in dt.AsEnumerable()
                       select new AuditClDpAccountSC()
                       {
                           // Guarded string columns fall back to "" when absent. The SPICE POA,
                           // confirmation-letter and DP transaction-number pairs are read with
                           // bllBase.Int32 and fall back to 0, while the product code pair uses
                           // bllBase.Double. Three date fields are read with no Columns.Contains
                           // check: DOLDDPIDCREATIONDATE, DNEWDPIDCREATIONDATE and DMODDATE. Any
                           // table passed in must therefore contain those columns. The two DDPI
                           // flag fields at the end use BLLConverter.GetString, which takes the
                           // whole row and the column name instead of a cell value, and they have
                           // no Contains check around them.
                           CCLIENTCODE = dt.Columns.Contains(enmColumnNames.CCLIENTCODE.ToString()) ? bllBase.String(dr[enmColumnNames.CCLIENTCODE.ToString()], true) : "",
                           CCLIENTNAME = dt.Columns.Contains(enmColumnNames.CCLIENTNAME.ToString()) ? bllBase.String(dr[enmColumnNames.CCLIENTNAME.ToString()], true) : "",
                           COLDCLIENTDPCODE = dt.Columns.Contains(enmColumnNames.COLDCLIENTDPCODE.ToString()) ? bllBase.String(dr[enmColumnNames.COLDCLIENTDPCODE.ToString()], true) : "",
                           CNEWCLIENTDPCODE = dt.Columns.Contains(enmColumnNames.CNEWCLIENTDPCODE.ToString()) ? bllBase.String(dr[enmColumnNames.CNEWCLIENTDPCODE.ToString()], true) : "",
                           COLDCLIENTDPID = dt.Columns.Contains(enmColumnNames.COLDCLIENTDPID.ToString()) ? bllBase.String(dr[enmColumnNames.COLDCLIENTDPID.ToString()], true) : "",
                           CNEWCLIENTDPID = dt.Columns.Contains(enmColumnNames.CNEWCLIENTDPID.ToString()) ? bllBase.String(dr[enmColumnNames.CNEWCLIENTDPID.ToString()], true) : "",
                           COLDBENIFICIARYACCTNAME = dt.Columns.Contains(enmColumnNames.COLDBENIFICIARYACCTNAME.ToString()) ? bllBase.String(dr[enmColumnNames.COLDBENIFICIARYACCTNAME.ToString()], true) : "",
                           CNEWBENIFICIARYACCTNAME = dt.Columns.Contains(enmColumnNames.CNEWBENIFICIARYACCTNAME.ToString()) ? bllBase.String(dr[enmColumnNames.CNEWBENIFICIARYACCTNAME.ToString()], true) : "",
                           COLDDEFAULTACCOUNT = dt.Columns.Contains(enmColumnNames.COLDDEFAULTACCOUNT.ToString()) ? bllBase.String(dr[enmColumnNames.COLDDEFAULTACCOUNT.ToString()], true) : "",
                           CNEWDEFAULTACCOUNT = dt.Columns.Contains(enmColumnNames.CNEWDEFAULTACCOUNT.ToString()) ? bllBase.String(dr[enmColumnNames.CNEWDEFAULTACCOUNT.ToString()], true) : "",
                           COLDEXCHCODE = dt.Columns.Contains(enmColumnNames.COLDEXCHCODE.ToString()) ? bllBase.String(dr[enmColumnNames.COLDEXCHCODE.ToString()], true) : "",
                           CNEWEXCHCODE = dt.Columns.Contains(enmColumnNames.CNEWEXCHCODE.ToString()) ? bllBase.String(dr[enmColumnNames.CNEWEXCHCODE.ToString()], true) : "",
                           COLDFIRMBENIFICIARYACCT = dt.Columns.Contains(enmColumnNames.COLDFIRMBENIFICIARYACCT.ToString()) ? bllBase.String(dr[enmColumnNames.COLDFIRMBENIFICIARYACCT.ToString()], true) : "",
                           CNEWFIRMBENIFICIARYACCT = dt.Columns.Contains(enmColumnNames.CNEWFIRMBENIFICIARYACCT.ToString()) ? bllBase.String(dr[enmColumnNames.CNEWFIRMBENIFICIARYACCT.ToString()], true) : "",
                           COLDPOWEROFATTORNEY = dt.Columns.Contains(enmColumnNames.COLDPOWEROFATTORNEY.ToString()) ? bllBase.String(dr[enmColumnNames.COLDPOWEROFATTORNEY.ToString()], true) : "",
                           CNEWPOWEROFATTORNEY = dt.Columns.Contains(enmColumnNames.CNEWPOWEROFATTORNEY.ToString()) ? bllBase.String(dr[enmColumnNames.CNEWPOWEROFATTORNEY.ToString()], true) : "",
                           COLDRESTRICTOUTGOING = dt.Columns.Contains(enmColumnNames.COLDRESTRICTOUTGOING.ToString()) ? bllBase.String(dr[enmColumnNames.COLDRESTRICTOUTGOING.ToString()], true) : "",
                           CNEWRESTRICTOUTGOING = dt.Columns.Contains(enmColumnNames.CNEWRESTRICTOUTGOING.ToString()) ? bllBase.String(dr[enmColumnNames.CNEWRESTRICTOUTGOING.ToString()], true) : "",
                           COLDPRODUCTDESCRIPTION = dt.Columns.Contains(enmColumnNames.COLDPRODUCTDESCRIPTION.ToString()) ? bllBase.String(dr[enmColumnNames.COLDPRODUCTDESCRIPTION.ToString()], true) : "",
                           CNEWPRODUCTDESCRIPTION = dt.Columns.Contains(enmColumnNames.CNEWPRODUCTDESCRIPTION.ToString()) ? bllBase.String(dr[enmColumnNames.CNEWPRODUCTDESCRIPTION.ToString()], true) : "",
                           COLDMARGINBENEFIT = dt.Columns.Contains(enmColumnNames.COLDMARGINBENEFIT.ToString()) ? bllBase.String(dr[enmColumnNames.COLDMARGINBENEFIT.ToString()], true) : "",
                           CNEWMARGINBENEFIT = dt.Columns.Contains(enmColumnNames.CNEWMARGINBENEFIT.ToString()) ? bllBase.String(dr[enmColumnNames.CNEWMARGINBENEFIT.ToString()], true) : "",
                           NOLDPRODUCTCODE = dt.Columns.Contains(enmColumnNames.NOLDPRODUCTCODE.ToString()) ? bllBase.Double(dr[enmColumnNames.NOLDPRODUCTCODE.ToString()]) : 0,
                           NNEWPRODUCTCODE = dt.Columns.Contains(enmColumnNames.NNEWPRODUCTCODE.ToString()) ? bllBase.Double(dr[enmColumnNames.NNEWPRODUCTCODE.ToString()]) : 0,
                           NOLDSPICEPOA = dt.Columns.Contains(enmColumnNames.NOLDSPICEPOA.ToString()) ? bllBase.Int32(dr[enmColumnNames.NOLDSPICEPOA.ToString()]) : 0,
                           NNEWSPICEPOA = dt.Columns.Contains(enmColumnNames.NNEWSPICEPOA.ToString()) ? bllBase.Int32(dr[enmColumnNames.NNEWSPICEPOA.ToString()]) : 0,
                           COLDWMSFLAG = dt.Columns.Contains(enmColumnNames.COLDWMSFLAG.ToString()) ? bllBase.String(dr[enmColumnNames.COLDWMSFLAG.ToString()], true) : "",
                           CNEWWMSFLAG = dt.Columns.Contains(enmColumnNames.CNEWWMSFLAG.ToString()) ? bllBase.String(dr[enmColumnNames.CNEWWMSFLAG.ToString()], true) : "",
                           DOLDDPIDCREATIONDATE = bllBase.DateTime(dr[enmColumnNames.DOLDDPIDCREATIONDATE.ToString()]),
                           DNEWDPIDCREATIONDATE = bllBase.DateTime(dr[enmColumnNames.DNEWDPIDCREATIONDATE.ToString()]),
                           NOLDCONFIRMATIONLETTERRECEIVED = dt.Columns.Contains(enmColumnNames.NOLDCONFIRMATIONLETTERRECEIVED.ToString()) ? bllBase.Int32(dr[enmColumnNames.NOLDCONFIRMATIONLETTERRECEIVED.ToString()]) : 0,
                           NNEWCONFIRMATIONLETTERRECEIVED = dt.Columns.Contains(enmColumnNames.NNEWCONFIRMATIONLETTERRECEIVED.ToString()) ? bllBase.Int32(dr[enmColumnNames.NNEWCONFIRMATIONLETTERRECEIVED.ToString()]) : 0,
                           COLDCONFIRMATIONRECEIVEDBY = dt.Columns.Contains(enmColumnNames.COLDCONFIRMATIONRECEIVEDBY.ToString()) ? bllBase.String(dr[enmColumnNames.COLDCONFIRMATIONRECEIVEDBY.ToString()], true) : "",
                           CNEWCONFIRMATIONRECEIVEDBY = dt.Columns.Contains(enmColumnNames.CNEWCONFIRMATIONRECEIVEDBY.ToString()) ? bllBase.String(dr[enmColumnNames.CNEWCONFIRMATIONRECEIVEDBY.ToString()], true) : "",
                           NOLDDPTRANSACTIONNO = dt.Columns.Contains(enmColumnNames.NOLDDPTRANSACTIONNO.ToString()) ? bllBase.Int32(dr[enmColumnNames.NOLDDPTRANSACTIONNO.ToString()]) : 0,
                           NNEWDPTRANSACTIONNO = dt.Columns.Contains(enmColumnNames.NNEWDPTRANSACTIONNO.ToString()) ? bllBase.Int32(dr[enmColumnNames.NNEWDPTRANSACTIONNO.ToString()]) : 0,
                           COLDDPIDCREATEDBY = dt.Columns.Contains(enmColumnNames.COLDDPIDCREATEDBY.ToString()) ? bllBase.String(dr[enmColumnNames.COLDDPIDCREATEDBY.ToString()], true) : "",
                           CNEWDPIDCREATEDBY = dt.Columns.Contains(enmColumnNames.CNEWDPIDCREATEDBY.ToString()) ? bllBase.String(dr[enmColumnNames.CNEWDPIDCREATEDBY.ToString()], true) : "",
                           CMODULE = dt.Columns.Contains(enmColumnNames.CMODULE.ToString()) ? bllBase.String(dr[enmColumnNames.CMODULE.ToString()], true) : "",
                           CINTERNALACTION = dt.Columns.Contains(enmColumnNames.CINTERNALACTION.ToString()) ? bllBase.String(dr[enmColumnNames.CINTERNALACTION.ToString()], true) : "",
                           DMODDATE = bllBase.DateTime(dr[enmColumnNames.DMODDATE.ToString()]),
                           CLASTMODIFIEDBY = dt.Columns.Contains(enmColumnNames.CLASTMODIFIEDBY.ToString()) ? bllBase.String(dr[enmColumnNames.CLASTMODIFIEDBY.ToString()], true) : "",
                           COLDDDPIFLAG = BLLConverter.GetString(dr, enmColumnNames.COLDDDPIFLAG.ToString()),
                           CNEWDDPIFLAG = BLLConverter.GetString(dr, enmColumnNames.CNEWDDPIFLAG.ToString())
                       }).First();

            }
            // Hands back either the first-row mapping or the default instance.
            return Obj;
        }
    }
    #endregion BllMethod
}
