/*
 * Turns an uploaded compressed, serialized payload into XML files for the data layer, runs the
 * journal-voucher reversal or contract register query, and returns the result compressed again.
 * getJvdetaforreversalfin reads the upload through getFileInDownloadFolder, which rejects names
 * that resolve outside the download folder. For option GSJV it unpacks three lists in a fixed
 * order: paying banks, receiving banks and control-sheet rows. It then writes each of them to its
 * own XML file. The data layer reads those file paths and names an output file, which is turned
 * into payment rows for GSJV or into ScJvImport rows otherwise. Contractregister fetches a table
 * for a date range and wraps the mapped rows in a ListContainer list before compressing.
 */
using DAL;
using Model;
using Serialization;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;

namespace BLL
{
  public partial class bllContractRegister : BllDisposable
    {

        #region ----------------JVDETAforreversalfin-----------
        /// <summary>
        /// tcXmlfile is a file name relative to the download folder, not a full path. tcOutputfile
        /// is assigned by the data layer call. For GSJV the method throws "Nothing to Export" when
        /// no payment rows come back; for any other option an empty result gives an empty list
        /// instead.
        /// </summary>
        public clsZipFile getJvdetaforreversalfin(string tcXmlfile, DateTime tdTransactiondate, string tcSeriescode, string tcSeriestag,
            string tcExchcode, string tcNarrationline1, string tcNarrationline2, string tcNarrationline3, string tcNarrationline4,
            string tcDebitac, int tnSebimtfproduct, out string tcOutputfile, int tnUseMarginaccount, string  lcOption, int tnNewcircular, DateTime tdTplus1date,
            int tnGrossPayin, string  tcCashbankcode, int tnCqddno, int tnTransfertomarginaccount, int tnMtfmovementonly)
        {
            // Stays empty unless the option is GSJV, where it receives the payment bank file path;
            // it is passed to the data layer either way.
            string lcBondXmlFile = string.Empty;
            DataTable ldt_BondDetails = new DataTable();
            dalContractRegister dalCtr = new dalContractRegister(CurrUserObj);
            // Every temporary XML file below is created under this folder, the same folder the
            // upload is read from.
            string lcPath = bllBase.getDownloadPath("", false);
            string lcbkpaymentpath = string.Empty;
            string lcbkreceiptpath = string.Empty;
            // Resolving the name through getFileInDownloadFolder means a name such as "..\x.xml"
            // throws ArgumentException before any file is opened.
            byte[] lyTemp = Compressor.ConvertFileToByteArr(getFileInDownloadFolder(bllBase.getDownloadPath("", false), tcXmlfile));
            byte[] lyUncompress =  Compressor.getUncompressByteArray(lyTemp,""); 

            // The GUID suffix gives each call its own file name, so two calls running at once do
            // not write to the same file.
            string lcXmlBondPath = bllBase.getDownloadPath("", false) + "ScXmlBondJv_" + Guid.NewGuid().ToString();            
            List<Model.ModNBFCControlSheetSC> modScClntSec = new List<Model.ModNBFCControlSheetSC>();

            // The comparison is exact and case-sensitive; "gsjv" takes the non-bank path.
            if (lcOption == "GSJV")
            {
                // The container must hold at least three items: index 0 paying banks, 1 receiving
                // banks, 2 control-sheet rows. Fewer items throw ArgumentOutOfRangeException, and
                // a payload of another type makes the as-cast null so the indexing throws
                // NullReferenceException.
                List<Model.ListContainer> containerBkDeatil = Serialization.Server.Deserialize(lyUncompress) as List<Model.ListContainer>;
                List<Model.DefaultBankDetails> _listPayingBk = Serialization.Server.Deserialize(Compressor.getUncompressByteArray(containerBkDeatil[0].ListItem,"")) as List<Model.DefaultBankDetails>;
                List<Model.DefaultBankDetails> _listRecBk = Serialization.Server.Deserialize(Compressor.getUncompressByteArray(containerBkDeatil[1].ListItem,"")) as List<Model.DefaultBankDetails>;
                // Replacing lyUncompress with item 2 makes the shared deserialize after this block
                // read only the control-sheet rows instead of the whole container.
                lyUncompress = Compressor.getUncompressByteArray(containerBkDeatil[2].ListItem, "");

                DataTable dtpayingbk = XmlFileWriter.ListToDataTable<Model.DefaultBankDetails>(_listPayingBk);
                dtpayingbk.TableName = "PAYINGBANKTABLE";
                // The bank tables are written with SrNo renamed to LnSrno and BillDate renamed to
                // BillDiscDate, so the XML carries those column names.
                dtpayingbk.Columns["SrNo"].ColumnName = "LnSrno";
                dtpayingbk.Columns["BlockCallAuction"].ColumnName = "BlockCallAuction";
                dtpayingbk.Columns["BillDate"].ColumnName = "BillDiscDate";

                // The same path is kept in lcBondXmlFile, so the data layer receives the payment
                // bank file under two parameters.
                lcBondXmlFile = lcbkpaymentpath = lcPath + "PaymentBankData_" + System.Guid.NewGuid().ToString();
                // WriteSchema stores the column types with the data, so the file can be read back
                // with the same types.
                dtpayingbk.WriteXml(lcbkpaymentpath, XmlWriteMode.WriteSchema);

                DataTable dtreceiptbk = XmlFileWriter.ListToDataTable<Model.DefaultBankDetails>(_listRecBk);
                dtreceiptbk.TableName = "RECEIVINGBANKTABLE";
                dtreceiptbk.Columns["SrNo"].ColumnName = "LnSrno";
                dtreceiptbk.Columns["BlockCallAuction"].ColumnName = "BlockCallAuction";
                dtreceiptbk.Columns["BillDate"].ColumnName = "BillDiscDate";                
                lcbkreceiptpath = lcPath + "ReceivingBankData_" + System.Guid.NewGuid().ToString();
                dtreceiptbk.WriteXml(lcbkreceiptpath, XmlWriteMode.WriteSchema);

            }
           

            // For options other than GSJV the whole payload must be the control-sheet list. If the
            // cast gives null, no BONDJV file is written, yet lcXmlBondPath is still passed on and
            // names a file this call did not create.
            modScClntSec = Serialization.Server.Deserialize(lyUncompress) as List<Model.ModNBFCControlSheetSC>;
            if (modScClntSec != null)
            {

                ldt_BondDetails = XmlFileWriter.ListToDataTable<Model.ModNBFCControlSheetSC>(modScClntSec);
                ldt_BondDetails.TableName = "BONDJV";
                ldt_BondDetails.WriteXml(lcXmlBondPath, XmlWriteMode.WriteSchema);
            }
            // The empty table is only a placeholder; the data layer result replaces it on the next
            // statement.
            ldt_BondDetails = new DataTable();


            // The bank file paths and lcBondXmlFile are empty strings when the option is not GSJV.
            // tcOutputfile comes back from this call and is used only in the GSJV branch.
            ldt_BondDetails = dalCtr.getJvdetaforreversalfin(lcXmlBondPath, lcPath,
            tdTransactiondate, tcSeriescode, tcSeriestag, tcExchcode, tcNarrationline1,
            tcNarrationline2,  tcNarrationline3, tcNarrationline4,
            tcDebitac, tnSebimtfproduct, out tcOutputfile, tnUseMarginaccount, lcOption, tnNewcircular, tdTplus1date,
            tnGrossPayin, lcbkreceiptpath, lcbkpaymentpath, lcBondXmlFile,tcCashbankcode, tnCqddno, tnTransfertomarginaccount, tnMtfmovementonly);

            // The data layer object serves this single query and is released before the result is
            // shaped.
            dalCtr.Dispose();
            dalCtr = null;


            if (lcOption == "GSJV")
            {
                List<Model.SCPaymentImport> _listPayment = new List<Model.SCPaymentImport>();
                // If the data layer produced no file, the list stays empty and the check below
                // throws.
                if(File.Exists(tcOutputfile))
                {
                    // Parses the output file into payment import rows.
                    _listPayment =  new bllPaymentDeterminationReport(CurrUserObj).getPymtKotakFiletoLst(tcOutputfile);
                }
                
                // Both a null list and an empty list end in the same exception.
                if(_listPayment == null || _listPayment.Count==0)
                    throw new Exception("Nothing to Export");
                return Compressor.Execute<List<Model.SCPaymentImport>>(_listPayment);
            }
            else
            {                
                // Each row of the data layer table becomes one ScJvImport, in table order.
                List<Model.ScJvImport> list_scJvType = ToScJvImportList(ldt_BondDetails);
                return Compressor.Execute<List<Model.ScJvImport>>(list_scJvType);
            }
        }

        /// <summary>
        /// Combines folder and file and checks that the resolved path stays inside the folder.
        /// Example: folder "C:\dl\" with file "..\x.xml" resolves to "C:\x.xml", which does not
        /// start with "C:\dl\", so it throws. The folder must end with a separator, because "C:\dl"
        /// + "x.xml" gives "C:\dlx.xml" and fails the check. A null or empty folder is checked
        /// against the current directory.
        /// </summary>
        private static string getFileInDownloadFolder(string tcFolder, string tcFile)
        {
            string lcRoot = Path.GetFullPath(string.IsNullOrEmpty(tcFolder) ? "." : tcFolder);
            // Adding the separator stops a sibling such as "C:\dl2\" from passing as a match for
            // root "C:\dl".
            if (!lcRoot.EndsWith(Path.DirectorySeparatorChar.ToString()))
                lcRoot += Path.DirectorySeparatorChar;
            string lcFull = Path.GetFullPath(tcFolder + tcFile);
            // The comparison ignores case, so a path that differs from the root only in letter
            // case is accepted. The exception names tcXmlfile, the caller's parameter, rather than
            // tcFile.
            if (!lcFull.StartsWith(lcRoot, StringComparison.OrdinalIgnoreCase))
                throw new ArgumentException("Invalid file name", "tcXmlfile");
            return lcFull;
        }

        /// <summary>
        /// Maps rows by column name; a column missing from the table makes the DataRow indexer
        /// throw. The source column "Intereset" fills Interest and "ClosingRate" fills ClosegRate,
        /// so those spellings must match the data layer's columns. The finally block is empty, so
        /// any exception reaches the caller.
        /// </summary>
        List<Model.ScJvImport> ToScJvImportList(DataTable dtScImport)
        {
            List<Model.ScJvImport> _scJvType = null;

            try
            {
                _scJvType = dtScImport.Rows.Cast<DataRow>().Select(_dr => new Model.ScJvImport()
                {
                    CreationDateTime = _dr["CreationDateTime"].ToDateTime(),
                    Slipnumber = _dr["Slipnumber"].ToString(),
                    Seriesdesc = _dr["Seriesdesc"].ToString(),
                    Tradingdate = _dr["Tradingdate"].ToDateTime(),
                    Transactiondate = _dr["Transactiondate"].ToDateTime(),
                    Fromclientacctype = _dr["Fromclientacctype"].ToString(),
                    Fromclientsubtype = _dr["Fromclientsubtype"].ToString(),
                    Fromclientcode = _dr["Fromclientcode"].ToString(),
                    Fromclientname = _dr["Fromclientname"].ToString(),
                    Toclientacctype = _dr["Toclientacctype"].ToString(),
                    Toclientsubtype = _dr["Toclientsubtype"].ToString(),
                    Toclientcode = _dr["Toclientcode"].ToString(),
                    Toclientname = _dr["Toclientname"].ToString(),
                    Securitycode = _dr["Securitycode"].ToString(),
                    ISIN = _dr["ISIN"].ToString(),
                    Security_Description = _dr["Security_Description"].ToString(),
                    Security_Category = _dr["Security_Category"].ToString(),
                    Rate = _dr["Rate"].ToDecimal(),
                    Quantity = _dr["Quantity"].ToDecimal(),
                    Amount = _dr["Amount"].ToDecimal(),

                    Systemrefno = _dr["Systemrefno"].ToString(),
                    Client_refno = _dr["Client_refno"].ToString(),
                    Rate2 = _dr["Rate2"].ToDecimal(),
                    Amount2 = _dr["Amount2"].ToDecimal(),
                    Charges = _dr["Charges"].ToDecimal(),
                    Interest = _dr["Intereset"].ToDecimal(),
                    ClosegRate = _dr["ClosingRate"].ToDecimal(),
                    ClosingObligation = _dr["ClosingObligation"].ToDecimal(),
                    Dailymarketto_market = _dr["Dailymarkettomarket"].ToDecimal(),
                    Netclosingobligation = _dr["Netclosingobligation"].ToDecimal(),
                    Company_Bankacname = _dr["Company_Bankacname"].ToString(),
                    Company_Bankacno = _dr["Company_Bankacno"].ToString(),
                    Company_Bankname = _dr["Company_Bankname"].ToString(),
                    Company_Ifsccode = _dr["Company_IFSCCode"].ToString(),
                }).ToList();
            }
            finally
            {

            }

            return _scJvType;
        }

        /// <summary>
        /// Maps a control-sheet table back into model rows, one per DataRow, using the same
        /// column-name rules as ToScJvImportList: each named column must exist.
        /// </summary>
        List<Model.ModNBFCControlSheetSC> ToControlSheetList(DataTable dtGenericJv)
        {
           
            // AsParallel converts rows on several threads, and AsOrdered keeps the output list in
            // the table's row order.
            return (from _dr in dtGenericJv.AsEnumerable().AsParallel().AsOrdered().Cast<DataRow>() select new Model.ModNBFCControlSheetSC()
                {
                    // srno goes through toNumericId, and BlockCallAuction and BlockId go through
                    // toNumeric, while the other numeric columns use ToDecimal.
                    srno = _dr["srno"].toNumericId(),
                    paymentdate = _dr["paymentdate"].ToDateTime(),
                    receiptdate = _dr["receiptdate"].ToDateTime(),
                    pptybankcode = _dr["pptybankcode"].ToString(),
                    pptybankname = _dr["pptybankname"].ToString(),
                    pptyclientid = _dr["pptyclientid"].ToString(),
                    pptyisinno = _dr["pptyisinno"].ToString(),
                    pptymarketcode = _dr["pptymarketcode"].ToString(),
                    pptynarration = _dr["pptynarration"].ToString(),
                    pptytrancode = _dr["pptytrancode"].ToString(),
                    pptyvalue = _dr["pptyvalue"].ToDecimal(),
                    pptyadd1 = _dr["pptyadd1"].ToString(),
                    pptyadd2 = _dr["pptyadd2"].ToString(),
                    pptyadd3 = _dr["pptyadd3"].ToString(),
                    pptybankaccno = _dr["pptybankaccno"].ToString(),
                    pptybankdocno =  _dr["pptybankdocno"].ToString(),
                    pptyifsc1 = _dr["pptyifsc1"].ToString(),
                    pptyifsc2 = _dr["pptyifsc2"].ToString(),
                    pptyifsc3 = _dr["pptyifsc3"].ToString(),
                    pptyifsc4 = _dr["pptyifsc4"].ToString(),
                    pptyifsc5 = _dr["pptyifsc5"].ToString(),
                    pptymicr = _dr["pptymicr"].ToDecimal(),
                    pptypinno = _dr["pptypinno"].ToDecimal(),
                    rcvbankcode = _dr["rcvbankcode"].ToString(),
                    rcvbankname = _dr["rcvbankname"].ToString(),
                    rcvclientid = _dr["rcvclientid"].ToString(),
                    rcvisinno = _dr["rcvisinno"].ToString(),
                    rcvmarketcode = _dr["rcvmarketcode"].ToString(),
                    rcvnarration = _dr["rcvnarration"].ToString(),
                    rcvadd1 = _dr["rcvadd1"].ToString(),
                    rcvadd2 = _dr["rcvadd2"].ToString(),
                    rcvadd3 = _dr["rcvadd3"].ToString(),
                    rcvbankaccno = _dr["rcvbankaccno"].ToString(),
                    rcvbankdocno = _dr["rcvbankdocno"].ToString(),
                    rcvifsc1 = _dr["rcvifsc1"].ToString(),
                    rcvifsc2 = _dr["rcvifsc2"].ToString(),
                    rcvifsc3 = _dr["rcvifsc3"].ToString(),
                    rcvifsc4 = _dr["rcvifsc4"].ToString(),
                    rcvifsc5 = _dr["rcvifsc5"].ToString(),
                    rcvmicr = _dr["rcvmicr"].ToDecimal(),
                    rcvpinno = _dr["rcvpinno"].ToDecimal(),
                    rcvtrancode = _dr["rcvtrancode"].ToString(),
                    selectvalue = _dr["selectvalue"].ToDecimal(),
                    partflagext = _dr["partflagext"].ToString(),
                    paystatus = _dr["paystatus"].ToString(),
                    receivestatus = _dr["receivestatus"].ToString(),
                    Fillercolumn = _dr["Fillercolumn"].ToString(),
                    gripcredit = _dr["gripcredit"].ToDecimal(),
                    presuspense = _dr["presuspense"].ToDecimal(),
                    selectquantity = _dr["selectquantity"].ToDecimal(),
                    pptypayinnature = _dr["pptypayinnature"].ToString(),
                    rcvpayinnature = _dr["rcvpayinnature"].ToString(),
                    selectrecord = _dr["selectrecord"].ToDecimal(),
                    selectrecordqty = _dr["selectrecordqty"].ToDecimal(),
                    pptydpclmasterid = _dr["pptydpclmasterid"].ToDecimal(),
                    pptydpinternalid = _dr["pptydpinternalid"].ToDecimal(),
                    rcvdpclmasterid = _dr["rcvdpclmasterid"].ToDecimal(),
                    rcvdpinternalid = _dr["rcvdpinternalid"].ToDecimal(),
                    tokencode = _dr["tokencode"].ToString(),

                    setptype = _dr["setptype"].ToString(),
                    setpno = _dr["setpno"].ToDecimal(),
                    CashCategory = _dr["CashCategory"].ToDecimal(),
                    GtoRec = _dr["GtoRec"].ToString(),
                    SellpayinnatureDeliveryMethod = _dr["SellpayinnatureDeliveryMethod"].ToString(),
                    BuypayinnatureDeliveryMethod = _dr["BuypayinnatureDeliveryMethod"].ToString(),
                    BlockCallAuction = _dr["BlockCallAuction"].toNumeric(),
                    BlockId = _dr["BlockId"].toNumeric(),
                    BankFees = _dr["BankFees"].ToDecimal(),
                    BrokFees = _dr["BrokFees"].ToDecimal(),
                    SebiFees = _dr["SebiFees"].ToDecimal(),
                    Levis = _dr["Levis"].ToDecimal(),
                    BillAmount = _dr["BillAmount"].ToDecimal(),
                    BillDiscCharges = _dr["BillDiscCharges"].ToDecimal(),
                    BillDiscInterest = _dr["BillDiscInterest"].ToDecimal(),
                    BillDiscQty = _dr["BillDiscQty"].ToDecimal(),
                    BillDiscDays = _dr["BillDiscDays"].ToDecimal(),
                }).ToList();

        }
        #endregion ----------------

        #region ----------------Contractregister---------------
        /// <summary>
        /// Returns the register rows for the date range. The option string both drives the data
        /// layer query and picks the row mapper.
        /// </summary>
        public clsZipFile Contractregister(DateTime tdStartdate, DateTime tdEnddate, string tcOptiontyp, bool tlOntheflycalculation, bool tlInteroperability)
        {
          
            DataTable ldt_BondDetails = new DataTable();
            dalContractRegister dalCtr = new dalContractRegister(CurrUserObj);
            ldt_BondDetails = dalCtr.Contractregister(tdStartdate, tdEnddate, tcOptiontyp, tlOntheflycalculation, tlInteroperability);
            dalCtr.Dispose();
            dalCtr = null;

            // The match is a case-sensitive substring test, so any option text containing
            // "Check-Pending Confirm" goes to FillContractRegSC.
            List<Model.ModContractRegSC> contractRegSctype = tcOptiontyp.Contains("Check-Pending Confirm") ? FillContractRegSC(ldt_BondDetails) : ToContractRegList(ldt_BondDetails);

            List<Model.ListContainer> l_contractReg = new List<Model.ListContainer>();
            // The mapped list is compressed into bytes, and AddCollection wraps those bytes in a
            // ListContainer list.
            l_contractReg = Compressor.AddCollection(Compressor.ExeByte<List<Model.ModContractRegSC>>(contractRegSctype));

            // The container list is compressed once more, so the caller unpacks two layers to
            // reach the rows.
            return Compressor.Execute<List<Model.ListContainer>>(l_contractReg);
        }


        #endregion
    }
}
