using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Model;
using DAL;
using BLL;
using System.Globalization;
using System.Diagnostics.Eventing.Reader;
namespace BLL
{
    public class BLLOutSourceStatic : BllDisposable
    {
        #region Contructor

        /// <summary>
        /// Common Constructor Invoked From All BLL Classes.
        /// </summary>
        public BLLOutSourceStatic(modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }

        /// Contructor
        #endregion


        #region Common Constructor
        private modUser CurrUserObj { get; set; }
        #endregion

        public clsZipFile GetDate(string tcfirmnumber, DateTime tdformdate)
        {
            DataTable lDataTable = new DAL.DALOutSourceStatic(CurrUserObj).getTransactiondate(tcfirmnumber, tdformdate);
            return Compressor.Execute <List<GetTranlessdate>>(BLLOutSourceStatic.GetTransactionDate(lDataTable));
        }
        #region Send TransactionDate
        public static List<GetTranlessdate> GetTransactionDate(DataTable vDataTable)
        {
            List<GetTranlessdate> lGetTransactiondate = null;

            try
            {
                lGetTransactiondate = vDataTable.Rows.Cast<DataRow>().Select(x =>
                    new GetTranlessdate
                    {
                        _TdTransactiondate = bllBase.DateTime(x[Reports.StringTable.Get(142224)]),
                        _TdTransactionlessdate = bllBase.DateTime(x[Reports.StringTable.Get(1035535)]),
                    }).ToList();

                return lGetTransactiondate;
            }
            finally
            {

            }
        }
        #endregion

        public clsZipFile GetFirm()
        {
            DataTable lDataTable = new DAL.dalLDClassLibrary(CurrUserObj).GetFirmMaster("");
            var lGetFirmMaster = bllCommon.FillGetFirmMasterSC (lDataTable);

            var lContainer = new List<ListContainer>();

            lContainer = Compressor.AddCollection(Compressor.ExeByte(lGetFirmMaster));

            return Compressor.Execute(lContainer);
        }

        #region transactiondetails
        public static List<SettleDet> GetListTransactiondet(DataTable vDataTable)
        {
            List<SettleDet> lGettransdet = null;

            try
            {
                lGettransdet = vDataTable.Rows.Cast<DataRow>().Select(x =>
                    new SettleDet
                    {
                        _VALLAN = bllBase.Double(x[Reports.StringTable.Get(477292)]),
                        _SETTLEVALLAN = bllBase.Double(x[Reports.StringTable.Get(942359)]),
                    }).ToList();

                return lGettransdet;
            }
            finally
            {

            }
        }
        #endregion
        #region getOutSourceStatic
        public clsZipFile getOutSourceStatic(string tcfirmnumber, DateTime tdfromdate, DateTime tdtodate, int tncommodity, string tcImportClientList)
        {
            DataTable lDataTable = null;
            int tcsegment = 0;

            lDataTable = new DAL.DALOutSourceStatic(CurrUserObj).getOutSourceStatic(tcfirmnumber, tdfromdate, tdtodate, tcsegment, tncommodity, tcImportClientList);

            return Compressor.Execute(BLLOutSourceStatic.GetOutSourceStatic(lDataTable, tncommodity));
        }

        public static List<OutSourceStaticEntity> GetOutSourceStatic(DataTable vDataTable, int tncommodity)
        {
            List<OutSourceStaticEntity> tcOutSourceStatic = null;
            try
            {                
                if (vDataTable != null)
                {
                    if (tncommodity == 1) 
                    {
                        tcOutSourceStatic = vDataTable.Rows.Cast<DataRow>().Select(x =>
                            new OutSourceStaticEntity
                            {
                                _CSERVICEBRANCH = bllBase.String(x["CSERVICEBRANCH"]),
                                _CBRANCHCODE = bllBase.String(x["CBRANCHCODE"]),
                                _CCLIENTCODE = bllBase.String(x["CCLIENTCODE"]),
                                _UCCCLIENTCATEGORY = bllBase.String(x["UCCCLIENTCATEGORY"]),
                                _NNSEROLLING = bllBase.Double(x[Reports.StringTable.Get(1362695)]),
                                _NNSET2T = bllBase.Double(x[Reports.StringTable.Get(1362720)]),
                                _NBSEROLLING = bllBase.Double(x[Reports.StringTable.Get(1362743)]),
                                _NBSET2T = bllBase.Double(x[Reports.StringTable.Get(1362776)]),
                                _NNSEFUTURES = bllBase.Double(x[Reports.StringTable.Get(1362807)]),
                                _NNSECURRENCY = bllBase.Double(x[Reports.StringTable.Get(1362832)]),
                                _NNSEFUTURESBILL = bllBase.Double(x[Reports.StringTable.Get(1362865)]),
                                _NNSECURRENCYBILL = bllBase.Double(x[Reports.StringTable.Get(1362890)]),
                                _NMCXCURRENCY = bllBase.Double(x[Reports.StringTable.Get(1362923)]),
                                _NMCXCURRENCYBILL = bllBase.Double(x[Reports.StringTable.Get(1362948)]),
                                _NECONFIRMATION = bllBase.Double(x[Reports.StringTable.Get(1052762)]),
                            }).ToList();
                    }
                    else
                    {
                        tcOutSourceStatic = vDataTable.Rows.Cast<DataRow>().Select(x =>
                            new OutSourceStaticEntity
                            {
                                _CSERVICEBRANCH = bllBase.String(x["CSERVICEBRANCH"]),
                                _CBRANCHCODE = bllBase.String(x["CBRANCHCODE"]),
                                _CCLIENTCODE = bllBase.String(x["CCLIENTCODE"]),
                                _UCCCLIENTCATEGORY = bllBase.String(x["UCCCLIENTCATEGORY"]),
                                _NNSEROLLING = bllBase.Double(x[Reports.StringTable.Get(1362981)]),
                                _NNSET2T = bllBase.Double(x[Reports.StringTable.Get(1363004)]),
                                _NBSEROLLING = bllBase.Double(x[Reports.StringTable.Get(1363019)]),
                                _NBSET2T = bllBase.Double(x[Reports.StringTable.Get(1363042)]),
                                _NNSEFUTURES = bllBase.Double(x[Reports.StringTable.Get(1363057)]),
                                _NNSECURRENCY = bllBase.Double(x[Reports.StringTable.Get(1363080)]),
                                _NNSEFUTURESBILL = bllBase.Double(x[Reports.StringTable.Get(1363105)]),
                                _NNSECURRENCYBILL = bllBase.Double(x[Reports.StringTable.Get(1363136)]),
                                _NMCXCURRENCY = bllBase.Double(x[Reports.StringTable.Get(1363169)]),
                                _NMCXCURRENCYBILL = bllBase.Double(x[Reports.StringTable.Get(1363194)]),
                                _NMARGINSTMT = bllBase.Double(x[Reports.StringTable.Get(1363227)]),
                                _NSPECIALENVELOPE = bllBase.Double(x[Reports.StringTable.Get(1363250)]),
                                _NBSEFUTURES = bllBase.Double(x[Reports.StringTable.Get(1363283)]),
                                _NBSEBILL = bllBase.Double(x[Reports.StringTable.Get(1363306)]),
                                _NMCXSXROLLING = bllBase.Double(x[Reports.StringTable.Get(1363323)]),
                                _NMCXSXT2T = bllBase.Double(x[Reports.StringTable.Get(1363350)]),
                                _NMCXSXFUTURES = bllBase.Double(x[Reports.StringTable.Get(1363369)]),
                                _NMCXSXBILL = bllBase.Double(x[Reports.StringTable.Get(1363396)]),
                                _NBSEOFS = bllBase.Double(x[Reports.StringTable.Get(1363417)]),
                                _NNSEOFS = bllBase.Double(x[Reports.StringTable.Get(1363432)]),
                                _NECONFIRMATION = bllBase.Double(x[Reports.StringTable.Get(1052762)]),
                                _NBSECURR = bllBase.Double(x[Reports.StringTable.Get(1363447)]),
                                _NBSECURRBILL = bllBase.Double(x[Reports.StringTable.Get(1363472)]),
                            }).ToList();
                    }
                }
                return tcOutSourceStatic;
            }
            finally
            {

            }
        }

        
        public clsZipFile getOutsourcefilewithnewformat(string tcfirmnumber, DateTime tdfromdate, DateTime tdtodate, int tncommodity, string tcImportClientList, int tnBounceContract, string FileFormat)
        {
            DataTable lDataTable = null;
            int tcsegment = 0;            

            lDataTable = new DAL.DALOutSourceStatic(CurrUserObj).getOutSourceStaticwithnewformat(tcfirmnumber, tdfromdate, tdtodate, tcsegment, tncommodity, tcImportClientList, tnBounceContract, FileFormat);

            return Compressor.Execute(BLLOutSourceStatic.GetOutSourceStaticnewform(lDataTable, tncommodity, tnBounceContract, FileFormat));
        }
        public static List<OutSourceStaticnewformat> GetOutSourceStaticnewform(DataTable vDataTable, int tncommodity, int tnBounceContract, string tcFileFormat = "")
        {
            List<OutSourceStaticnewformat> tcOutSourceStatic = null;
            try
            {
                if (vDataTable != null)
                {
                    if (tncommodity == 1)
                    {
                        if(tcFileFormat == "FOXIT" && tnBounceContract == 1)
                        {
                            tcOutSourceStatic = vDataTable.Rows.Cast<DataRow>().Select(x =>
                           new OutSourceStaticnewformat
                           {
                               _NNOOFCONTRACT = bllBase.Int32(x["NNOOFCONTRACT"]),
                               _DTRANDATE = DateTime.ParseExact(bllBase.DateTime(x["DTRANDATE"]).ToString("MMM dd yyyy"), "MMM dd yyyy", new CultureInfo("en-US")),
                               _CCLIENTCODE = bllBase.String(x["CCLIENTCODE"]),
                               _CCLIENTNAME = bllBase.String(x["CCLIENTNAME"]),
                               _CBRANCHCODE = bllBase.String(x["CBRANCHCODE"]),
                               _CPRINTBRANCH = bllBase.String(x["CPRINTBRANCH"]),
                               _CADDRESS1 = bllBase.String(x["CADDRESS1"]),
                               _CADDRESS2 = bllBase.String(x["CADDRESS2"]),
                               _CADDRESS3 = bllBase.String(x["CADDRESS3"]),
                               _CCITY = bllBase.String(x["CCITY"]),
                               _CSTATE = bllBase.String(x["CSTATE"]),
                               _NPINCODE = bllBase.Int32(x["NPINCODE"]),
                               NCOMMONCONTCTR = x.Table.Columns.Contains("NCOMMONCONTCTR") ? bllBase.Int32(x["NCOMMONCONTCTR"]) : 0,
                               NCOMMONBILLCTR = x.Table.Columns.Contains("NCOMMONBILLCTR") ? bllBase.Int32(x["NCOMMONBILLCTR"]) : 0,
                               _NMARGIN = bllBase.Int32(x["NMASTERSEMARGIN"]),
                               _NEXCH3CONT = bllBase.Int32(x["NEXCH3CONT"]),
                               _NEXCH3BILL = bllBase.Int32(x["NEXCH3BILL"]),
                               _NEXCH4CONT = bllBase.Int32(x["NEXCH4CONT"]),
                               _NEXCH4BILL = bllBase.Int32(x["NEXCH4BILL"]),
                               _CECONFIRMATION = bllBase.String(x["CECONFIRMATION"]),
                           }).ToList();
                        }
                        else
                        {
                            tcOutSourceStatic = vDataTable.Rows.Cast<DataRow>().Select(x =>
                            new OutSourceStaticnewformat
                            {
                                _NNOOFCONTRACT = bllBase.Int32(x["NNOOFCONTRACT"]),
                                _DTRANDATE = DateTime.ParseExact(bllBase.DateTime(x["DTRANDATE"]).ToString("MMM dd yyyy"), "MMM dd yyyy", new CultureInfo("en-US")),
                                _CBRANCHCODE = bllBase.String(x["CBRANCHCODE"]),
                                _CCLIENTCODE = bllBase.String(x["CCLIENTCODE"]),
                                _CCLIENTNAME = bllBase.String(x["CCLIENTNAME"]),
                                _CADDRESS1 = bllBase.String(x["CADDRESS1"]),
                                _CADDRESS2 = bllBase.String(x["CADDRESS2"]),
                                _CADDRESS3 = bllBase.String(x["CADDRESS3"]),
                                _CCITY = bllBase.String(x["CCITY"]),
                                _CSTATE = bllBase.String(x["CSTATE"]),
                                _NPINCODE = bllBase.Int32(x["NPINCODE"]),
                                _CPRINTBRANCH = bllBase.String(x["CPRINTBRANCH"]),
                                _NMCXCONTCTR = bllBase.Int32(x["NMCXCONTCTR"]),
                                _NMCXBILLCTR = bllBase.Int32(x["NMCXBILLCTR"]),
                                _NNCDXCONTCTR = bllBase.Int32(x["NNCDXCONTCTR"]),
                                _NNCDXBILLCTR = bllBase.Int32(x["NNCDXBILLCTR"]),
                                _NEXCH3CONT = bllBase.Int32(x["NEXCH3CONT"]),
                                _NEXCH3BILL = bllBase.Int32(x["NEXCH3BILL"]),
                                _NEXCH4CONT = bllBase.Int32(x["NEXCH4CONT"]),
                                _NEXCH4BILL = bllBase.Int32(x["NEXCH4BILL"]),
                                NCOMMONCONTCTR = x.Table.Columns.Contains("NCOMMONCONTCTR") ? bllBase.Int32(x["NCOMMONCONTCTR"]) : 0,
                                _CECONFIRMATION = bllBase.String(x["CECONFIRMATION"]),
                                _NMARGIN = tnBounceContract == 1 ? bllBase.Int32(x["NMASTERSEMARGIN"]) : bllBase.Int32(x["NSEMARGIN"]),
                            }).ToList();
                        }                        
                    }
                    else
                    {
                        tcOutSourceStatic = vDataTable.Rows.Cast<DataRow>().Select(x =>    
                            new OutSourceStaticnewformat
                            {
                                _NNOOFCONTRACT = bllBase.Int32(x["NNOOFCONTRACT"]),
                                _DTRANDATE = DateTime.ParseExact(bllBase.DateTime(x["DTRANDATE"]).ToString("MMM dd yyyy"), "MMM dd yyyy", new CultureInfo("en-US")),
                                _CCLIENTCODE = bllBase.String(x["CCLIENTCODE"]),
                                _CCLIENTNAME = bllBase.String(x["CCLIENTNAME"]),
                                _UCCCLIENTCATEGORY = bllBase.String(x["UCCCLIENTCATEGORY"]),
                                _CSERVICEBRANCH = bllBase.String(x["CSERVICEBRANCH"]),
                                _CBRANCHCODE = bllBase.String(x["CBRANCHCODE"]),
                                _CADDRESS1 = bllBase.String(x["CADDRESS1"]),
                                _CADDRESS2 = bllBase.String(x["CADDRESS2"]),
                                _CADDRESS3 = bllBase.String(x["CADDRESS3"]),
                                _CCITY = bllBase.String(x["CCITY"]),
                                _CSTATE = bllBase.String(x["CSTATE"]),
                                _NPINCODE = bllBase.Int32(x["NPINCODE"]),
                                _NPRINTCONT = bllBase.Int32(x["NPRINTCONT"]),
                                _NPRINTMARG = bllBase.Int32(x["NPRINTMARG"]),
                                NPRNPLEDGE = x.Table.Columns.Contains("NPRNPLEDGE") ? bllBase.Int32(x["NPRNPLEDGE"]) : 0
                            }).ToList();
                    }
                }
                return tcOutSourceStatic;
            }
            finally
            {

            }
        }
        #endregion
    }
}
