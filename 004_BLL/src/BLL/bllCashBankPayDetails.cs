/*
 * Serves the cash, bank and journal voucher screens: it loads lookup lists and saved vouchers from
 * the database, checks the party and date on a voucher, and posts vouchers through the data layer.
 * Each query is built as SQL text, with user-supplied strings passed through SqlLiteral, and run
 * on a fresh dalLDClassLibrary made from the current user; the resulting DataTables are mapped
 * into model lists. Those lists are serialised and compressed by Compressor into the clsZipFile
 * that most public methods return. CheckCheckerMaker is shared by the add, edit and lookup paths
 * to keep voucher dates in order and within the user's back-dating limits. The current user's firm
 * number, user name and year scope nearly every query.
 */
using DAL;
using Model;
using System.Collections.Generic;
using System;
using System.Windows.Forms;
using System.IO;
using System.Linq;
using System.Data;
using System.Globalization;

namespace BLL
{
    /// <summary>
    /// Business-layer entry point for cash/bank and journal vouchers. It holds no state beyond the
    /// current user. Every public method opens its own data-layer objects, so calls are independent
    /// of each other and may come in any order. Disposal of DataTables and lists goes through the
    /// DisposeDataTable and DisposeGenericList helpers inherited from BllDisposable.
    /// </summary>
    public class bllCashBankPayDetails : BllDisposable
    {
        /// <summary>
        /// The user object passed here is kept for the life of the instance. Every DAL object and
        /// every firm, user and year filter below is built from it, so it must not be null before
        /// any method is called.
        /// </summary>
        public bllCashBankPayDetails(Model.modUser vCurrUserObj)
        {
            this.CurrUserObj = vCurrUserObj;
        }
        #region CurrUser
        /// <summary>
        /// Private holder for the current user. It is read for FirmNumber, UserName, FinancialYear
        /// and the OleClass flag, which decide both the query filters and which validation rules
        /// apply.
        /// </summary>
        private Model.modUser CurrUserObj { get; set; }
        #endregion
        /// <summary>
        /// Doubles each single quote so a value can sit inside a '...' SQL string literal without
        /// ending it early. For example, O'Neil becomes O''Neil. A null input returns null, and
        /// concatenating that null into the query text adds nothing.
        /// </summary>
        private static string SqlLiteral(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
        /// <summary>
        /// Builds the personal-balance payload for one client. Two data-layer reads, mode 1 and
        /// mode 2, are each mapped by a different filler, and the two lists are packed into one
        /// compressed container.
        /// </summary>
        public Model.clsZipFile Personalbalance(string vClientCode)
        {
            System.Data.DataTable dt = null;

            DAL.dalLDClassLibrary da = new DAL.dalLDClassLibrary(this.CurrUserObj);
            // Mode 1 goes through the exchange-balance filler and mode 2 through the firm-balance
            // filler. A second DAL instance is created for the second read rather than reusing the
            // first.
            dt = da.Personalbalance(vClientCode, 1);
            List<Model.PersonalBalGrid> PersonalBalance = bllCommon.FillExchPersonalBalSC(dt);
            da = new DAL.dalLDClassLibrary(this.CurrUserObj);
            dt = da.Personalbalance(vClientCode, 2);
            List<Model.PersonalBalGrid> PersonalBalance2 = bllCommon.FillFirmPersonalBalSC(dt);
            List<Model.ListContainer> mcologList = new List<Model.ListContainer>();

            // The exchange list is added first and the firm list second. Each list's place in the
            // container follows this argument order, so swapping the arguments swaps the two
            // results for whatever reads them.
            mcologList = Compressor.AddCollection(Compressor.ExeByte<System.Collections.Generic.List<Model.PersonalBalGrid>>(PersonalBalance, ""), Compressor.ExeByte<System.Collections.Generic.List<Model.PersonalBalGrid>>(PersonalBalance2, ""));
            var retVal = Compressor.Execute<List<Model.ListContainer>>(mcologList, true, false, "");
            DisposeDataTable(ref dt);
            this.DisposeGenericList(ref PersonalBalance);
            this.DisposeGenericList(ref PersonalBalance2);
            this.DisposeGenericList(ref mcologList);
            return retVal;

        }
        /// <summary>
        /// Loads a saved cash/bank voucher for editing or viewing. First it confirms that the
        /// voucher exists and enforces the add/date rules. Next it reads the contra side when one
        /// is flagged. It then loads the full line set and attaches any uploaded document.
        /// vVoucherNO must be at least two characters long, because its first one or two characters
        /// pick the series and the type. tcfinyear must be at least four characters long, because
        /// its first four are matched against CDATE.
        /// </summary>
        public Model.clsZipFile getCashBankEdit(string vVoucherNO, string Mode, string tcfinyear, out string vCBDetail, out string ContraDetail, out string CheckerMaker, string tcPreFinYear = "")
        {
            string lcsql = string.Empty;
            CheckerMaker = string.Empty;
            vCBDetail = string.Empty;
            short TNEWCHEQUE = 0;
            ContraDetail = string.Empty;

            // This first query only establishes that the voucher exists and collects header
            // values. Its rows are limited to accounts listed in CASHBANK for the firm, to source
            // CB, to the serial taken from the voucher's first character, and to the year.
            lcsql = "SELECT ADDLTAXPERC,ADDLTAXAMT,TNEWCHEQUE,NWORKINGSERIESNO,NVOUCHERDATE,CINVOICENO,NNARRATCODE ,CNARRATION,NBILLAMOUNT,NSERVICETAX,NEDUCESS, NHEDUCESS,CSTAX,NCHGOTAMT,CSURCHARGEDRCR,temptrans.CCHEQUENO ";
            lcsql = lcsql + ",TEMPTRANS.NTRANSACTIONCODE,CEFFECT, cmydesc,CREFTYPE,NREFNO,NYYEAR,cbankachead,cbankscheme,NREFVRNO,cbranchcode,nrecpaydocnumber,CBRANCHNAME, ";
            lcsql = lcsql + " NWORKINGSERIESNO, CVOUCHERTYPE, CBANKNARRAT + (CASE WHEN LTRIM(RTRIM(ISNULL(CNARRAT2,'')))<>'' AND CNARRAT2 IS NOT NULL THEN CHAR(13) + " + "CHAR(10)  ELSE '' END) + ISNULL(CNARRAT2,'') CBANKNARRAT, ";
            lcsql = lcsql + " CMESSAGE,CSEARCHDRCR,CTOSERIES,CFROMSERIES,CCHEQUENO,CHEQUEDATE,CDRCR,NAMOUNT  ";
            lcsql = lcsql + ",BRANCHMAST.CBANKCODE AS CBNKCODE, BANKMASTER.CBANKNAME AS CBNKNAME, TEMPTRANS.CACCODE, ledger.CACNAME ";
            lcsql = lcsql + ", TEMPTRANS.CBANKCODE, TEMPTRANS.CBANKBRANCH, TEMPMAIN.CVOUCHERNUMBER FROM (";
            lcsql = lcsql + "temptrans LEFT OUTER JOIN BANKMASTER ON TEMPTRANS.CBANKCODE = BANKMASTER.CBANKCODE) ";
            lcsql = lcsql + " LEFT OUTER JOIN BRANCHMAST ON BANKMASTER.CBANKCODE = BRANCHMAST.CBANKCODE AND  TEMPTRANS.CBANKBRANCH = BRANCHMAST.CBRANCHNAME ";
            lcsql = lcsql + " LEFT OUTER JOIN LEDGER ON TEMPTRANS.CACCODE = LEDGER.CACCODE LEFT OUTER JOIN ";
            lcsql = lcsql + "temptran ON TEMPTRAN.CVOUCHERNUMBER = TEMPTRANS.CVOUCHERNUMBER INNER JOIN ";
            lcsql = lcsql + "TEMPMAIN ON TEMPTRANS.CVOUCHERNUMBER = TEMPMAIN.CVOUCHERNUMBER WHERE ";
            // CURRUSER is compared after trimming, so stored padding does not stop a match with
            // the firm number.
            lcsql = lcsql + " (LTRIM(RTRIM(TEMPTRANS.CACCODE)) IN (SELECT CACCODE FROM CASHBANK WHERE LTRIM(RTRIM(CURRUSER))=" + "'" + this.CurrUserObj.FirmNumber + "')) ";
            lcsql = lcsql + "AND CSOURCE='CB' AND TEMPTRAN.CVOUCHERNUMBER='" + SqlLiteral(vVoucherNO) + "' and temptran.cserial = '" + SqlLiteral(vVoucherNO.Substring(0, 1)) + "' AND LEFT(CDATE,4)='" + SqlLiteral(tcfinyear.Substring(0, 4)) + "' " + " order by NSERIESORDER";
            var vdal = new DAL.dalLDClassLibrary(this.CurrUserObj);
            System.Data.DataTable objDt = vdal.LD_DataTable(lcsql);
            string User = string.Empty;
            if (objDt != null && objDt.Rows.Count > 0)
            {
                // In ADD mode, a positive ChkCount on the first row stops the load before any out
                // parameter is filled past its empty default.
                if (Mode == "ADD" && System.Convert.ToInt32(objDt.Rows[0]["ChkCount"].ToString()) > 0)
                {
                    throw new Exception("This Voucher is Already Edited In Tablet/Mobile Use DataBase edit Option !");
                }
                vCBDetail = objDt.Rows[0][0].ToString();
                // The direct (short) cast unboxes the cell. It succeeds only when the column
                // arrives as a 16-bit integer; any other numeric type throws InvalidCastException.
                TNEWCHEQUE = (short)objDt.Rows[0][2];

                User = objDt.Rows[0]["UserCode"].ToString().Trim();
                // Only the exceptions raised by CheckCheckerMaker matter here, because its
                // returned date is discarded. The first two characters of the voucher number are
                // passed as the voucher type, for example "CP".
                CheckCheckerMaker(objDt.Rows[0]["NVOUCHERDATE"].ToString(), vVoucherNO.Substring(0, 2), Mode);
                if (objDt.Rows[0]["ContraDet"].ToString() == "Y")
                {
                    // The contra half of the voucher lives under the opposite serial. A number
                    // starting with "D" is looked up under "C", and any other first character is
                    // looked up under "D". Only the first column of that lookup's first row is
                    // returned, in ContraDetail.
                    var efromSeries = vVoucherNO.Substring(0, 1) == "D" ? "C" : "D";
                    lcsql = "SELECT ADDLTAXPERC,ADDLTAXAMT,TNEWCHEQUE,NWORKINGSERIESNO,NVOUCHERDATE,CINVOICENO,NNARRATCODE ,CNARRATION,NBILLAMOUNT,NSERVICETAX,NEDUCESS, NHEDUCESS,CSTAX,NCHGOTAMT,CSURCHARGEDRCR,temptrans.CCHEQUENO ";
                    lcsql = lcsql + " ,TEMPTRANS.NTRANSACTIONCODE,CEFFECT, cmydesc,CREFTYPE,NREFNO,NYYEAR,cbankachead,cbankscheme,NREFVRNO,cbranchcode,nrecpaydocnumber,CBRANCHNAME, ";
                    lcsql = lcsql + " NWORKINGSERIESNO, CVOUCHERTYPE, CBANKNARRAT + (CASE WHEN LTRIM(RTRIM(ISNULL(CNARRAT2,'')))<>'' AND CNARRAT2 IS NOT NULL THEN CHAR(13) + " + "CHAR(10)  ELSE '' END) + ISNULL(CNARRAT2,'') CBANKNARRAT, ";
                    lcsql = lcsql + " CMESSAGE,CSEARCHDRCR,CTOSERIES,CFROMSERIES,CCHEQUENO,CHEQUEDATE,CDRCR,NAMOUNT  ";
                    lcsql = lcsql + ",BRANCHMAST.CBANKCODE AS CBNKCODE, BANKMASTER.CBANKNAME AS CBNKNAME, TEMPTRANS.CACCODE, ledger.CACNAME ";
                    lcsql = lcsql + ", TEMPTRANS.CBANKCODE, TEMPTRANS.CBANKBRANCH, TEMPMAIN.CVOUCHERNUMBER FROM (temptrans LEFT OUTER JOIN BANKMASTER ON TEMPTRANS.CBANKCODE = BANKMASTER.CBANKCODE) ";
                    lcsql = lcsql + " LEFT OUTER JOIN BRANCHMAST ON BANKMASTER.CBANKCODE = BRANCHMAST.CBANKCODE AND  TEMPTRANS.CBANKBRANCH = BRANCHMAST.CBRANCHNAME ";
                    lcsql = lcsql + " LEFT OUTER JOIN LEDGER ON TEMPTRANS.CACCODE = LEDGER.CACCODE LEFT OUTER JOIN temptran ON TEMPTRAN.CVOUCHERNUMBER = TEMPTRANS.CVOUCHERNUMBER INNER JOIN TEMPMAIN ON TEMPTRANS.CVOUCHERNUMBER = TEMPMAIN.CVOUCHERNUMBER WHERE ";
                    lcsql = lcsql + " (LTRIM(RTRIM(TEMPTRANS.CACCODE)) IN (SELECT CACCODE FROM CASHBANK WHERE LTRIM(RTRIM(CURRUSER))=" + "'" + this.CurrUserObj.FirmNumber + "')) ";
                    lcsql = lcsql + "AND CSOURCE='CB' AND TEMPTRAN.CVOUCHERNUMBER='" + SqlLiteral(vVoucherNO) + "' and temptran.cserial = '" + efromSeries + "' AND LEFT(CDATE,4)='" + SqlLiteral(tcfinyear.Substring(0, 4)) + "' " + " order by NSERIESORDER";
                    vdal = new DAL.dalLDClassLibrary(this.CurrUserObj);
                    objDt = vdal.LD_DataTable(lcsql);
                    if (objDt != null && objDt.Rows.Count > 0)
                        ContraDetail = objDt.Rows[0][0].ToString();
                }
            }
            else
            {
                // Reached when the existence query returns no rows. All out parameters have
                // already been set to empty strings, so the caller gets only this exception.
                throw new Exception("Invalid Cash/Bank Voucher Number...Please Valid Number");
            }

            // Both branches load the same columns plus PARTICULARS. The "C" series takes every
            // matching line. The other series also drops lines whose CUTRNUMBER is '000000'.
            if (vVoucherNO.Substring(0, 1) == "C")
            {
                lcsql = "SELECT PARTICULARS,ADDLTAXPERC,ADDLTAXAMT,TNEWCHEQUE,NWORKINGSERIESNO,NVOUCHERDATE,CINVOICENO,NNARRATCODE ,CNARRATION,NBILLAMOUNT,NSERVICETAX,NEDUCESS, NHEDUCESS,CSTAX,NCHGOTAMT,CSURCHARGEDRCR,temptrans.CCHEQUENO ";
                lcsql = lcsql + ",TEMPTRANS.NTRANSACTIONCODE,CEFFECT, cmydesc,CREFTYPE,NREFNO,NYYEAR,cbankachead,cbankscheme,NREFVRNO,cbranchcode,nrecpaydocnumber,CBRANCHNAME, ";
                lcsql = lcsql + " NWORKINGSERIESNO, CVOUCHERTYPE, CBANKNARRAT + (CASE WHEN LTRIM(RTRIM(ISNULL(CNARRAT2,'')))<>'' AND CNARRAT2 IS NOT NULL THEN CHAR(13) + " + "CHAR(10)  ELSE '' END) + ISNULL(CNARRAT2,'') CBANKNARRAT, ";
                lcsql = lcsql + " CMESSAGE,CSEARCHDRCR,CTOSERIES,CFROMSERIES,CCHEQUENO,CHEQUEDATE,CDRCR,NAMOUNT  ";
                lcsql = lcsql + ",BRANCHMAST.CBANKCODE AS CBNKCODE, BANKMASTER.CBANKNAME AS CBNKNAME, TEMPTRANS.CACCODE, ledger.CACNAME ";
                lcsql = lcsql + ", TEMPTRANS.CBANKCODE, TEMPTRANS.CBANKBRANCH, TEMPMAIN.CVOUCHERNUMBER FROM (";
                lcsql = lcsql + "temptrans LEFT OUTER JOIN BANKMASTER ON TEMPTRANS.CBANKCODE = BANKMASTER.CBANKCODE) ";
                lcsql = lcsql + " LEFT OUTER JOIN BRANCHMAST ON BANKMASTER.CBANKCODE = BRANCHMAST.CBANKCODE AND  TEMPTRANS.CBANKBRANCH = BRANCHMAST.CBRANCHNAME ";
                lcsql = lcsql + " LEFT OUTER JOIN LEDGER ON TEMPTRANS.CACCODE = LEDGER.CACCODE LEFT OUTER JOIN ";
                lcsql = lcsql + "temptran ON TEMPTRAN.CVOUCHERNUMBER = TEMPTRANS.CVOUCHERNUMBER INNER JOIN ";
                lcsql = lcsql + "TEMPMAIN ON TEMPTRANS.CVOUCHERNUMBER = TEMPMAIN.CVOUCHERNUMBER WHERE ";
                lcsql = lcsql + " (LTRIM(RTRIM(TEMPTRANS.CACCODE)) IN (SELECT CACCODE FROM CASHBANK WHERE LTRIM(RTRIM(CURRUSER))=" + "'" + this.CurrUserObj.FirmNumber + "')) ";
                lcsql = lcsql + "AND CSOURCE='CB' AND TEMPTRAN.CVOUCHERNUMBER='" + SqlLiteral(vVoucherNO) + "' and temptran.cserial = '" + SqlLiteral(vVoucherNO.Substring(0, 1)) + "' AND LEFT(CDATE,4)='" + SqlLiteral(tcfinyear.Substring(0, 4)) + "' " + " order by NSERIESORDER";
            }
            else
            {
                lcsql = "SELECT PARTICULARS,ADDLTAXPERC,ADDLTAXAMT,TNEWCHEQUE,NWORKINGSERIESNO,NVOUCHERDATE,CINVOICENO,NNARRATCODE ,CNARRATION,NBILLAMOUNT,NSERVICETAX,NEDUCESS, NHEDUCESS,CSTAX,NCHGOTAMT,CSURCHARGEDRCR,temptrans.CCHEQUENO ";
                lcsql = lcsql + ",TEMPTRANS.NTRANSACTIONCODE,CEFFECT, cmydesc,CREFTYPE,NREFNO,NYYEAR,cbankachead,cbankscheme,NREFVRNO,cbranchcode,nrecpaydocnumber,CBRANCHNAME, ";
                lcsql = lcsql + " NWORKINGSERIESNO, CVOUCHERTYPE, CBANKNARRAT + (CASE WHEN LTRIM(RTRIM(ISNULL(CNARRAT2,'')))<>'' AND CNARRAT2 IS NOT NULL THEN CHAR(13) + " + "CHAR(10)  ELSE '' END) + ISNULL(CNARRAT2,'') CBANKNARRAT, ";
                lcsql = lcsql + " CMESSAGE,CSEARCHDRCR,CTOSERIES,CFROMSERIES,CCHEQUENO,CHEQUEDATE,CDRCR,NAMOUNT  ";
                lcsql = lcsql + ",BRANCHMAST.CBANKCODE AS CBNKCODE, BANKMASTER.CBANKNAME AS CBNKNAME, TEMPTRANS.CACCODE, ledger.CACNAME ";
                lcsql = lcsql + ", TEMPTRANS.CBANKCODE, TEMPTRANS.CBANKBRANCH, TEMPMAIN.CVOUCHERNUMBER FROM (";
                lcsql = lcsql + "temptrans LEFT OUTER JOIN BANKMASTER ON TEMPTRANS.CBANKCODE = BANKMASTER.CBANKCODE) ";
                lcsql = lcsql + " LEFT OUTER JOIN BRANCHMAST ON BANKMASTER.CBANKCODE = BRANCHMAST.CBANKCODE AND  TEMPTRANS.CBANKBRANCH = BRANCHMAST.CBRANCHNAME ";
                lcsql = lcsql + " LEFT OUTER JOIN LEDGER ON TEMPTRANS.CACCODE = LEDGER.CACCODE LEFT OUTER JOIN ";
                lcsql = lcsql + "temptran ON TEMPTRAN.CVOUCHERNUMBER = TEMPTRANS.CVOUCHERNUMBER INNER JOIN ";
                lcsql = lcsql + "TEMPMAIN ON TEMPTRANS.CVOUCHERNUMBER = TEMPMAIN.CVOUCHERNUMBER WHERE ";
                lcsql = lcsql + " (LTRIM(RTRIM(TEMPTRANS.CACCODE)) IN (SELECT CACCODE FROM CASHBANK WHERE LTRIM(RTRIM(CURRUSER))=" + "'" + this.CurrUserObj.FirmNumber + "')) ";
                lcsql = lcsql + "AND CSOURCE='CB' AND TEMPTRAN.CVOUCHERNUMBER='" + SqlLiteral(vVoucherNO) + "' and temptran.cserial = '" + SqlLiteral(vVoucherNO.Substring(0, 1)) + "' AND LEFT(CDATE,4)='" + SqlLiteral(tcfinyear.Substring(0, 4)) + "' " + "AND CUTRNUMBER <> '000000' order by NSERIESORDER";
            }

            vdal = new DAL.dalLDClassLibrary(this.CurrUserObj);
            objDt = vdal.LD_DataTable(lcsql);
            foreach (DataRow dr in objDt.Rows)
            {
                // When a line has both flags at "Y" and the voucher's user is not the current
                // user, a refusal message is stored in CheckerMaker. VIEW mode carries on with
                // that message in the out parameter; every other mode throws it.
                if (Convert.ToString(dr["CEFFECT"]) == "Y" && Convert.ToString(dr["CHEQUEDET"]) == "Y")
                {
                    if (User != this.CurrUserObj.UserName.Trim())
                    {
                        CheckerMaker = "Sorry...This Voucher is Edited by Other User.So you can't edit this voucher";
                        if (Mode != "VIEW")
                            throw new Exception(CheckerMaker);
                    }
                }
                // Header TNEWCHEQUE 1 means the cheque number, cheque date, reference voucher and
                // year cells are passed through bllCommon.getcbjodetails before being mapped, and
                // this is done on every line.
                if (TNEWCHEQUE == 1)
                {
                    dr["CCHEQUENO"] = bllCommon.getcbjodetails(dr["CCHEQUENO"].ToString(), 0);
                    dr["CHEQUEDATE"] = bllCommon.getcbjodetails(dr["CHEQUEDATE"].ToString(), 0);
                    dr["NREFVRNO"] = bllCommon.getcbjodetails(dr["NREFVRNO"].ToString(), 0);
                    dr["NYYEAR"] = bllCommon.getcbjodetails(dr["NYYEAR"].ToString(), 0);
                    // AcceptChanges marks the rewritten row as unchanged, so the new values are
                    // treated as loaded data rather than pending edits.
                    dr.AcceptChanges();
                }
            }
            var CashBankFill = FillCashBankFillGrid(objDt, "");
            // An uploaded attachment is looked up by firm, type CB, voucher number and year. At
            // most the first row is used.
            lcsql = " SELECT dxc,IIF(ISNULL(cpdfname,'') <> '',cpdfname,'') cpdfname FROM DOCUMENT_UPLOAD WITH(NOLOCK) WHERE cfirmid = '" + CurrUserObj.FirmNumber + "' AND type = 'CB' AND nBankVoucherNumber = '" + SqlLiteral(vVoucherNO) + "' AND cfinyear = '" + SqlLiteral(tcfinyear.Substring(0, 4)) + "'";
            objDt = new DAL.dalLDClassLibrary(this.CurrUserObj).LD_DataTable(lcsql);
            if (objDt != null && objDt.Rows.Count > 0)
            {
                // The image bytes and the PDF name are attached to the first grid item only. This
                // needs at least one line in CashBankFill, otherwise indexing [0] throws. A cell
                // that is not a byte array gives a null image through the as cast.
                CashBankFill[0].bImage = objDt.Rows[0][0] as byte[];
                CashBankFill[0].bpdf = objDt.Rows[0][1].ToString();
            }
            // The list is compressed before disposal, so the clsZipFile returned is independent of
            // the list disposed just after.
            var RetVal = Compressor.Execute<List<Model.CashBankFillGrid>>(CashBankFill, true, false, "");
            vdal.Dispose();
            vdal = null;
            DisposeDataTable(ref objDt);
            this.DisposeGenericList(ref CashBankFill);
            return RetVal;

        }
        /// <summary>
        /// Loads a journal voucher either by voucher number or, when InvoiceNo is given, by every
        /// voucher that carries that invoice number. vVoucherNO is turned into a quoted,
        /// comma-separated list that feeds the IN clauses of the later queries. vJVDetail receives
        /// the first CONFIGVALUE found.
        /// </summary>
        public Model.clsZipFile getJournalEdit(string vVoucherNO, string Mode, string InvoiceNo, string tcFinyear, out string vJVDetail)
        {
            string lcsql = string.Empty;
            vJVDetail = string.Empty;
            DataTable objDt = new DataTable();
            var vdal = new DAL.dalLDClassLibrary(this.CurrUserObj);

            // A single voucher number is wrapped in quotes, so "JV001" becomes 'JV001', ready for
            // the IN (...) clauses below.
            if (!string.IsNullOrWhiteSpace(vVoucherNO))
                vVoucherNO = "'" + SqlLiteral(vVoucherNO) + "'";
            // An invoice number replaces whatever voucher number was given. The list is rebuilt
            // from the NREFVRNO values of JV lines for the firm and year, and if no line matches,
            // the invoice is rejected.
            if (!string.IsNullOrWhiteSpace(InvoiceNo))
            {
                vVoucherNO = "";
                lcsql = "SELECT NREFVRNO FROM TEMPTRANS WHERE CSOURCE='JV' AND CACCODE='" + CurrUserObj.FirmNumber + "' and cinvoiceno='" + SqlLiteral(InvoiceNo) + "' AND LEFT(CDATE,4)='" + SqlLiteral(tcFinyear.Substring(0, 4)) + "'";
                objDt = vdal.LD_DataTable(lcsql);
                if (objDt != null && objDt.Rows.Count > 0)
                {
                    foreach (DataRow dr in objDt.Rows)
                    {
                        vVoucherNO = vVoucherNO + "'" + SqlLiteral(dr[0].ToString()) + "'" + ",";
                    }

                    // Drops the trailing comma. For example, rows A and B build 'A','B', which
                    // becomes 'A','B'.
                    vVoucherNO = vVoucherNO.Substring(0, vVoucherNO.Length - 1);
                    // Any row returned here holds a pending-cancellation message for the invoice.
                    // Its first message is thrown together with the invoice number, so a matching
                    // invoice cannot be opened for editing.
                    lcsql = "SELECT 'Voucher Number : '+NREFVRNO+' Wil be Cancelled on next day if you didn''t Transfer and Update the same' as Msg FROM TEMPTRANS WHERE CSOURCE='JV' AND CACCODE='" + CurrUserObj.FirmNumber + "'  and (IIF(ISNULL(cinvoiceno,'')='',UPPER(LTRIM(RTRIM(CPOSTED))),cinvoiceno)='" + SqlLiteral(InvoiceNo) + "') AND LEFT(CDATE,4)='" + SqlLiteral(tcFinyear.Substring(0, 4)) + "'";
                    vdal = new DAL.dalLDClassLibrary(this.CurrUserObj);
                    objDt = vdal.LD_DataTable(lcsql);
                    if (objDt != null && objDt.Rows.Count > 0)
                    { throw new Exception(objDt.Rows[0][0]?.ToString() + Environment.NewLine + "And You can't Edit This Voucher : " + InvoiceNo); }
                }
                else
                {
                    throw new Exception("Not a Valid Invoice Number !");
                }
            }

            // The header read through TEMPMAIN is joined to DOCUMENT_UPLOAD on firm, invoice
            // number and year. Only the first row's CONFIGVALUE is returned, even when several
            // vouchers match the IN list.
            lcsql = "SELECT CONFIGVALUE,IIF(ISNULL(cpdfname,'') <> '',cpdfname,'') cpdfname FROM TEMPMAIN (NOLOCK) ";
            lcsql = lcsql + " LEFT JOIN DOCUMENT_UPLOAD (NOLOCK) ON DOCUMENT_UPLOAD.CFirmId  = TEMPMAIN.CFIRMID ";
            lcsql = lcsql + " AND DOCUMENT_UPLOAD.cinvoiceno = TEMPMAIN.CINVOICENO AND DOCUMENT_UPLOAD.cfinyear = TEMPMAIN.cfinyear ";
            lcsql = lcsql + " WHERE TEMPMAIN.CFIRMID = '" + this.CurrUserObj.FirmNumber + "' AND TEMPMAIN.CVOUCHERNUMBER IN (" + vVoucherNO + ") AND TEMPMAIN.cfinyear = '" + SqlLiteral(tcFinyear.Substring(0, 4)) + "'";
            vdal = new DAL.dalLDClassLibrary(this.CurrUserObj);
            objDt = vdal.LD_DataTable(lcsql);
            if (objDt != null && objDt.Rows.Count > 0)
            {
                vJVDetail = objDt.Rows[0][0].ToString();
                if (string.IsNullOrWhiteSpace(InvoiceNo))
                {
                    // The date checks run only for a direct voucher-number load. The quotes are
                    // stripped first, so 'JV001' gives "JV" as the type.
                    CheckCheckerMaker(objDt.Rows[0]["NVOUCHERDATE"].ToString(), vVoucherNO.Replace("'", "").Substring(0, 2), Mode);
                }
            }
            else
            { throw new Exception("Invalid Cash/Bank Voucher Number...Please Valid Number"); }
            // Each column is chosen by whether the line's account is the bank head (CACCODE =
            // CBANKACHEAD). Bank-head lines keep their stored figures, and other lines get swapped
            // or derived values. CDRCR becomes a two-line "D/C" or "C/D" string, and the bank-head
            // line's NAMOUNT and NTAXAMOUNT swap sources with the other lines.
            lcsql = "SELECT NREFNO,NYYEAR,CBANKACHEAD,CBANKSCHEME,CBRANCHCODE,NRECPAYDOCNUMBER,CBRANCHNAME,NREFVRNO,TEMPTRANS.CCHEQUENO,CHEQUEDATE,TABCODE ";
            lcsql += ",CEFFECT,cmydesc,CREFTYPE,ISNULL(FNSERIALNUMBER,0) FNSERIALNUMBER,ISNULL(FNPAIMENTMODE,0)  FNPAIMENTMODE, ISNULL(CPAYMENTID,'')  ";
            lcsql = lcsql + ", SERIES.NWORKINGSERIESNO, CVOUCHERTYPE, CBANKNARRAT + (CASE WHEN LTRIM(RTRIM(ISNULL(CNARRAT2,'')))<>'' and CNARRAT2 is not null THEN " + "CHAR(13) + CHAR(10)  ELSE '' END) + ISNULL(CNARRAT2,'') CBANKNARRAT, ";
            lcsql = lcsql + " CMESSAGE,CSEARCHDRCR,CTOSERIES,CFROMSERIES, TEMPTRANS.CACCODE,TEMPTRANS.CNARRATION NARRATION,LEDGER.CACNAME ";
            lcsql = lcsql + ",(CASE WHEN TEMPTRANS.CACCODE =CBANKACHEAD then 'D' + CHAR(13) + CHAR(10) + 'C' else 'C' + CHAR(13) + CHAR(10) + 'D' END) CDRCR ";
            lcsql = lcsql + ",CASE WHEN TEMPTRANS.CACCODE =CBANKACHEAD THEN NAMOUNT ELSE ISNULL(NCHGOTAMT,NAMOUNT) END NAMOUNT,CASE WHEN TEMPTRANS.CACCODE =CBANKACHEAD THEN '' ELSE CNOBOOK END CNOBOOK ";
            lcsql = lcsql + " ,CASE WHEN TEMPTRANS.CACCODE =CBANKACHEAD THEN ISNULL(NCHGOTAMT,NAMOUNT) ELSE NAMOUNT END NTAXAMOUNT ";
            lcsql = lcsql + " ,CASE WHEN TEMPTRANS.CACCODE =CBANKACHEAD THEN '' ELSE CBOOKTYPE END CBOOKTYPE ";
            lcsql = lcsql + ",CASE WHEN TEMPTRANS.CACCODE =CBANKACHEAD THEN NBILLAMOUNT ELSE NAMOUNT END NBILLAMOUNT ";
            lcsql = lcsql + ",CASE WHEN TEMPTRANS.CACCODE =CBANKACHEAD then AA_TRANSACTION.CDRCR ELSE '@' END CCOSTCENDRCR ";
            // On a non-bank-head line with no narration code (NNARRATCODE null or 0), the tax
            // columns are derived from NBILLAMOUNT. With NBILLAMOUNT 1000 the results are:
            // ADDLTAXPERC 3, ADDLTAXAMT 1000, NSERVICETAX 1000*3/100 = 30, NEDUCESS 30*2/100 =
            // 0.6, NHEDUCESS 30*1/100 = 0.3, and NCHGOTAMT NAMOUNT + 30*3 = NAMOUNT + 90. Lines
            // with a narration code get 0, an empty CSTAX and NBILLAMOUNT as NCHGOTAMT.
            lcsql = lcsql + ",CASE WHEN TEMPTRANS.CACCODE =CBANKACHEAD then ADDLTAXPERC ELSE (CASE WHEN NNARRATCODE IS NULL OR  NNARRATCODE=0 THEN 3 ELSE 0 END) END ADDLTAXPERC ";
            lcsql = lcsql + ",CASE WHEN TEMPTRANS.CACCODE =CBANKACHEAD then ADDLTAXAMT ELSE (CASE WHEN NNARRATCODE IS NULL OR  NNARRATCODE=0 THEN NBILLAMOUNT ELSE 0 END) END ADDLTAXAMT ";
            lcsql = lcsql + ",CASE WHEN TEMPTRANS.CACCODE =CBANKACHEAD THEN NSERVICETAX	ELSE (CASE WHEN NNARRATCODE IS NULL OR  NNARRATCODE=0 THEN ((NBILLAMOUNT*3)/100) ELSE 0 END) END NSERVICETAX ";
            lcsql = lcsql + ",CASE WHEN TEMPTRANS.CACCODE =CBANKACHEAD THEN NEDUCESS ELSE (CASE WHEN NNARRATCODE IS NULL OR  NNARRATCODE=0 THEN (((NBILLAMOUNT*3)/100)*2)/100 ELSE 0 END) END NEDUCESS ";
            lcsql = lcsql + ",CASE WHEN TEMPTRANS.CACCODE =CBANKACHEAD THEN NHEDUCESS ELSE (CASE WHEN NNARRATCODE IS NULL OR  NNARRATCODE=0 THEN (((NBILLAMOUNT*3)/100)*1)/100 ELSE 0 END) END NHEDUCESS ";
            lcsql = lcsql + ", TEMPTRANS.NTRANSACTIONCODE ";
            lcsql = lcsql + ",CASE WHEN TEMPTRANS.CACCODE =CBANKACHEAD THEN CSTAX ELSE (CASE WHEN NNARRATCODE IS NULL OR  NNARRATCODE=0 THEN 'N' ELSE '' END) END CSTAX ";
            lcsql = lcsql + ",CASE WHEN TEMPTRANS.CACCODE =CBANKACHEAD THEN NCHGOTAMT ELSE (CASE WHEN NNARRATCODE IS NULL OR  NNARRATCODE=0 THEN NAMOUNT+(((NBILLAMOUNT*3)/100)*3) ELSE NBILLAMOUNT END) END NCHGOTAMT ";
            lcsql = lcsql + ",CASE WHEN TEMPTRANS.CACCODE =CBANKACHEAD THEN CSURCHARGEDRCR ELSE '@' END CSURCHARGEDRCR ";
            lcsql = lcsql + ",ISNULL(TEMPTRANS.COLDGSTREFNO, 0) COLDGSTREFNO,ISNULL(NEXPAMT, 0) NEXPAMT,TNEWCHEQUE,ISNULL(NIRAMT, 0) NIRAMT ";
            lcsql = lcsql + ",TEMPTRANS.GSTAMT,cgstper,cgstamt FROM (SERIES LEFT OUTER JOIN AA_TRANSACTION ON SERIES.NYYEAR = AA_TRANSACTION.NREFID) ";
            lcsql = lcsql + " RIGHT OUTER JOIN (LEDGER LEFT OUTER JOIN TEMPTRANS ON LEDGER.CACCODE=TEMPTRANS.CACCODE ) ";
            // SERIES is matched to lines on trimmed branch code. The firm filter compares the
            // first five characters of the trimmed branch code with the firm number. Only TABCODE
            // 1 and 2 are returned, ordered by the series order.
            lcsql = lcsql + " ON LTRIM(RTRIM(SERIES.CBRANCHCODE))  =  LTRIM(RTRIM(TEMPTRANS.CBRANCHCODE)) WHERE ";
            lcsql = lcsql + " SERIES.YTYPE ='JV' and CSOURCE='JV' and SUBSTRING(LTRIM(RTRIM(TEMPTRANS.CBRANCHCODE)),1,5)='" + this.CurrUserObj.FirmNumber + "'";
            lcsql += " AND TABCODE  IN (1,2) ";
            lcsql = lcsql + " and LEFT(TEMPTRANS.CDATE,4) ='" + SqlLiteral(tcFinyear.Substring(0, 4)) + "'";
            lcsql = lcsql + " and LEFT(SERIES.finyear,4) ='" + SqlLiteral(tcFinyear.Substring(0, 4)) + "'";
            lcsql = lcsql + " AND CVOUCHERNUMBER in (" + vVoucherNO + ") ";
            lcsql += "  ORDER BY SERIES.NSERIESORDER";
            vdal = new DAL.dalLDClassLibrary(this.CurrUserObj);
            objDt = vdal.LD_DataTable(lcsql);
            foreach (DataRow dr in objDt.Rows)
            {
                // The cheque cells are re-derived only when TNEWCHEQUE is 1 and the payment mode
                // is not 10, so mode 10 lines keep their stored cheque values.
                if (Convert.ToInt32(dr["TNEWCHEQUE"]) == 1 && Convert.ToInt32(dr["FNPAIMENTMODE"]) != 10)
                {
                    dr["CCHEQUENO"] = bllCommon.getcbjodetails(dr["CCHEQUENO"].ToString(), 0);
                    dr["CHEQUEDATE"] = bllCommon.getcbjodetails(dr["CHEQUEDATE"].ToString(), 0);
                    dr["NREFVRNO"] = bllCommon.getcbjodetails(dr["NREFVRNO"].ToString(), 0);
                    dr["NYYEAR"] = bllCommon.getcbjodetails(dr["NYYEAR"].ToString(), 0);
                    dr.AcceptChanges();
                }
            }
            List<Model.CashBankFillGrid> CashBankFill = FillCashBankFillGrid(objDt, InvoiceNo);
            // Attachments are matched against the same quoted list used for CINVOICENO, for both
            // CB and JV types. As in the cash/bank load, only the first grid item receives them,
            // and the grid must not be empty.
            lcsql = " SELECT dxc,IIF(ISNULL(cpdfname,'') <> '',cpdfname,'') cpdfname FROM DOCUMENT_UPLOAD WITH(NOLOCK) WHERE cfirmid = '" + CurrUserObj.FirmNumber + "' AND type IN ('CB','JV') AND CINVOICENO IN (" + vVoucherNO + ") AND cfinyear = '" + SqlLiteral(tcFinyear.Substring(0, 4)) + "'";
            vdal = new DAL.dalLDClassLibrary(this.CurrUserObj);
            objDt = vdal.LD_DataTable(lcsql);
            if (objDt != null && objDt.Rows.Count > 0)
            {
                CashBankFill[0].bImage = objDt.Rows[0][0] as byte[];
                CashBankFill[0].bpdf = objDt.Rows[0][1].ToString();
            }
            var RetVal = Compressor.Execute<List<Model.CashBankFillGrid>>(CashBankFill, true, false, "");
            vdal.Dispose();
            vdal = null;
            DisposeDataTable(ref objDt);
            this.DisposeGenericList<Model.CashBankFillGrid>(ref CashBankFill);
            return RetVal;

        }
        /// <summary>
        /// Maps loaded voucher lines to CashBankFillGrid items in table order. Columns read without
        /// a Columns.Contains guard must exist in Table, otherwise the DataRow indexer throws.
        /// Guarded columns fall back to "", "0" or the default date when absent. InvoiceNo is
        /// accepted but not read here.
        /// </summary>
        private static List<Model.CashBankFillGrid> FillCashBankFillGrid(System.Data.DataTable Table, string InvoiceNo)
        {
            List<Model.CashBankFillGrid> retVal = null;
            try
            {
                int indx = 0;
                // indx is captured by the projection and increases only when ToList enumerates, so
                // RowCount numbers the items 0, 1, 2 and so on in row order. A table with no rows
                // gives an empty list.
                retVal = (from DataRow dr in Table.Rows
                          select new Model.CashBankFillGrid()
                          {
                              // AcCode, OldAcCode and InCode all start from CACCODE, so a later
                              // edit to AcCode can still be compared with the original code.
                              // ValMember joins the trimmed bank code and branch name, for example
                              // "AB" and "MAIN" give "ABMAIN".
                              AcCode = bllBase.String(dr["CACCODE"], true)
                          ,
                              OldAcCode = bllBase.String(dr["CACCODE"], true)
                          ,
                              AcName = bllBase.String(dr["CACNAME"], true)
                          ,
                              DrCr = bllBase.String(dr["CDRCR"], true)
                          ,
                              DrAmount = bllBase.Double(dr["NDRAMT"])
                          ,
                              CrAmount = bllBase.Double(dr["NCRAMT"]),
                              Bankcode = bllBase.String(dr["CBNKCODE"], true),
                              BankName = bllBase.String(dr["CBNKNAME"], true),
                              Cheque = bllBase.String(dr["CCHEQUENO"], true),
                              Account = bllBase.String(dr["CBRANCHNAME"], true),
                              Narration = bllBase.String(dr["NARRATION"], true)
                          ,
                              Narrat2 = bllBase.String(dr["CNARRAT2"], true),
                              Narrat3 = bllBase.String(dr["CNARRAT3"], true),
                              Narrat4 = bllBase.String(dr["CNARRAT4"], true),
                              Temp = bllBase.String(dr["CUTRNUMBER"], true),
                              InCode = bllBase.String(dr["CACCODE"], true),
                              Branchcode = Table.Columns.Contains("CBRANCHCODE") ? bllBase.String(dr["CBRANCHCODE"], true) : "",
                              VoucherNumber = Table.Columns.Contains("CVOUCHERNUMBER") ? bllBase.String(dr["CVOUCHERNUMBER"], true) : "",
                              VoucherDate = (from DataColumn col in Table.Columns where col.ColumnName == "CDATE" select bllBase.DateTime(dr["CDATE"])).FirstOrDefault()
                          ,
                              ValMember = bllBase.String(dr["CBNKCODE"], true).Trim() + bllBase.String(dr["CBRANCHNAME"], true).Trim()
                          ,
                              cutrnumber = Table.Columns.Contains("CUTRNUMBER") ? bllBase.String(dr["CUTRNUMBER"], true) : "0",
                              InvNo = Table.Columns.Contains("CREFCHEQUE") ? bllBase.String(dr["CREFCHEQUE"], true) : "0",
                              InvDt = (from DataColumn col in Table.Columns where col.ColumnName == "DREFDATE" select bllBase.DateTime(dr["DREFDATE"])).FirstOrDefault(),

                              RowCount = indx++

                          }).ToList();
            }
            finally
            {
            }
            return retVal;
        }
        /// <summary>
        /// Fills the last cheque number for an account and series and a formatted balance string
        /// for the same account. Both out values start at 0 and empty, and each keeps its default
        /// when its lookup returns nothing usable.
        /// </summary>
        public void getLastChqNoWithDRCR(string AccountCode, string SeriesCode, out long LastChqNo, out string BankBalance)
        {
            LastChqNo = 0;
            BankBalance = string.Empty;
            var vdal = new DAL.dalLDClassLibrary(this.CurrUserObj);
            // The series is passed to the data layer as a ready-made filter fragment,
            // NWORKINGSERIESNO = '<SeriesCode>'.
            var tvLastChqNo = vdal.getLastChequeNo(AccountCode, string.Format(@"NWORKINGSERIESNO = '{0}'", SeriesCode));
            // TryParse leaves LastChqNo at 0 when the first cell holds non-numeric text, so a bad
            // value gives 0 rather than an exception.
            if (tvLastChqNo != null && tvLastChqNo.Rows.Count > 0 && !string.IsNullOrWhiteSpace(Convert.ToString(tvLastChqNo.Rows[0][0])))
                Int64.TryParse(Convert.ToString(tvLastChqNo.Rows[0][0]), out LastChqNo);

            vdal = new DAL.dalLDClassLibrary(this.CurrUserObj);
            // Balance mode 3 is expected to return Dr and Cr columns on its first row.
            var personalBal = vdal.Personalbalance(AccountCode, 3);
            if (personalBal != null && personalBal.Rows.Count > 0)
            {
                // A value containing "-" is tagged (DR) and any other non-blank value is tagged
                // (CR). Every hyphen is then removed. For example, Dr "-1500.00" and Cr "2000"
                // give "Dr : 1500.00(DR), Cr : 2000(CR)".
                string Dr = Convert.ToString(personalBal.Rows[0]["Dr"]), Cr = Convert.ToString(personalBal.Rows[0]["Cr"]);
                if (!string.IsNullOrWhiteSpace(Dr))
                    Dr = Dr + (Dr.Contains("-") ? "(DR)" : "(CR)");
                if (!string.IsNullOrWhiteSpace(Cr))
                    Cr = Cr + (Cr.Contains("-") ? "(DR)" : "(CR)");

                BankBalance = string.Format("Dr : {0}, Cr : {1}", Dr.Replace("-", ""), Cr.Replace("-", ""));
            }
        }
        /// <summary>
        /// Enforces date rules for a voucher and returns the date to use. In ADD or EDIT mode it
        /// throws when the voucher date falls before the firm's latest voucher of the same kind.
        /// When the user is OleClass and has a config row, a date older than the allowed back-days
        /// is replaced by the earliest allowed date. Dates are always parsed as dd/MM/yyyy with
        /// en-GB, and a string in any other format throws FormatException.
        /// </summary>
        private string CheckCheckerMaker(string tcVoucherDate, string VTYPE, string ActionMode)
        {
            DateTime ldDate;
            var dal = new DAL.dalLDClassLibrary(this.CurrUserObj);
            int lnDays = 0;
            string lcsql = string.Empty;
            string lcDaysColumns;
            DataTable objDt;
            // ActionMode is upper-cased here, so "edit" and "Add" also trigger the last-voucher
            // check.
            if (ActionMode.ToUpper() == "EDIT" || ActionMode.ToUpper() == "ADD")
            {
                lcsql = string.Empty;
                string lcType;
                // "CashPayment" or "CP" checks CP vouchers, and "CashReceipt" or "BR" checks CR
                // vouchers. Any other type checks the BP, BR and GC vouchers together.
                if (VTYPE == "CashPayment" || VTYPE == "CP")
                    lcType = "'CP'";
                else if (VTYPE == "CashReceipt" || VTYPE == "BR")
                    lcType = "'CR'";
                else
                    lcType = "'BP','BR','GC'";
                lcsql = lcsql + "SELECT TOP 1 CONVERT(VARCHAR(10),VDATE,103) VDATE FROM TEMPTRAN WHERE YTYPE IN (" + lcType + ") ";
                lcsql = lcsql + " AND LTRIM(RTRIM(CACCODE)) = '" + this.CurrUserObj.FirmNumber + "' ORDER BY VDATE DESC";
                dal = new DAL.dalLDClassLibrary(this.CurrUserObj);
                DataTable objLastDt = dal.LD_DataTable(lcsql);
                if (objLastDt != null && objLastDt.Rows.Count > 0)
                {
                    ldDate = DateTime.ParseExact(objLastDt.Rows[0]["VDATE"].ToString(), "dd/MM/yyyy", new CultureInfo("en-GB"));
                    // The result is latest date minus voucher date. With a latest voucher on 12/05
                    // and a voucher dated 10/05 the difference is 2, which is positive, so the
                    // voucher is refused. A voucher dated on or after 12/05 passes.
                    lnDays = (ldDate - DateTime.ParseExact(tcVoucherDate, "dd/MM/yyyy", new CultureInfo("en-GB"))).Days;
                    DisposeDataTable(ref objLastDt);
                    if (lnDays > 0)
                        throw new Exception("Voucher Date is less than the Last Voucher Date !");
                }
            }

            // The column set is chosen by exact comparison, unlike the upper-cased check above.
            // Any mode other than "EDIT" or "ADD" spelled exactly, including "VIEW", reads the
            // view-days columns.
            lcDaysColumns = "NVIEWCRDAYS,NVIEWBANKDAYS,NVIEWCPDAYS";
            if (ActionMode == "EDIT")
                lcDaysColumns = "NEDITCRDAYS,NEDITBANKDAYS,NEDITCPDAYS";
            else if (ActionMode == "ADD")
                lcDaysColumns = "NADDCRDAYS,NADDBANKDAYS,NADDCPDAYS";
            lcsql = "SELECT " + lcDaysColumns + " FROM AAA_GrpMemConfig (NOLOCK) WHERE cfirmid = '" + this.CurrUserObj.FirmNumber + "' AND cacusercode = '" + SqlLiteral(this.CurrUserObj.UserName) + "' ";
            dal = new DAL.dalLDClassLibrary(this.CurrUserObj);
            objDt = dal.LD_DataTable(lcsql);
            // The back-days limit applies only to OleClass users who have an AAA_GrpMemConfig row.
            // Everyone else gets tcVoucherDate back unchanged.
            if (this.CurrUserObj.OleClass && objDt != null && objDt.Rows.Count > 0)
            {
                int lnBackDays = 0;
                DataRow dr = objDt.Rows[0];
                // The columns are read by position: 0 holds cash-receipt days, 1 bank days and 2
                // cash-payment days. A type that matches none of the branches leaves the limit at
                // 0.
                if (VTYPE == "BankPayment" || VTYPE == "GC" || VTYPE == "BankReceipt")
                {
                    lnBackDays = Convert.ToInt16(dr[1]);
                }
                else if (VTYPE == "CashReceipt" || VTYPE == "BR")
                {
                    lnBackDays = Convert.ToInt16(dr[0]);
                }
                else if (VTYPE == "CashPayment" || VTYPE == "CP")
                {
                    lnBackDays = Convert.ToInt16(dr[2]);
                }
                // The configured days are increased by one. With 2 configured days and today at
                // 10/05, the cutoff is 07/05.
                lnBackDays++;
                DisposeDataTable(ref objDt);
                ldDate = DateTime.ParseExact(tcVoucherDate, "dd/MM/yyyy", new CultureInfo("en-GB"));
                // With a 07/05 cutoff, a voucher dated 06/05 gives -1, so the cutoff date 07/05 is
                // returned in place of the voucher date.
                lnDays = (ldDate - DateTime.Today.AddDays(-lnBackDays)).Days;
                if (lnDays < 0)
                {
                    return DateTime.Today.AddDays(-lnBackDays).ToString("dd/MM/yyyy");
                }
                // A date inside the window and before today is returned after re-formatting. For
                // example, 09/05 is returned as "09/05/yyyy". Today's date or a future date falls
                // through and comes back exactly as passed.
                lnDays = (DateTime.Today - ldDate).Days;
                if (lnDays > 0)
                {
                    return ldDate.ToString("dd/MM/yyyy");
                }
            }
            DisposeDataTable(ref objDt);
            dal.Dispose();
            dal = null;
            return tcVoucherDate;
        }

        /// <summary>
        /// Supplies the lookup data a voucher screen needs, chosen by vOpt. The four cash/bank
        /// options and the two GenCR options return a container of several lists and fill vCBDetail
        /// with text lines. The Jv options return series, NarrAdd returns narrations, GetTodayDate
        /// returns series, products, narrations and the default date, and GetBankList returns
        /// banks. Any other vOpt returns null. The finally block disposes every list and table
        /// whichever branch returns.
        /// </summary>
        public Model.clsZipFile getCashBankPayDetails(string vOpt, string Mode, out string vCBDetail, out bool AllowSplJv,out string BankBalance, out string DefBranch)
        {
            System.Data.DataTable Table = null;
            bllCommon bllCm = new bllCommon();
            DAL.dalLDClassLibrary dal = new DAL.dalLDClassLibrary(this.CurrUserObj);
            string lcSearch = "%%";
            BankBalance = string.Empty;
            int LnServer = 0;
            AllowSplJv = false;

            string lcWhere = "ACTIVE = 'Y'";
            int lnHistory = 2;
            string lcTextSearch = string.Empty;
            string lcSearchOn = string.Empty;
            DefBranch = string.Empty;
            vCBDetail = string.Empty;
            var objListOfarrays = new System.Collections.Generic.List<Model.ListContainer>();
            System.Data.DataTable tableBranch = new System.Data.DataTable();
            List<Model.getExchangemaster> tableModelExc = null;
            List<Model.Booktype> tableModelBooktype = null;
            List<Model.StateSC> tableModelState = new List<Model.StateSC>();
            List<Model.getSeriesmaster> tableModelGetSeriesmaster = null;
            List<Model.GetBranchMaster> tableModelBranchMaster = null;
            List<Model.GetProductMaster> tableModelProdMaster = null;
            List<Model.getClientlisttable> tableModelClient = null;
            List<Model.Purposecode> tableModelPurpose = null;
            List<Model.BankDetails> tableModelPartner = new List<Model.BankDetails>();
            List<Model.getNarrationmaster> tableModelNarrDet = null;
            List<Model.BankDetails> tableModel = null;

            try
            {
                // An "EDIT" suffix is stripped so that "CashPaymentEDIT" follows the CashPayment
                // path. blnEdit is remembered so the missing-series check can be skipped when
                // editing.
                bool blnEdit = vOpt.Contains("EDIT");
                if (blnEdit)
                {
                    vOpt = vOpt.Replace("EDIT", "");
                }

                // DefBranch is the firm's branch code from FIRMMAST, or stays empty when the firm
                // has no row there.
                tableBranch = dal.LD_DataTable(string.Format("select cbranchcode from FIRMMAST WHERE FIRMNO = {0} ", this.CurrUserObj.FirmNumber));
                if ((tableBranch != null) && tableBranch.Rows.Count > 0)
                    DefBranch = tableBranch.Rows[0][0].ToString();

                if (vOpt == "CashPayment"
                    || vOpt == "CashReceipt"
                    || vOpt == "BankPayment"
                    || vOpt == "BankReceipt"

                    || vOpt == "GenCRCashRec"
                    || vOpt == "GenCRBankRec")
                {
                    // "CashPayment" maps to 'CP' and "CashReceipt" to 'CR'. The bank and GenCR
                    // options all map to 'BP','BR','GC'.
                    string lcsql1 = string.Empty, tcBtype_PMODE = vOpt == "CashPayment" ? "'CP'" : vOpt == "CashReceipt" ? "'CR'" : "'BP','BR','GC'";
                    lcsql1 = lcsql1 + "SELECT TOP 1 CONVERT(VARCHAR(10),VDATE,103) VDATE FROM TEMPTRAN WHERE YTYPE IN (" + tcBtype_PMODE + ") ";
                    lcsql1 = lcsql1 + " AND LTRIM(RTRIM(CACCODE)) = '" + this.CurrUserObj.FirmNumber + "' ORDER BY VDATE DESC";
                    dal = new DAL.dalLDClassLibrary(this.CurrUserObj);
                    Table = dal.LD_DataTable(lcsql1);
                    // When the firm has no voucher of this kind yet, "01/01/1900" stands in as the
                    // last date so CheckCheckerMaker still receives a parseable dd/MM/yyyy value.
                    if (Table.Rows.Count > 0)
                        vCBDetail = Table.Rows[0][0].ToString();
                    else
                        vCBDetail = "01/01/1900";

                    // The first line of vCBDetail is the date CheckCheckerMaker allows, which is
                    // the last voucher date unless the back-days limit moves it forward.
                    vCBDetail = CheckCheckerMaker(vCBDetail, vOpt, Mode) + Environment.NewLine;
                    // Cash payments read book codes from BOOKTYPE. Every other option reads
                    // bank-and-branch descriptions, and the first column of each row is then
                    // tested against fixed codes.
                    if (vOpt == "CashPayment")
                        lcsql1 = "SELECT BOOKTYPE.BOOKCODE, BOOKTYPE.BOOKNAME FROM BOOKTYPE WHERE(BOOKTYPE.BOOKTYPE = 'B') AND  (BOOKTYPE.COPYROWNUM > 1) ";
                    else
                        lcsql1 = "SELECT CBANKMASTER.CBANKCODE + ' ' + BRANCHMAST.CBRANCHNAME AS BANKDESC FROM BRANCHMAST INNER JOIN BANKMASTER AS CBANKMASTER ON CBANKMASTER.CBANKCODE = BRANCHMAST.CBANKCODE WHERE BRANCHMAST.CBRANCHCODE<> '00000' ";

                    dal = new DAL.dalLDClassLibrary(this.CurrUserObj);
                    Table = dal.LD_DataTable(lcsql1);

                    // The three flags start at "N". A first-column value of "00000" turns all
                    // three on. Otherwise each flag is turned on by its own code, and the numeric
                    // codes count only for CashPayment. For example, CashPayment rows 00001 and
                    // 00003 give "Y|N|Y".
                    var arrays = new string[] { "N", "N", "N" };
                    foreach (DataRow dr in Table.Rows)
                    {
                        if (dr[0].ToString() == "00000")
                        {
                            arrays[0] = "Y";
                            arrays[1] = "Y";
                            arrays[2] = "Y";
                        }

                        if ((vOpt == "CashPayment" && dr[0].ToString() == "00001") || dr[0].ToString() == "CB")
                            arrays[0] = "Y";

                        if ((vOpt == "CashPayment" && dr[0].ToString() == "00002") || dr[0].ToString() == "BE")
                            arrays[1] = "Y";

                        if ((vOpt == "CashPayment" && dr[0].ToString() == "00003") || dr[0].ToString() == "BK")
                            arrays[2] = "Y";
                    }

                    // The flag string becomes the second line of vCBDetail only when the lookup
                    // returned rows. Otherwise an empty second line keeps the later lines in the
                    // same positions.
                    if (Table.Rows.Count > 0)
                        vCBDetail = vCBDetail + string.Join("|", arrays) + Environment.NewLine;
                    else
                        vCBDetail = vCBDetail + Environment.NewLine;

                    dal = new DAL.dalLDClassLibrary(this.CurrUserObj);
                    // Table 0 of the exchange dataset always feeds the exchange list. Table 1 is
                    // read only for CashPayment, as the book-type list.
                    var ds = dal.GetExchangeDetails(LnServer, lnHistory);

                    tableModelExc = bllCommon.FillgetExchangemasterSC(ds.Tables[0]);
                    if (vOpt == "CashPayment")
                    {
                        tableModelBooktype = bllCommon.FillBooktypeSC(ds.Tables[1]);
                        // The series filter depends on the option: CB books for CashPayment, CR
                        // for CashReceipt and GenCRCashRec, BK for GenCRBankRec. The remaining
                        // options keep ACTIVE = 'Y'.
                        lcWhere = "CBOOKTYPE = 'CB'";
                        dal = new DAL.dalLDClassLibrary(this.CurrUserObj);
                        var tableSetup = dal.getsetupparameters(0, 2);
                        if ((tableSetup != null) && tableSetup.Rows.Count > 0)
                            AllowSplJv = Convert.ToString(tableSetup.Rows[0]["CSPLSALEJV"]) == "Y" ? true : false;

                        tableModelState = new BLLStateWiseStamp(this.CurrUserObj).getStateLookupList();
                    }
                    else if (vOpt == "CashReceipt" || vOpt == "GenCRCashRec")
                    {
                        lcWhere = "CBOOKTYPE = 'CR'";
                    }
                    else if (vOpt == "GenCRBankRec")
                        lcWhere = "CBOOKTYPE = 'BK'";

                    dal = new DAL.dalLDClassLibrary(this.CurrUserObj);
                    Table = dal.getSeriesmaster(lnHistory, LnServer, lcSearchOn, lcWhere, lcTextSearch, lcSearch);
                    tableModelGetSeriesmaster = bllCommon.FillgetSeriesmasterSC(Table);

                    // A new voucher cannot be prepared without a series assigned to the user. In
                    // edit mode an empty series list is let through.
                    if (!blnEdit && (tableModelGetSeriesmaster == null || tableModelGetSeriesmaster.Count < 1))
                        throw new Exception("Sorry...Please First Assign Cash Book to Your User ID...");

                    lnHistory = 1;
                    lcWhere = string.Empty;
                    dal = new DAL.dalLDClassLibrary(this.CurrUserObj);
                    Table = dal.GetBranchMaster(lnHistory, LnServer, lcSearchOn, lcWhere, lcTextSearch, lcSearch);
                    tableModelBranchMaster = bllCommon.FillGetBranchMasterSC(Table);

                    lnHistory = 1;
                    dal = new DAL.dalLDClassLibrary(this.CurrUserObj);
                    Table = dal.GetProductMaster(lnHistory, LnServer, lcSearchOn, lcWhere, lcTextSearch);
                    tableModelProdMaster = bllCommon.FillGetProductMasterSC(Table);

                    dal = new DAL.dalLDClassLibrary(this.CurrUserObj);
                    Table = dal.getrecpurposecode();
                    tableModelPurpose = bllCommon.FillPurposecode(Table);

                    // The client list is loaded for bank payments and receipts, cash receipts and
                    // GenCRBankRec. Both branch and product lists were loaded just before with an
                    // empty filter.
                    if ((vOpt == "BankPayment") || (vOpt == "BankReceipt") || (vOpt == "CashReceipt") || (vOpt == "GenCRBankRec"))
                    {
                        lnHistory = 35;
                        lcWhere = "Active = 'Y' And ccmbclient= 'Y' AND FIRMMAST.CCLIENTTYP<>'SB' ";
                        // OleClass users also have clients of type 'UN' excluded.
                        if (this.CurrUserObj.OleClass)
                            lcWhere = lcWhere + " AND FIRMMAST.CCLIENTTYP<>'UN'";
                        string lcWhereTxt = string.Empty;

                        lcSearchOn = "CCODE";
                        LnServer = 0;
                        dal = new DAL.dalLDClassLibrary(this.CurrUserObj);
                        Table = dal.getClientlisttable(lnHistory, LnServer, lcSearchOn, lcWhereTxt, lcWhere, lcTextSearch, lcSearch);
                        tableModelClient = bllCommon.FillgetClientListTableSC(Table);
                        vCBDetail = vCBDetail + Environment.NewLine;
                        // For bank payments and receipts with at least one client, the third
                        // vCBDetail line receives the next cheque number. It is taken from the
                        // first client's OOWNCODE and the first series, so the series list must
                        // not be empty here. BankBalance is filled by the same call.
                        if (((vOpt == "BankPayment") || (vOpt == "BankReceipt")) && tableModelClient != null && tableModelClient.Count > 0)
                        {
                            long nxtchqNo = 0;
                            getLastChqNoWithDRCR(tableModelClient[0].OOWNCODE, tableModelGetSeriesmaster[0].SERIESCODE, out nxtchqNo, out BankBalance);
                            vCBDetail = vCBDetail + nxtchqNo.ToString();
                        }

                        if (vOpt == "CashReceipt")
                        {
                            dal = new DAL.dalLDClassLibrary(this.CurrUserObj);
                            // The partner bank list is loaded only when the firm has a COMPMAST
                            // row with LNREJECT = 0. Otherwise it stays an empty list.
                            Table = dal.LD_DataTable("select compid FROM COMPMAST WHERE FIRMCODE  = '" + this.CurrUserObj.FirmNumber + "' AND LNREJECT = 0");
                            if (Table != null && Table.Rows.Count > 0)
                            {
                                dal = new DAL.dalLDClassLibrary(this.CurrUserObj);
                                var tableLdPartner = dal.getBankmaster(lnHistory, LnServer, lcSearchOn, lcWhere, lcTextSearch, 1);
                                tableModelPartner = bllCommon.FillBankmasterSC(tableLdPartner);
                            }

                            lnHistory = 1;
                            lcWhere = string.Empty;
                            Table = new System.Data.DataTable();
                            dal = new DAL.dalLDClassLibrary(this.CurrUserObj);
                            Table = dal.GetNarrationDetails(lnHistory, LnServer, lcSearchOn, lcWhere, lcTextSearch, lcSearch);

                            lnHistory = 1;
                            lcWhere = string.Empty;
                            // The pay-mode lookup labels SYSMODEID 1 to 4 as CHQ, NEFT, RTGS and
                            // IMPS and every other id as OTHERS, sorted by PMODE.
                            System.Data.DataTable objDt = new DAL.dalLDClassLibrary(this.CurrUserObj).LD_DataTable(@"SELECT SYSMODEID,PMODE,CASE WHEN SYSMODEID = 1 THEN 'CHQ' 
                                          WHEN SYSMODEID = 2 THEN 'NEFT' 
                                          WHEN SYSMODEID = 3 THEN 'RTGS'
                                          WHEN SYSMODEID = 4 THEN 'IMPS' 
                                          ELSE 'OTHERS' END [PAYMODE] FROM PMODES ORDER BY PMODE ASC");
                            var tablepaymode = bllCommon.FillPayMode(objDt);
                            // The cash-receipt container holds nine lists in this order. Each
                            // list's place comes from its argument position, so inserting,
                            // removing or reordering an argument moves every list after it.
                            objListOfarrays = Compressor.AddCollection(
                                                  Compressor.ExeByte<System.Collections.Generic.List<Model.getSeriesmaster>>(tableModelGetSeriesmaster, "")
                                                , Compressor.ExeByte<System.Collections.Generic.List<Model.getExchangemaster>>(tableModelExc, "")
                                                , Compressor.ExeByte<System.Collections.Generic.List<Model.GetBranchMaster>>(tableModelBranchMaster, "")
                                                , Compressor.ExeByte<System.Collections.Generic.List<Model.GetProductMaster>>(tableModelProdMaster, "")
                                                , Compressor.ExeByte<System.Collections.Generic.List<Model.getClientlisttable>>(tableModelClient, "")
                                                , Compressor.ExeByte<System.Collections.Generic.List<Model.getNarrationmaster>>(bllCommon.FillgetNarrationmasterSC(Table), "")
                                                , Compressor.ExeByte<System.Collections.Generic.List<Model.BankDetails>>(tableModelPartner, "")
                                                , Compressor.ExeByte<System.Collections.Generic.List<Model.Purposecode>>(tableModelPurpose, "")
                                                , Compressor.ExeByte<System.Collections.Generic.List<Model.tblld>>(tablepaymode, "")

                                                );

                        }
                        else if (vOpt == "BankReceipt")
                        {
                            lnHistory = 1;
                            lcWhere = string.Empty;
                            dal = new DAL.dalLDClassLibrary(this.CurrUserObj);
                            Table = dal.GetNarrationDetails(lnHistory, LnServer, lcSearchOn, lcWhere, lcTextSearch, lcSearch);
                            tableModelNarrDet = bllCommon.FillgetNarrationmasterSC(Table);

                            lnHistory = 1;
                            lcWhere = string.Empty;
                            dal = new DAL.dalLDClassLibrary(this.CurrUserObj);
                            Table = dal.getBankmaster(lnHistory, LnServer, lcSearchOn, lcWhere, lcTextSearch, 1);
                            tableModel = bllCommon.FillBankmasterSC(Table);

                            // The bank-receipt container puts purpose codes before narrations and
                            // banks, which is a different order from the cash-receipt container.
                            objListOfarrays = Compressor.AddCollection(
                                                 Compressor.ExeByte<System.Collections.Generic.List<Model.getSeriesmaster>>(tableModelGetSeriesmaster, "")
                                                 , Compressor.ExeByte<System.Collections.Generic.List<Model.getExchangemaster>>(tableModelExc, "")
                                                 , Compressor.ExeByte<System.Collections.Generic.List<Model.GetBranchMaster>>(tableModelBranchMaster, "")
                                                 , Compressor.ExeByte<System.Collections.Generic.List<Model.GetProductMaster>>(tableModelProdMaster, "")
                                                 , Compressor.ExeByte<System.Collections.Generic.List<Model.getClientlisttable>>(tableModelClient, "")
                                                 , Compressor.ExeByte<System.Collections.Generic.List<Model.Purposecode>>(tableModelPurpose, "")
                                                 , Compressor.ExeByte<System.Collections.Generic.List<Model.getNarrationmaster>>(tableModelNarrDet, "")
                                                 , Compressor.ExeByte<System.Collections.Generic.List<Model.BankDetails>>(tableModel, "")

                                                );
                        }
                        else if (vOpt == "GenCRBankRec")
                        {
                            // GenCRBankRec returns only four lists: series, exchange, clients and
                            // purpose codes.
                            objListOfarrays = Compressor.AddCollection(
                                                 Compressor.ExeByte<System.Collections.Generic.List<Model.getSeriesmaster>>(tableModelGetSeriesmaster, "")
                                                , Compressor.ExeByte<System.Collections.Generic.List<Model.getExchangemaster>>(tableModelExc, "")
                                                , Compressor.ExeByte<System.Collections.Generic.List<Model.getClientlisttable>>(tableModelClient, "")
                                                , Compressor.ExeByte<System.Collections.Generic.List<Model.Purposecode>>(tableModelPurpose, "")

                                                );
                        }
                        else
                        {
                            // BankPayment is the option that ends up in this branch, and it
                            // returns six lists with no narrations or banks.
                            objListOfarrays = Compressor.AddCollection(
                                                Compressor.ExeByte<System.Collections.Generic.List<Model.getSeriesmaster>>(tableModelGetSeriesmaster, "")
                                                , Compressor.ExeByte<System.Collections.Generic.List<Model.getExchangemaster>>(tableModelExc, "")
                                                , Compressor.ExeByte<System.Collections.Generic.List<Model.GetBranchMaster>>(tableModelBranchMaster, "")
                                                , Compressor.ExeByte<System.Collections.Generic.List<Model.GetProductMaster>>(tableModelProdMaster, "")
                                                , Compressor.ExeByte<System.Collections.Generic.List<Model.getClientlisttable>>(tableModelClient, "")
                                                , Compressor.ExeByte<System.Collections.Generic.List<Model.Purposecode>>(tableModelPurpose, "")

                                                );
                        }


                    }
                    else if (vOpt == "CashPayment")
                    {
                        // The CashPayment container adds the book types and the state lookup after
                        // the series, exchange, branch and product lists.
                        objListOfarrays = Compressor.AddCollection(
                                             Compressor.ExeByte<System.Collections.Generic.List<Model.getSeriesmaster>>(tableModelGetSeriesmaster, "")
                                            , Compressor.ExeByte<System.Collections.Generic.List<Model.getExchangemaster>>(tableModelExc, "")
                                            , Compressor.ExeByte<System.Collections.Generic.List<Model.GetBranchMaster>>(tableModelBranchMaster, "")
                                            , Compressor.ExeByte<System.Collections.Generic.List<Model.GetProductMaster>>(tableModelProdMaster, "")
                                            , Compressor.ExeByte<System.Collections.Generic.List<Model.Booktype>>(tableModelBooktype, "")
                                            , Compressor.ExeByte<System.Collections.Generic.List<Model.StateSC>>(tableModelState, "")

                                            );
                    }
                    else if (vOpt == "GenCRCashRec")
                    {
                        // GenCRCashRec loads its own client list. It adds the ALLOWREC = 'Y'
                        // condition and an active-ledger text filter, and vCBDetail gets one more
                        // empty line.
                        lnHistory = 1;
                        lcWhere = string.Empty;
                        dal = new DAL.dalLDClassLibrary(this.CurrUserObj);
                        Table = dal.GetNarrationDetails(lnHistory, LnServer, lcSearchOn, lcWhere, lcTextSearch, lcSearch);
                        tableModelNarrDet = bllCommon.FillgetNarrationmasterSC(Table);

                        lnHistory = 35;
                        lcWhere = "Active = 'Y' And ccmbclient= 'Y' AND FIRMMAST.CCLIENTTYP<>'SB' and ltrim(rtrim(ACCONTROL.ALLOWREC)) ='Y'";
                        string lcWhereTxt = "LEDGER.ACTIVE = 'Y'";
                        lcSearchOn = "CCODE";
                        LnServer = 0;
                        dal = new DAL.dalLDClassLibrary(this.CurrUserObj);
                        Table = dal.getClientlisttable(lnHistory, LnServer, lcSearchOn, lcWhereTxt, lcWhere, lcTextSearch, lcSearch);
                        tableModelClient = bllCommon.FillgetClientListTableSC(Table);
                        vCBDetail = vCBDetail + Environment.NewLine;

                        objListOfarrays = Compressor.AddCollection(
                                            Compressor.ExeByte<System.Collections.Generic.List<Model.getSeriesmaster>>(tableModelGetSeriesmaster, "")
                                           , Compressor.ExeByte<System.Collections.Generic.List<Model.getExchangemaster>>(tableModelExc, "")
                                           , Compressor.ExeByte<System.Collections.Generic.List<Model.GetBranchMaster>>(tableModelBranchMaster, "")
                                           , Compressor.ExeByte<System.Collections.Generic.List<Model.GetProductMaster>>(tableModelProdMaster, "")
                                           , Compressor.ExeByte<System.Collections.Generic.List<Model.getClientlisttable>>(tableModelClient, "")
                                           , Compressor.ExeByte<System.Collections.Generic.List<Model.getNarrationmaster>>(tableModelNarrDet, "")
                                           , Compressor.ExeByte<System.Collections.Generic.List<Model.Purposecode>>(tableModelPurpose, "")

                                           );
                    }

                    return Compressor.Execute<System.Collections.Generic.List<Model.ListContainer>>(objListOfarrays, true, false, "");
                }
                else if ((vOpt == "JvAdd") | vOpt == "JvEdit" | vOpt == "JvView")
                {
                    // The series type is the first two characters of vOpt, so every Jv option
                    // filters on YTYPE = 'Jv'.
                    lcWhere = "YTYPE = '" + vOpt.Substring(0, 2) + "' ";
                    dal = new DAL.dalLDClassLibrary(this.CurrUserObj);
                    Table = dal.getSeriesmaster(lnHistory, LnServer, lcSearchOn, lcWhere, lcTextSearch, lcSearch);
                    return Compressor.Execute<System.Collections.Generic.List<Model.getSeriesmaster>>(bllCommon.FillgetSeriesmasterSC(Table), true, false, "");
                }
                else if (vOpt == "NarrAdd")
                {
                    lnHistory = 1;
                    lcWhere = string.Empty;
                    dal = new DAL.dalLDClassLibrary(this.CurrUserObj);
                    Table = dal.GetNarrationDetails(lnHistory, LnServer, lcSearchOn, lcWhere, lcTextSearch, lcSearch);
                    return Compressor.Execute<System.Collections.Generic.List<Model.getNarrationmaster>>(bllCommon.FillgetNarrationmasterSC(Table), true, false, "");
                }
                else if (vOpt == "GetTodayDate")
                {
                    // This option also requires a CB series assigned to the user unless an EDIT
                    // suffix was given.
                    lcWhere = "CBOOKTYPE = 'CB'";
                    dal = new DAL.dalLDClassLibrary(this.CurrUserObj);
                    Table = dal.getSeriesmaster(lnHistory, LnServer, lcSearchOn, lcWhere, lcTextSearch, lcSearch);
                    tableModelGetSeriesmaster = bllCommon.FillgetSeriesmasterSC(Table);
                    if (!blnEdit && (tableModelGetSeriesmaster == null || tableModelGetSeriesmaster.Count < 1))
                        throw new Exception("Sorry...Please First Assign Cash Book to Your User ID...");

                    lcWhere = string.Empty;
                    lnHistory = 1;
                    dal = new DAL.dalLDClassLibrary(this.CurrUserObj);
                    Table = dal.GetProductMaster(lnHistory, LnServer, lcSearchOn, lcWhere, lcTextSearch);
                    tableModelProdMaster = bllCommon.FillGetProductMasterSC(Table);

                    lnHistory = 1;
                    dal = new DAL.dalLDClassLibrary(this.CurrUserObj);
                    Table = dal.GetNarrationDetails(lnHistory, LnServer, lcSearchOn, lcWhere, lcTextSearch, lcSearch);
                    tableModelNarrDet = bllCommon.FillgetNarrationmasterSC(Table);

                    // The default CURRENT_DATE setting comes back as bytes with today as its
                    // fallback, and it is added as the last element of the container.
                    byte[] todayDate = new bllBenToClient(this.CurrUserObj).getDefaultSetting("CURRENT_DATE", System.DateTime.Today);
                    objListOfarrays.Add(new Model.ListContainer() { ListItem = todayDate });
                    objListOfarrays = Compressor.AddCollection(
                                            Compressor.ExeByte<System.Collections.Generic.List<Model.getSeriesmaster>>(tableModelGetSeriesmaster, "")
                                            , Compressor.ExeByte<System.Collections.Generic.List<Model.GetProductMaster>>(tableModelProdMaster, "")
                                            , Compressor.ExeByte<System.Collections.Generic.List<Model.getNarrationmaster>>(tableModelNarrDet, "")
                                            , todayDate
                                           );
                    return Compressor.Execute<System.Collections.Generic.List<Model.ListContainer>>(objListOfarrays, true, false, "");
                }
                else if (vOpt == "GetBankList")
                {
                    lnHistory = 1;
                    lcWhere = string.Empty;
                    Table = dal.getBankmaster(lnHistory, LnServer, lcSearchOn, lcWhere, lcTextSearch, 1);
                    dal = new DAL.dalLDClassLibrary(this.CurrUserObj);
                    return Compressor.Execute<System.Collections.Generic.List<Model.BankDetails>>(bllCommon.FillBankmasterSC(Table), true, false, "");
                }
                // Any vOpt not matched above, for example a misspelt option, gives a null result
                // instead of an exception.
                return null;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // This cleanup runs after every return or throw above, so the values returned must
                // already be compressed before this point.
                dal.Dispose();
                dal = null;
                DisposeDataTable(ref Table);
                DisposeDataTable(ref tableBranch);
                this.DisposeGenericList<Model.ListContainer>(ref objListOfarrays);
                this.DisposeGenericList<Model.ListContainer>(ref objListOfarrays);
                this.DisposeGenericList<Model.getExchangemaster>(ref tableModelExc);
                this.DisposeGenericList<Model.Booktype>(ref tableModelBooktype);
                this.DisposeGenericList<Model.StateSC>(ref tableModelState);
                this.DisposeGenericList<Model.getSeriesmaster>(ref tableModelGetSeriesmaster);
                this.DisposeGenericList<Model.GetBranchMaster>(ref tableModelBranchMaster);
                this.DisposeGenericList<Model.GetProductMaster>(ref tableModelProdMaster);
                this.DisposeGenericList<Model.getClientlisttable>(ref tableModelClient);
                this.DisposeGenericList<Model.Purposecode>(ref tableModelPurpose);
                this.DisposeGenericList<Model.BankDetails>(ref tableModelPartner);
                this.DisposeGenericList<Model.getNarrationmaster>(ref tableModelNarrDet);
                this.DisposeGenericList<Model.BankDetails>(ref tableModel);
            }
        }

        /// <summary>
        /// Returns the cash figure for the current user and the given cash/bank code from the data
        /// layer, and disposes the DAL object before returning.
        /// </summary>
        public double showCash(string tcCashbankcode)
        {
            var dalCompMast = new DAL.dalLDClassLibrary(this.CurrUserObj);
            double Val = dalCompMast.showcash(this.CurrUserObj.UserName, tcCashbankcode);
            dalCompMast.Dispose();
            dalCompMast = null;
            return Val;
        }
        /// <summary>
        /// Posts a cash/bank voucher through the data layer. The returned message is checked with
        /// ErrorHelper.HasError: an error's description is thrown as an exception, and any other
        /// message is returned unchanged.
        /// </summary>
        public string CashBankProcedure(Model.CashBankParam vCashBankParam)
        {
            var dalCompMast = new DAL.dalCashBankPayDetails(this.CurrUserObj);
            var Msg = dalCompMast.CashBankProcedure(vCashBankParam);
            dalCompMast.Dispose();
            dalCompMast = null;
            string ErrorDescription = string.Empty;
            if (DAL.ErrorHelper.HasError(Msg, out ErrorDescription))
            {
                throw new Exception(ErrorDescription);
            }
            return Msg;
        }
        /// <summary>
        /// Posts a journal voucher the same way, and also passes the file directory from
        /// bllCommon.filedirectory for the current user. An error message is thrown, and anything
        /// else is returned.
        /// </summary>
        public string JournalProcedure(Model.JournalParam vJournalParam)
        {
            var dalCompMast = new DAL.dalCashBankPayDetails(this.CurrUserObj);
            var Msg = dalCompMast.JournalProcedure(vJournalParam, bllCommon.filedirectory(this.CurrUserObj));
            dalCompMast.Dispose();
            dalCompMast = null;
            string ErrorDescription = string.Empty;
            if (DAL.ErrorHelper.HasError(Msg, out ErrorDescription))
            {
                throw new Exception(ErrorDescription);
            }
            return Msg;
        }
        /// <summary>
        /// Validates the party selected on a voucher line. On rejection it returns "" and puts the
        /// reason in p_msg. On success it returns newline-separated text: the incoming p_msg, the
        /// party name, jurisdiction, report name, a new voucher code or "OK", the currency type and
        /// the stamp. lcCode, AccBankDet and GSTDet carry extra results.
        /// </summary>
        public string fnVoucherClientValidate(string p_str, ref string p_msg, out string lcCode, out string AccBankDet,out string GSTDet, bool VouIncFirst, string Mode = "ADD",int ApplyGST = 0, string ServiceSate = "")
        {
            System.Data.DataTable objDt = null;
            var dalFec = new DAL.dalLDClassLibrary(this.CurrUserObj);
            try
            {
                GSTDet = string.Empty;
                // p_str is split on newlines into code, pay/receive group, header type, voucher
                // type and currency. It must contain at least five parts, and a sixth when the
                // type is CP. Missing parts throw IndexOutOfRangeException.
                string[] Arr = p_str.Split(new[] { Environment.NewLine }, StringSplitOptions.None);
                string vcb = Arr[0];
                string tcPayRecFOR = Arr[1];
                string HederType = Arr[2];
                string VType = Arr[3];
                string curr = Arr[4];
                string errLogName = string.Empty;
                // p_msg is both input and output. Its incoming value is kept in InvoiceCheck
                // before being overwritten with "OK" or a refusal.
                string InvoiceCheck = p_msg;
                string okvalue = string.Empty;
                string CurrencyType = string.Empty;
                string Currency = string.Empty;
                lcCode = string.Empty;
                AccBankDet = string.Empty;
                string OleClass = string.Empty;
                // OleClass users have clients of type 'UN' excluded from the party lookup.
                if (this.CurrUserObj.OleClass)
                {
                    OleClass = " AND FIRMMAST.CCLIENTTYP<>'UN'";
                }
                string lcFilter = "and AA_GRPMEMCONFIG.USE = 1";
                objDt = dalFec.getfnVoucherClientdetl(vcb, OleClass, lcFilter);
                if ((objDt != null) && (objDt.Rows.Count > 0))
                {
                    // The returned text starts with the incoming p_msg and the party name from
                    // column 5.
                    okvalue = InvoiceCheck + Environment.NewLine + objDt.Rows[0][5].ToString() + Environment.NewLine;
                    lcCode = objDt.Rows[0][0].ToString();
                    // A head of "DB" or "CR" in column 1 replaces the account code with a fixed
                    // code. This decides the "S1" checks further down.
                    if (objDt.Rows[0][1].ToString().Trim() == "DB")
                        lcCode = "S1000001";
                    if (objDt.Rows[0][1].ToString().Trim() == "CR")
                        lcCode = "D1000001";
                    p_msg = "OK";
                    CurrencyType = objDt.Rows[0][2].ToString().Trim();
                    Currency = objDt.Rows[0]["Stamp"].ToString().Trim();

                    // For "S1" or "S2" codes, a non-empty pay/receive group must equal the party's
                    // column 2 after trimming. lcCode must be at least two characters long, or
                    // Substring throws.
                    if ((tcPayRecFOR != "") && ((lcCode.Substring(0, 2) == "S1") || (lcCode.Substring(0, 2) == "S2")) && (objDt.Rows[0][2].ToString().Trim() != tcPayRecFOR.Trim()))
                    {
                        p_msg = "You Have Selected Payment/Receipt For Wrong Group !" + Environment.NewLine + "Please Select Proper Payment/Receipt From Bank !";
                        return "";
                    }

                    // Cash payments refuse a DR party when the group does not match, and refuse DB
                    // and CR heads outright.
                    if ((VType == "CP") && (objDt.Rows[0][1].ToString().Trim() == "DR") && (tcPayRecFOR != "") && (CurrencyType != tcPayRecFOR))
                    {
                        p_msg = "First Select Party - " + objDt.Rows[0][5].ToString().Trim() + " then allow to select Stamo Duty !";
                        return "";
                    }
                    if ((VType == "CP") && (objDt.Rows[0][1].ToString().Trim() == "DB"))
                    {
                        p_msg = "You Can't Select Stamp Duty, Since Payment is Under DB Head !";
                        return "";
                    }
                    if ((VType == "CP") && (objDt.Rows[0][1].ToString().Trim() == "CR"))
                    {
                        p_msg = "You Can't Select Stamp Duty, Since Payment is Under CR Head !";
                        return "";
                    }
                    // Column 3 set to "Y" marks a party for which vouchers are not allowed.
                    if(objDt.Rows[0][3].ToString() == "Y")
                    {
                        p_msg = "Blocked Vouchers cann't be created for the party !";
                        return "";
                    }
                }
                else
                {
                    // When no party row is found, a line is appended to LDFECErrLog.txt in the
                    // download path before the refusal is returned.
                    File.AppendAllText(bllBase.getDownloadPath() + "LDFECErrLog.txt", errLogName);
                    p_msg = "Not Allowed to Account Head";
                    return "";
                }

                // "S1" codes must pass two more checks. The user must have no AA_ComplianceMasters
                // row for the code, and an active, non-rejected AA_Trusts row with a validation
                // value must exist for the code and currency. Failing either returns a refusal.
                if ((lcCode.Substring(0, 2) == "S1"))
                {
                    errLogName = string.Empty;
                    errLogName += "SELECT AA_ComplianceMasters.Reject,AA_ComplianceMasters.Validation FROM AA_ComplianceMasters ";
                    errLogName = errLogName + " WHERE cusercode = '" + SqlLiteral(this.CurrUserObj.UserName) + "' ";
                    errLogName = errLogName + " AND compid = '" + SqlLiteral(vcb) + "' and cfirmid = '" + CurrUserObj.FirmNumber + "'";

                    dalFec = new DAL.dalLDClassLibrary(this.CurrUserObj);
                    objDt = dalFec.LD_DataTable(errLogName);
                    if (objDt != null && objDt.Rows.Count > 0)
                    {
                        p_msg = "Payment Voucher Wrongly Made to Client (InActive GST) !";
                        return "";
                    }
                    p_msg = "OK";

                    errLogName = string.Empty;
                    errLogName += "SELECT AA_Trusts.Reject,AA_Trusts.Validation FROM AA_Trusts ";
                    errLogName = errLogName + " WHERE trustid = '" + SqlLiteral(vcb) + "'";
                    errLogName += " AND ISNULL(AA_Trusts.Reject,'N') = 'N' ";
                    errLogName = errLogName + " AND cfirmid = '" + CurrUserObj.FirmNumber + "'";
                    errLogName += " AND ISNULL(AA_Trusts.Validation,'') <> '' ";
                    errLogName = errLogName + " AND ccurrency = '" + SqlLiteral(curr) + "'";
                    errLogName += " AND ISNULL(AA_Trusts.Active,'Y') = 'Y' ";

                    dalFec = new DAL.dalLDClassLibrary(this.CurrUserObj);
                    objDt = dalFec.LD_DataTable(errLogName);
                    if (objDt == null || objDt.Rows.Count == 0)
                    {
                        p_msg = "Payment Voucher Wrongly Made to Client (InActive PAN) !";
                        return "";
                    }
                }
                if (VType == "CP")
                {
                    // For CP lines, a sixth part of the form FOREX|currency|rate must match an
                    // exchangerate row for the firm. A "|" at index 0 is not counted as a
                    // separator because of the > 0 test.
                    if (Arr[5].IndexOf("|") > 0)
                    {
                        string[] Arr2 = Arr[5].Split(new[] { "|" }, StringSplitOptions.None);
                        if (Arr2[0].ToUpper() == "FOREX")
                        {
                            errLogName = string.Empty;
                            errLogName = errLogName + "select top 1 ccode from exchangerate where cfirmid = '" + CurrUserObj.FirmNumber + "' ";
                            errLogName = errLogName + " and cccode = '" + SqlLiteral(curr) + "' and cCurrency = '" + SqlLiteral(Arr2[1]) + "' and NRATE = '" + SqlLiteral(Arr2[2]) + "'";

                            dalFec = new DAL.dalLDClassLibrary(this.CurrUserObj);
                            objDt = dalFec.LD_DataTable(errLogName);
                            if (objDt == null || objDt.Rows.Count == 0)
                            {
                                p_msg = "No Data Available to create Voucher Exchange detail";
                                return "";
                            }
                        }
                    }
                }
                // GST details are fetched only when ApplyGST is 1, and GSTDet stays empty
                // otherwise.
                if (ApplyGST == 1)
                {
                    GSTDet = new DAL.dalCashBankPayDetails(CurrUserObj).Clientgstcharges(vcb,ServiceSate);
                }

                errLogName = string.Empty;
                // The union collects jurisdiction and report name from group members, the firm and
                // tax entries. Only the first row's values go into the returned text; an empty
                // result adds a blank line so the later positions do not move.
                errLogName = errLogName + "select (jurisdict + '|'+ rptname) as jurs, gmemcode, jurisdict, rptname from AA_GrpMemMast where gmemcode = '" + SqlLiteral(InvoiceCheck) + "' AND CFIRMID = '" + this.CurrUserObj.FirmNumber + "' ";
                errLogName = errLogName + "union select (jurisdict + '|'+ rptname) as jurs, gmemcode, jurisdict, rptname from AA_GrpMemMast where gmemcode = '" + SqlLiteral(vcb) + "' ";
                if (VType == "CP")
                    errLogName += " AND ISNULL(jurisdict,'') <> '' ";
                errLogName = errLogName + "union select (jurisdict + '|'+ rptname) as jurs, lcode, jurisdict, rptname from aa_firm (nolock) where lcode = '" + SqlLiteral(InvoiceCheck) + "' ";
                errLogName = errLogName + "AND CFIRMID = '" + this.CurrUserObj.FirmNumber + "'";
                errLogName = errLogName + " union select ptaxentryjurisdic + '|' + PTAX_STATE jurs, cserialno, ptaxentryjurisdic, PTAX_STATE from aa_Ptaxentry where cserialno = '" + SqlLiteral(vcb) + "' ";
                errLogName = errLogName + " AND PTAX_STATE = '" + SqlLiteral(CurrencyType) + "' ";
                dalFec = new DAL.dalLDClassLibrary(this.CurrUserObj);
                objDt = dalFec.LD_DataTable(errLogName);
                if (objDt != null && objDt.Rows.Count > 0)
                    okvalue = okvalue + objDt.Rows[0][2]?.ToString() + Environment.NewLine + objDt.Rows[0][3]?.ToString() + Environment.NewLine;
                else
                    okvalue = okvalue + Environment.NewLine;

                // A new internal voucher code is reserved only for ADD mode when VouIncFirst is
                // set and the incoming p_msg was "OK". The function result is parsed as a 64-bit
                // integer, and any other case appends "OK".
                if ((VouIncFirst) && (InvoiceCheck == "OK") && (Mode == "ADD"))
                {
                    errLogName = "SELECT dbo.FN_NEWINTCODE('" + this.CurrUserObj.FirmNumber + "','" + this.CurrUserObj.FinancialYear + "','" + SqlLiteral(HederType) + "','" + SqlLiteral(VType) + "')";

                    dalFec = new DAL.dalLDClassLibrary(this.CurrUserObj);
                    System.Data.DataTable objVouDt = dalFec.LD_DataTable(errLogName);
                    if (objVouDt != null && objVouDt.Rows.Count > 0 && !string.IsNullOrWhiteSpace(System.Convert.ToString(objVouDt.Rows[0][0])))
                    {
                        okvalue = okvalue + System.Convert.ToInt64(objVouDt.Rows[0][0]).ToString();
                        // Each reservation writes the query text to a new file named with a GUID
                        // in the download path, so the files never overwrite each other.
                        File.AppendAllText(bllBase.getDownloadPath() + "LDCBMaxVoucher" + System.Guid.NewGuid().ToString() + ".txt", errLogName);
                    }
                    else
                        okvalue = okvalue + "OK";
                }
                else
                    okvalue = okvalue + "OK";
                // For BR and GC vouchers, every non-blank jurisdiction from the union rows is
                // added to AccBankDet on its own line.
                if (VType == "BR" || VType == "GC")
                {
                    for (int i = 0; i < objDt.Rows.Count; i++)
                    {
                        if (!string.IsNullOrWhiteSpace(objDt.Rows[i][2].ToString()))
                            AccBankDet = AccBankDet + objDt.Rows[i][2].ToString() + Environment.NewLine;
                    }
                }


                return okvalue + Environment.NewLine + CurrencyType + Environment.NewLine + Currency;
            }

            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                // The last DAL instance is disposed on every exit, including the early "" returns.
                dalFec.Dispose();
                dalFec = null;
            }
        }

        /// <summary>
        /// Converts exchange receipt/payment data into vouchers, or prepares it for conversion.
        /// With the bank name "WEBFILE", rows saved earlier as XML are posted one by one and each
        /// row's CMESSAGE is set. Otherwise the file is parsed by the data layer and saved as XML
        /// under its base name for a later WEBFILE pass. Both paths return the rows mapped by
        /// FillBankmasterSC.
        /// </summary>
        public Model.clsZipFile Exchangerecpayconversion(string tcRecpayfile, string tcExchangeOperation, string tcBankcode,string tcBankname)
        {
            System.Data.DataTable objDt = new System.Data.DataTable();
            var vdal = new DAL.dalLDClassLibrary(this.CurrUserObj);
            var vdal1 = new DAL.dalCashBankPayDetails(this.CurrUserObj);
            // The XML is read from the download path using tcRecpayfile's name without its
            // extension, which matches the name written by the other branch.
            if(tcBankname == "WEBFILE")
            {
                objDt.ReadXml(bllBase.getDownloadPath() + Path.GetFileNameWithoutExtension(tcRecpayfile) + ".xml");
                foreach (DataRow dr in objDt.Rows)
                {
                    var vCashBankParam = new Model.CashBankParam();
                    vCashBankParam.icuseraction = "A";
                    string tctransType = string.Empty, bankcode = string.Empty;
                    // tcBankcode must hold at least three parts separated by "|". Part 0 is the
                    // bank for debit rows, part 1 the bank for credit rows, and part 2 starts the
                    // main string.
                    string[] tcBankArr = tcBankcode.Split('|');
                    // Debit rows become GC vouchers and all other rows BR vouchers. The bank code
                    // is padded with spaces to five characters.
                    if (Convert.ToString(dr["CDRCR"]) == "D")
                    {
                        tctransType = "GC";
                        bankcode = tcBankArr[0].PadRight(5, ' ');
                    }
                    else
                    {                        
                        tctransType = "BR";
                        bankcode = tcBankArr[1].PadRight(5, ' ');
                    }
                    vCashBankParam.icfirmnumber = this.CurrUserObj.FirmNumber;
                    vCashBankParam.icfinancialyear = this.CurrUserObj.FinancialYear;
                    vCashBankParam.bPdf = null;
                    // A new internal code is requested for each row from FN_NEWINTCODE with the
                    // firm, year, padded bank code and voucher type.
                    string Query = "SELECT dbo.FN_NEWINTCODE('" + this.CurrUserObj.FirmNumber + "','" + this.CurrUserObj.FinancialYear + "','" + SqlLiteral(bankcode) + "','" + tctransType + "')";
                    vdal = new DAL.dalLDClassLibrary(this.CurrUserObj);
                    System.Data.DataTable objDt1 = vdal.LD_DataTable(Query);
                    if (objDt1 != null && objDt1.Rows.Count > 0)
                    {
                        // The voucher number is the type, then the padded bank code, then the code
                        // zero-padded to seven digits. For example, GC with bank "AB" and code 42
                        // gives "GCAB   0000042".
                        vCashBankParam.iccashbankvouchernumber = string.Format(@"{0}{1}{2}", tctransType, bankcode, objDt1.Rows[0][0].ToString().PadLeft(7,'0'));
                        if (tctransType == "GC")
                        {
                            // The main and detail strings are pipe-delimited. GC puts the amount
                            // in the detail's second field with side D. BR leaves that field
                            // empty, puts the amount in the third field with side C, and ends its
                            // main string with "|0|".
                            vCashBankParam.iccashbankmain = tcBankArr[2] + "|" + vCashBankParam.iccashbankvouchernumber + "|" + Convert.ToString(dr["CBANKACCOUNTCODE"]) + "|" + tcExchangeOperation + "|" + dr["NAMOUNT"]?.ToString() + "|N|" + "PAYMENT FOR G.CHEQUE";
                            vCashBankParam.iccashbankdetail = dr["CGENACCOUNTCODE"]?.ToString() + "|" + dr["NAMOUNT"]?.ToString() + "||D|" + dr["CDESCRIPTION"]?.ToString() + "|" + dr["NTRANSACTIONNO"]?.ToString() + "|";
                        }
                        else
                        {
                            vCashBankParam.iccashbankmain = tcBankArr[2] + "|" + vCashBankParam.iccashbankvouchernumber + "|" + Convert.ToString(dr["CBANKACCOUNTCODE"]) + "|" + tcExchangeOperation + "|" + dr["NAMOUNT"]?.ToString() + "|0|";
                            vCashBankParam.iccashbankdetail = dr["CGENACCOUNTCODE"]?.ToString() + "||" + dr["NAMOUNT"]?.ToString() + "|C|" + dr["CDESCRIPTION"]?.ToString() + "|" + dr["NTRANSACTIONNO"]?.ToString() + "|";
                        }
                    }
                    // The procedure is called even when no internal code was returned; in that
                    // case only the action, firm, year and PDF fields are set.
                    string msg = vdal1.CashBankProcedure(vCashBankParam);
                    if (!string.IsNullOrWhiteSpace(msg) && msg.Length > 2)
                    {
                        // A reply starting with "C:" is shortened by three characters and marked
                        // as updated, so "C: 123" becomes "123 Updated!". Other replies longer
                        // than two characters are replaced by their error description when
                        // HasError finds one.
                        if (msg.Substring(0, 2) == "C:")
                            msg = msg.Substring(3) + " Updated!";
                        else
                        {
                            string Message = string.Empty;
                            if (DAL.ErrorHelper.HasError(msg, out Message))
                            {
                                msg = Message;
                            }
                        }
                    }
                    dr["CMESSAGE"] = msg;
                }
                // Each row's message is committed so the mapped rows carry CMESSAGE as loaded
                // data.
                objDt.AcceptChanges();
            }
            else
            {
                vdal1 = new DAL.dalCashBankPayDetails(this.CurrUserObj);
                objDt = vdal1.Exchangerecpayconversion(bllBase.getDownloadPath() + tcRecpayfile, tcExchangeOperation, tcBankcode, tcBankname);
                XmlFileWriter.DataTableToXml(objDt, Path.GetFileNameWithoutExtension(tcRecpayfile), true);
            }
            // Both branches finish here. The table is mapped to ExchFinEntr items and compressed
            // into the result.
            return Compressor.Execute<List<Model.ExchFinEntr>>(FillBankmasterSC(objDt), true, false, "");
        }

        /// <summary>
        /// Maps exchange rows to ExchFinEntr through the BLLConverter helpers, keeping row order.
        /// CDRCR becomes "SALE" for "D" and "PURCH" for every other value, including an empty one.
        /// </summary>
        public static List<Model.ExchFinEntr> FillBankmasterSC(System.Data.DataTable vDataTable)
        {
            List<Model.ExchFinEntr> retVal = null;
            try
            {
                retVal = (from DataRow dr in vDataTable.Rows
                          select new Model.ExchFinEntr()
                          {
                              NTRANSACTIONNO = BLLConverter.GetInt64(dr, "NTRANSACTIONNO"),
                              CDESCRIPTION = BLLConverter.GetString(dr, "CDESCRIPTION"),
                              NTRANSACTIONCODE = BLLConverter.GetInt64(dr, "NTRANSACTIONCODE"),
                              CDRCR = (BLLConverter.GetString(dr, "CDRCR") == "D") ? "SALE" : "PURCH",
                              CFROMACCOUNTNO = BLLConverter.GetString(dr, "CFROMACCOUNTNO"),
                              CTOACCOUNTNO = BLLConverter.GetString(dr, "CTOACCOUNTNO"),
                              NAMOUNT = BLLConverter.GetDouble(dr, "NAMOUNT"),
                              CBANKACCOUNTCODE = BLLConverter.GetString(dr, "CBANKACCOUNTCODE"),
                              CBANKACCOUNTNAME = BLLConverter.GetString(dr, "CBANKACCOUNTNAME"),
                              CGENACCOUNTCODE = BLLConverter.GetString(dr, "CGENACCOUNTCODE"),
                              CGENACCOUNTNAME = BLLConverter.GetString(dr, "CGENACCOUNTNAME"),
                              CBRANCHCODE = BLLConverter.GetString(dr, "CBRANCHCODE"),
                              CMESSAGE = BLLConverter.GetString(dr, "CMESSAGE"),
                          }).ToList();
            }
            finally
            {
            }
            return retVal;
        }
    }
}
