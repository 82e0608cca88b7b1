/*
 * These helpers turn result rows into model objects and supply small functions that work with
 * them. Each To… converter creates a new model, reads fixed column names from one DataRow, and
 * passes every cell through the matching bllBase helper: String, Int32, Double, DateTime or
 * Boolean. The one-line Get/Is methods each return a single property, so they can be passed
 * wherever a key or predicate delegate is expected. CombineContractAndRemissier merges a contract
 * parameter with a remissier exchange record into the private flat ContractRemissierDetail. No
 * method keeps state between calls.
 */
using System;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Model;

namespace DAL
{
    public partial class dalClientInformation
    {
        /// <summary>
        /// Flat record built in this file only by CombineContractAndRemissier. Most text fields
        /// come from ContractParameterSC, and Ccashsegmentbusiness, Futuresbusiness and
        /// Optionbusiness come from RemissierExchDetailSC. The three base-or-floor fields of
        /// ContractParameterSC have no slot here and are dropped by the merge.
        /// </summary>
        private sealed class ContractRemissierDetail
        {
            public string Exchcode { get; set; }
            public string Cprintcont { get; set; }
            public string Cscripcont { get; set; }
            public string Cordercont { get; set; }
            public string Ctrdcont { get; set; }
            public string Cmktfourdigit { get; set; }
            public string Cnetfourdigit { get; set; }
            public string Cbroktwodigit { get; set; }
            public string Cbrokincrementdecrement { get; set; }
            public string Cincrmkt { get; set; }
            public string Cincrnet { get; set; }
            public string Cincludestt { get; set; }
            public string Cincludestax { get; set; }
            public string Cincludestmp { get; set; }
            public string Cinclttchar { get; set; }
            public string Ccashsegmentbusiness { get; set; }
            public string Futuresbusiness { get; set; }
            public string Optionbusiness { get; set; }
            public string Cinculdeother { get; set; }
            public string Cspanintereston { get; set; }
            /// <summary>
            /// Holds whatever ToPlanBasedValue returns for the contract's NPlanBased value.
            /// </summary>
            public int NPlanBased { get; set; }
            public string CRoundOffStamp { get; set; }
            public string CStampIncDec { get; set; }
            /// <summary>
            /// Holds whatever ToIntraZeroValue returns for the contract's NINTRAZEROBROKSTR value.
            /// </summary>
            public int NINTRAZEROBROK { get; set; }
        }

        /// <summary>
        /// Reads six columns. Every name must exist in the row's table, because the DataRow string
        /// indexer throws ArgumentException for an unknown column. The two date columns go through
        /// bllBase.DateTime and the rest through bllBase.String.
        /// </summary>
        private static SegmentActivationDetailsSC ToSegmentActivationDetails(DataRow oDataRow)
        {
            var segmentActivation = new SegmentActivationDetailsSC();
            segmentActivation.Cexchcode = bllBase.String(oDataRow["Cexchcode"]);
            segmentActivation.Csegmentactivation = bllBase.String(oDataRow["Csegmentactivation"]);
            segmentActivation.Cflag = bllBase.String(oDataRow["Cflag"]);
            segmentActivation.Dtagreementdate = bllBase.DateTime(oDataRow["Dtagreementdate"]);
            segmentActivation.Creasonforactivation = bllBase.String(oDataRow["Creasonforactivation"]);
            segmentActivation.Dtclosuredate = bllBase.DateTime(oDataRow["Dtclosuredate"]);
            return segmentActivation;
        }

        /// <summary>
        /// Cproductcode is read with bllBase.Int32 despite its C prefix, so the column must hold
        /// something that helper can turn into an integer.
        /// </summary>
        private static ProductActivationDetailsSC ToProductActivationDetails(DataRow oDataRow)
        {
            var productActivation = new ProductActivationDetailsSC();
            productActivation.Cproductcode = bllBase.Int32(oDataRow["Cproductcode"]);
            productActivation.Cprodflag = bllBase.String(oDataRow["Cprodflag"]);
            productActivation.Cpayoutstatusquo = bllBase.String(oDataRow["Cpayoutstatusquo"]);
            return productActivation;
        }

        /// <summary>
        /// Returns the Ndefault flag, so a list of DP entries can be filtered or ordered with this
        /// method as the predicate.
        /// </summary>
        private static bool IsDefaultDp(DPDetailsSC item) => item.Ndefault;

        /// <summary>
        /// Returns Ndptransno as the DP entry's ordering or lookup key.
        /// </summary>
        private static long GetDpTransNo(DPDetailsSC item) => item.Ndptransno;


        /// <summary>
        /// Returns Ntrannumber as the bank entry's ordering or lookup key.
        /// </summary>
        private static int GetBankTranNumber(BankDetailsSC item) => item.Ntrannumber;

        /// <summary>
        /// Maps Cexchcode, Cexchname and Cflag. ToExchangeDetail reads the same three columns into
        /// the same type, so both give equal results for the same row.
        /// </summary>
        private static ExchMasterDetailSC ToExchMasterDetail(DataRow oDataRow)
        {
            var exchMaster = new ExchMasterDetailSC();
            exchMaster.Exchcode = bllBase.String(oDataRow["Cexchcode"]);
            exchMaster.Exchname = bllBase.String(oDataRow["Cexchname"]);
            exchMaster.Cflag = bllBase.String(oDataRow["Cflag"]);
            return exchMaster;
        }

        /// <summary>
        /// Most column names are written in lower case. DataRow name lookup falls back to
        /// case-insensitive matching when no exact-case column exists, so these can still match
        /// columns with capitalised names. The property names do not always follow the column
        /// names; see Cspanintereston and the last two flags.
        /// </summary>
        private static ContractParameterSC ToContractParameter(DataRow oDataRow)
        {
            var contractParameter = new ContractParameterSC();
            contractParameter.Exchcode = bllBase.String(oDataRow["Cexchcode"]);
            contractParameter.Cprintcont =  bllBase.String(oDataRow["cprintcont"]) ;
            contractParameter.Cscripcont =  bllBase.String(oDataRow["cscripcont"]) ;
            contractParameter.Cordercont = bllBase.String(oDataRow["cordercont"]) ;
            contractParameter.Ctrdcont =  bllBase.String(oDataRow["ctrdcont"]) ;
            contractParameter.Cmktfourdigit =  bllBase.String(oDataRow["cmktfourdigit"]) ;
            contractParameter.Cnetfourdigit =  bllBase.String(oDataRow["cnetfourdigit"]) ;
            contractParameter.Cbroktwodigit = bllBase.String(oDataRow["cbroktwodigit"]) ;
            contractParameter.Cbrokincrementdecrement = bllBase.String(oDataRow["cbrokincrementdecrement"]) ;
            contractParameter.Cincrmkt =  bllBase.String(oDataRow["cincrmkt"]) ;
            contractParameter.Cincrnet =  bllBase.String(oDataRow["cincrnet"]) ;
            contractParameter.Cincludestt =  bllBase.String(oDataRow["cincludestt"]) ;
            contractParameter.Cincludestax =  bllBase.String(oDataRow["cincludestax"]) ;
            contractParameter.Cincludestmp =  bllBase.String(oDataRow["cincludestmp"]) ;
            contractParameter.Cinclttchar = bllBase.String(oDataRow["cinclttchar"]) ;
            contractParameter.Csbaseorfloor = bllBase.String(oDataRow["csbaseorfloor"]) ;
            contractParameter.Csdbaseorfloor =  bllBase.String(oDataRow["csdbaseorfloor"]) ;
            contractParameter.Csdobaseorfloor = bllBase.String(oDataRow["csdobaseorfloor"]);
            contractParameter.Cinculdeother = bllBase.String(oDataRow["cinculdeother"]);
            // Cspanintereston is filled from the cinterestontds column, not from a column of its
            // own name.
            contractParameter.Cspanintereston =  bllBase.String(oDataRow["cinterestontds"]) ;
            // Stores the plan flag as an int. Whatever bllBase.Boolean treats as true becomes 1,
            // and everything else becomes 0.
            contractParameter.NPlanBasedVal = bllBase.Boolean(oDataRow["NPlanBased"]) ? 1 : 0;
            contractParameter.CRoundOffStamp =  bllBase.String(oDataRow["CRoundOffStamp"]);
            contractParameter.CStampIncDec =  bllBase.String(oDataRow["CStampIncDec"]);
            // Uses an ordinal, case-sensitive compare. "Yes" gives 1, while "YES", "yes", an empty
            // value or a null result from bllBase.String all give 0.
            contractParameter.NINTRAZEROBROK = (bllBase.String(oDataRow["INTRAZERO"]) == "Yes") ? 1 : 0;
            return contractParameter;
        }

        /// <summary>
        /// Returns the contract's exchange code as its key, matching GetRemissierExchCode, so the
        /// two lists can be paired by exchange code.
        /// </summary>
        private static string GetContractExchCode(ContractParameterSC item) => item.Exchcode;

        /// <summary>
        /// Returns the remissier record's exchange code as its key, the counterpart of
        /// GetContractExchCode.
        /// </summary>
        private static string GetRemissierExchCode(RemissierExchDetailSC item) => item.Exchcode;

        /// <summary>
        /// Takes the exchange code and contract text fields from cont and the three business fields
        /// from rem. The caller is expected to pass a pair with the same exchange code, since
        /// rem.Exchcode is never read or checked. Cinculdeother falls back to "NO" when null, empty
        /// or whitespace: "  " becomes "NO", while "Y" is kept. NPlanBased and NINTRAZEROBROK go
        /// through ToPlanBasedValue and ToIntraZeroValue rather than being copied.
        /// </summary>
        private ContractRemissierDetail CombineContractAndRemissier(ContractParameterSC cont, RemissierExchDetailSC rem)
            => new ContractRemissierDetail
            {
                Exchcode = cont.Exchcode,
                Cprintcont = cont.Cprintcont,
                Cscripcont = cont.Cscripcont,
                Cordercont = cont.Cordercont,
                Ctrdcont = cont.Ctrdcont,
                Cmktfourdigit = cont.Cmktfourdigit,
                Cnetfourdigit = cont.Cnetfourdigit,
                Cbroktwodigit = cont.Cbroktwodigit,
                Cbrokincrementdecrement = cont.Cbrokincrementdecrement,
                Cincrmkt = cont.Cincrmkt,
                Cincrnet = cont.Cincrnet,
                Cincludestt = cont.Cincludestt,
                Cincludestax = cont.Cincludestax,
                Cincludestmp = cont.Cincludestmp,
                Cinclttchar = cont.Cinclttchar,
                Ccashsegmentbusiness = rem.Ccashsegmentbusiness,
                Futuresbusiness = rem.Futuresbusiness,
                Optionbusiness = rem.Optionbusiness,
                Cinculdeother = string.IsNullOrWhiteSpace(cont.Cinculdeother) ? "NO" : cont.Cinculdeother,
                Cspanintereston = cont.Cspanintereston,
                NPlanBased = ToPlanBasedValue(cont.NPlanBased),
                CRoundOffStamp = cont.CRoundOffStamp,
                CStampIncDec = cont.CStampIncDec,
                NINTRAZEROBROK = ToIntraZeroValue(cont.NINTRAZEROBROKSTR)
            };

        /// <summary>
        /// Reads income and net worth as doubles, the AML profile as an int, the year as text and
        /// the net-worth date through bllBase.DateTime.
        /// </summary>
        private static OtherIncomeDetailsSC ToOtherIncomeDetails(DataRow oDataRow)
        {
            var otherIncome = new OtherIncomeDetailsSC();
            otherIncome.Cyear = bllBase.String(oDataRow["Cyear"]);
            otherIncome.Nincome = bllBase.Double(oDataRow["Nincome"]);
            otherIncome.Nnetworth = bllBase.Double(oDataRow["Nnetworth"]);
            otherIncome.Namlprofile = bllBase.Int32(oDataRow["Namlprofile"]);
            otherIncome.Dtnetworth = bllBase.DateTime(oDataRow["Dtnetworth"]);
            return otherIncome;
        }

        /// <summary>
        /// Same mapping as ToExchMasterDetail.
        /// </summary>
        private static ExchMasterDetailSC ToExchangeDetail(DataRow oDataRow)
        {
            var exchangeDetail = new ExchMasterDetailSC();
            exchangeDetail.Exchcode = bllBase.String(oDataRow["Cexchcode"]);
            exchangeDetail.Exchname = bllBase.String(oDataRow["Cexchname"]);
            exchangeDetail.Cflag = bllBase.String(oDataRow["Cflag"]);
            return exchangeDetail;
        }

        /// <summary>
        /// Copies the KRA address-proof and identity document fields: lease, agreement, gas,
        /// insurance, telephone, electricity, passport, voter ID, driving licence, ration card,
        /// registration, society maintenance and other bills. Numbers and places use
        /// bllBase.String, and every Dt… column plus Dbilldate uses bllBase.DateTime. A few
        /// property names differ from their column names, for example Regiplace from Cregiplace.
        /// </summary>
        private static KraClientDetailsIISC ToKraClientDetails(DataRow row)
        {
            var kraDetails = new KraClientDetailsIISC();
            kraDetails.Cleaseno = bllBase.String(row["Cleaseno"]);
            kraDetails.Cplaceoflease = bllBase.String(row["Cplaceoflease"]);
            kraDetails.Dtplacelease = bllBase.DateTime(row["Dtplacelease"]);
            kraDetails.Cagreementno = bllBase.String(row["Cagreementno"]);
            kraDetails.Cplaceofagreement = bllBase.String(row["Cplaceofagreement"]);
            kraDetails.Dtofagreement = bllBase.DateTime(row["Dtofagreement"]);
            kraDetails.Cgasprovider = bllBase.String(row["Cgasprovider"]);
            kraDetails.Cgasbillno = bllBase.String(row["Cgasbillno"]);
            kraDetails.Dtgasbilldate = bllBase.DateTime(row["Dtgasbilldate"]);
            kraDetails.Cinsurancecompanyname = bllBase.String(row["Cinsurancecompanyname"]);
            kraDetails.Cinsurancepolicyno = bllBase.String(row["Cinsurancepolicyno"]);
            kraDetails.Dbilldate = bllBase.DateTime(row["Dbilldate"]);
            kraDetails.Dtinsurancepolicy = bllBase.DateTime(row["Dtinsurancepolicy"]);
            kraDetails.Ctelserviceprovider = bllBase.String(row["Ctelserviceprovider"]);
            kraDetails.Ctellbillno = bllBase.String(row["Ctellbillno"]);
            kraDetails.Dttellno  = bllBase.DateTime(row["Dttellno"]);
            kraDetails.Celectricityprovider = bllBase.String(row["Celectricityprovider"]);
            kraDetails.Celectricitybillno  = bllBase.String(row["Celectricitybillno"]);
            kraDetails.Dtelectricitybill = bllBase.DateTime(row["Dtelectricitybill"]);
            kraDetails.Cpassportno = bllBase.String(row["Cpassportno"]);
            kraDetails.Cpassportplace = bllBase.String(row["Cpassportplace"]);
            kraDetails.Dtpassportissue = bllBase.DateTime(row["Dtpassportissue"]);
            kraDetails.Dtpassportexpiry = bllBase.DateTime(row["Dtpassportexpiry"]);
            kraDetails.Cvoterid = bllBase.String(row["Cvoterid"]);
            kraDetails.Cvoterplace = bllBase.String(row["Cvoterplace"]);
            kraDetails.Dtvoterissue = bllBase.DateTime(row["Dtvoterissue"]);
            kraDetails.Cdrivinglicno = bllBase.String(row["Cdrivinglicno"]);
            kraDetails.Cdrivissueplace = bllBase.String(row["Cdrivissueplace"]);
            kraDetails.Dtdrivlicnoissue = bllBase.DateTime(row["Dtdrivlicnoissue"]);
            kraDetails.Dtdrilicnovexpiry = bllBase.DateTime(row["Dtdrilicnovexpiry"]);
            kraDetails.Crationcardno = bllBase.String(row["Crationcardno"]);
            kraDetails.Crationcardplace = bllBase.String(row["Crationcardplace"]);
            kraDetails.Dtrationcardissue = bllBase.DateTime(row["Dtrationcardissue"]);
            kraDetails.Cregino = bllBase.String(row["Cregino"]);
            kraDetails.Regiplace = bllBase.String(row["Cregiplace"]);
            kraDetails.Dtregidate = bllBase.DateTime(row["Dtregidate"]);
            kraDetails.Cregiauthority = bllBase.String(row["Cregiauthority"]);
            kraDetails.Cbillmaintno = bllBase.String(row["Cbillmaintno"]);
            kraDetails.Cnameofsociety = bllBase.String(row["Cnameofsociety"]);
            kraDetails.Dtbillmaint = bllBase.DateTime(row["Dtbillmaint"]);
            kraDetails.COtherserviceprovider = bllBase.String(row["Cotherserviceprovider"]);
            kraDetails.COtherbillno = bllBase.String(row["Cotherbillno"]);
            return kraDetails;
        }

        /// <summary>
        /// Maps Ccommitem and Cflag into the lower-camel properties cCommitem and cFlag.
        /// </summary>
        private static CommodityitemsSC ToCommodityItem(DataRow oDataRow)
        {
            var result = new CommodityitemsSC();
            result.cCommitem = bllBase.String(oDataRow["Ccommitem"]);
            result.cFlag = bllBase.String(oDataRow["Cflag"]);
            return result;
        }
    }
}
