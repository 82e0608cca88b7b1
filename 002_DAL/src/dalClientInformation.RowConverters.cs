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
        /// Holds one exchange's contract settings together with its remissier business flags.
        /// NPlanBased and NINTRAZEROBROK are kept as integers.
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
            public int NPlanBased { get; set; }
            public string CRoundOffStamp { get; set; }
            public string CStampIncDec { get; set; }
            public int NINTRAZEROBROK { get; set; }
        }

        /// <summary>
        /// Each mapper here reads columns by name. The DataRow indexer throws ArgumentException if
        /// the query that filled the row did not return a named column, so every column listed must
        /// be selected.
        /// </summary>
        private static SegmentActivationDetailsSC ToSegmentActivationDetails(DataRow oDataRow)
        {
            var obj = new SegmentActivationDetailsSC();
            obj.Cexchcode = bllBase.String(oDataRow["Cexchcode"]);
            obj.Csegmentactivation = bllBase.String(oDataRow["Csegmentactivation"]);
            obj.Cflag = bllBase.String(oDataRow["Cflag"]);
            obj.Dtagreementdate = bllBase.DateTime(oDataRow["Dtagreementdate"]);
            obj.Creasonforactivation = bllBase.String(oDataRow["Creasonforactivation"]);
            obj.Dtclosuredate = bllBase.DateTime(oDataRow["Dtclosuredate"]);
            return obj;
        }

        private static ProductActivationDetailsSC ToProductActivationDetails(DataRow oDataRow)
        {
            var obj = new ProductActivationDetailsSC();
            // The product code is read as an integer even though its column carries the C prefix
            // used for text columns elsewhere.
            obj.Cproductcode = bllBase.Int32(oDataRow["Cproductcode"]);
            obj.Cprodflag = bllBase.String(oDataRow["Cprodflag"]);
            obj.Cpayoutstatusquo = bllBase.String(oDataRow["Cpayoutstatusquo"]);
            return obj;
        }

        /// <summary>
        /// Sort key that lets default depository rows be told apart from the rest.
        /// </summary>
        private static bool IsDefaultDp(DPDetailsSC item) => item.Ndefault;

        /// <summary>
        /// Secondary sort key for depository rows, by transaction number.
        /// </summary>
        private static long GetDpTransNo(DPDetailsSC item) => item.Ndptransno;


        /// <summary>
        /// Secondary sort key for bank rows, by transaction number.
        /// </summary>
        private static int GetBankTranNumber(BankDetailsSC item) => item.Ntrannumber;

        /// <summary>
        /// Reads the same three columns as ToExchangeDetail. A change to one mapper does not affect
        /// the other.
        /// </summary>
        private static ExchMasterDetailSC ToExchMasterDetail(DataRow oDataRow)
        {
            var obj = new ExchMasterDetailSC();
            obj.Exchcode = bllBase.String(oDataRow["Cexchcode"]);
            obj.Exchname = bllBase.String(oDataRow["Cexchname"]);
            obj.Cflag = bllBase.String(oDataRow["Cflag"]);
            return obj;
        }

        private static ContractParameterSC ToContractParameter(DataRow oDataRow)
        {
            var obj = new ContractParameterSC();
            obj.Exchcode = bllBase.String(oDataRow["Cexchcode"]);
            obj.Cprintcont =  bllBase.String(oDataRow["cprintcont"]) ;
            obj.Cscripcont =  bllBase.String(oDataRow["cscripcont"]) ;
            obj.Cordercont = bllBase.String(oDataRow["cordercont"]) ;
            obj.Ctrdcont =  bllBase.String(oDataRow["ctrdcont"]) ;
            obj.Cmktfourdigit =  bllBase.String(oDataRow["cmktfourdigit"]) ;
            obj.Cnetfourdigit =  bllBase.String(oDataRow["cnetfourdigit"]) ;
            obj.Cbroktwodigit = bllBase.String(oDataRow["cbroktwodigit"]) ;
            obj.Cbrokincrementdecrement = bllBase.String(oDataRow["cbrokincrementdecrement"]) ;
            obj.Cincrmkt =  bllBase.String(oDataRow["cincrmkt"]) ;
            obj.Cincrnet =  bllBase.String(oDataRow["cincrnet"]) ;
            obj.Cincludestt =  bllBase.String(oDataRow["cincludestt"]) ;
            obj.Cincludestax =  bllBase.String(oDataRow["cincludestax"]) ;
            obj.Cincludestmp =  bllBase.String(oDataRow["cincludestmp"]) ;
            obj.Cinclttchar = bllBase.String(oDataRow["cinclttchar"]) ;
            obj.Csbaseorfloor = bllBase.String(oDataRow["csbaseorfloor"]) ;
            obj.Csdbaseorfloor =  bllBase.String(oDataRow["csdbaseorfloor"]) ;
            obj.Csdobaseorfloor = bllBase.String(oDataRow["csdobaseorfloor"]);
            obj.Cinculdeother = bllBase.String(oDataRow["cinculdeother"]);
            // Cspanintereston is filled from the cinterestontds column, not from a column of its
            // own name. Keep this pairing if either side is renamed.
            obj.Cspanintereston =  bllBase.String(oDataRow["cinterestontds"]) ;
            // The column is read as a boolean and stored as 1 or 0, so the value on the model is
            // always one of those two numbers.
            obj.NPlanBasedVal = bllBase.Boolean(oDataRow["NPlanBased"]) ? 1 : 0;
            obj.CRoundOffStamp =  bllBase.String(oDataRow["CRoundOffStamp"]);
            obj.CStampIncDec =  bllBase.String(oDataRow["CStampIncDec"]);
            // Only the exact, case-sensitive text "Yes" gives 1. Any other value, including "yes"
            // or "YES", gives 0.
            obj.NINTRAZEROBROK = (bllBase.String(oDataRow["INTRAZERO"]) == "Yes") ? 1 : 0;
            return obj;
        }

        /// <summary>
        /// Join key on the contract side. A contract row pairs with a remissier row only when this
        /// string equals the one from GetRemissierExchCode.
        /// </summary>
        private static string GetContractExchCode(ContractParameterSC item) => item.Exchcode;

        /// <summary>
        /// Join key on the remissier side, matched against GetContractExchCode.
        /// </summary>
        private static string GetRemissierExchCode(RemissierExchDetailSC item) => item.Exchcode;

        /// <summary>
        /// Builds one combined record from an exchange's contract parameters and its remissier
        /// details. The exchange code and contract-note settings come from cont, and the three
        /// business fields come from rem. Both arguments are dereferenced, so neither may be null.
        /// The three base-or-floor settings are not carried over.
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
        /// Income and net worth are read as doubles, so large amounts may not keep exact decimal
        /// values.
        /// </summary>
        private static OtherIncomeDetailsSC ToOtherIncomeDetails(DataRow oDataRow)
        {
            var obj = new OtherIncomeDetailsSC();
            obj.Cyear = bllBase.String(oDataRow["Cyear"]);
            obj.Nincome = bllBase.Double(oDataRow["Nincome"]);
            obj.Nnetworth = bllBase.Double(oDataRow["Nnetworth"]);
            obj.Namlprofile = bllBase.Int32(oDataRow["Namlprofile"]);
            obj.Dtnetworth = bllBase.DateTime(oDataRow["Dtnetworth"]);
            return obj;
        }

        /// <summary>
        /// Same mapping as ToExchMasterDetail, kept as a separate method.
        /// </summary>
        private static ExchMasterDetailSC ToExchangeDetail(DataRow oDataRow)
        {
            var obj = new ExchMasterDetailSC();
            obj.Exchcode = bllBase.String(oDataRow["Cexchcode"]);
            obj.Exchname = bllBase.String(oDataRow["Cexchname"]);
            obj.Cflag = bllBase.String(oDataRow["Cflag"]);
            return obj;
        }

        /// <summary>
        /// Maps the address-proof and identity-document columns of one row. Each document
        /// contributes a number or name, a place and one or more dates.
        /// </summary>
        private static KraClientDetailsIISC ToKraClientDetails(DataRow row)
        {
            var Row = new KraClientDetailsIISC();
            Row.Cleaseno = bllBase.String(row["Cleaseno"]);
            Row.Cplaceoflease = bllBase.String(row["Cplaceoflease"]);
            Row.Dtplacelease = bllBase.DateTime(row["Dtplacelease"]);
            Row.Cagreementno = bllBase.String(row["Cagreementno"]);
            Row.Cplaceofagreement = bllBase.String(row["Cplaceofagreement"]);
            Row.Dtofagreement = bllBase.DateTime(row["Dtofagreement"]);
            Row.Cgasprovider = bllBase.String(row["Cgasprovider"]);
            Row.Cgasbillno = bllBase.String(row["Cgasbillno"]);
            Row.Dtgasbilldate = bllBase.DateTime(row["Dtgasbilldate"]);
            Row.Cinsurancecompanyname = bllBase.String(row["Cinsurancecompanyname"]);
            Row.Cinsurancepolicyno = bllBase.String(row["Cinsurancepolicyno"]);
            Row.Dbilldate = bllBase.DateTime(row["Dbilldate"]);
            Row.Dtinsurancepolicy = bllBase.DateTime(row["Dtinsurancepolicy"]);
            Row.Ctelserviceprovider = bllBase.String(row["Ctelserviceprovider"]);
            Row.Ctellbillno = bllBase.String(row["Ctellbillno"]);
            Row.Dttellno  = bllBase.DateTime(row["Dttellno"]);
            Row.Celectricityprovider = bllBase.String(row["Celectricityprovider"]);
            Row.Celectricitybillno  = bllBase.String(row["Celectricitybillno"]);
            Row.Dtelectricitybill = bllBase.DateTime(row["Dtelectricitybill"]);
            Row.Cpassportno = bllBase.String(row["Cpassportno"]);
            Row.Cpassportplace = bllBase.String(row["Cpassportplace"]);
            Row.Dtpassportissue = bllBase.DateTime(row["Dtpassportissue"]);
            Row.Dtpassportexpiry = bllBase.DateTime(row["Dtpassportexpiry"]);
            Row.Cvoterid = bllBase.String(row["Cvoterid"]);
            Row.Cvoterplace = bllBase.String(row["Cvoterplace"]);
            Row.Dtvoterissue = bllBase.DateTime(row["Dtvoterissue"]);
            Row.Cdrivinglicno = bllBase.String(row["Cdrivinglicno"]);
            Row.Cdrivissueplace = bllBase.String(row["Cdrivissueplace"]);
            Row.Dtdrivlicnoissue = bllBase.DateTime(row["Dtdrivlicnoissue"]);
            Row.Dtdrilicnovexpiry = bllBase.DateTime(row["Dtdrilicnovexpiry"]);
            Row.Crationcardno = bllBase.String(row["Crationcardno"]);
            Row.Crationcardplace = bllBase.String(row["Crationcardplace"]);
            Row.Dtrationcardissue = bllBase.DateTime(row["Dtrationcardissue"]);
            Row.Cregino = bllBase.String(row["Cregino"]);
            // The property is named Regiplace, but the column it reads is Cregiplace.
            Row.Regiplace = bllBase.String(row["Cregiplace"]);
            Row.Dtregidate = bllBase.DateTime(row["Dtregidate"]);
            Row.Cregiauthority = bllBase.String(row["Cregiauthority"]);
            Row.Cbillmaintno = bllBase.String(row["Cbillmaintno"]);
            Row.Cnameofsociety = bllBase.String(row["Cnameofsociety"]);
            Row.Dtbillmaint = bllBase.DateTime(row["Dtbillmaint"]);
            Row.COtherserviceprovider = bllBase.String(row["Cotherserviceprovider"]);
            Row.COtherbillno = bllBase.String(row["Cotherbillno"]);
            return Row;
        }

        private static CommodityitemsSC ToCommodityItem(DataRow oDataRow)
        {
            var result = new CommodityitemsSC();
            result.cCommitem = bllBase.String(oDataRow["Ccommitem"]);
            result.cFlag = bllBase.String(oDataRow["Cflag"]);
            return result;
        }
    }
}
