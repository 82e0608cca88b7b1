/*
 * Maps one DataRow from client-information queries into one Model "SC" object per call, converting
 * each named column through the bllBase helpers (String, Int32, DateTime, Double, Boolean). Most
 * methods build a new object with an initializer, fill it only from the given row and share no
 * state. Column names differ in prefix and case between methods, so each method needs a row that
 * has its own set of columns, and the DataRow indexer throws when a named column is absent. The
 * two default-selection methods pass the row to Data.UtilityFunction.onGenericTransList and pick
 * one item from the list it returns. The GetExchcode overloads read Exchcode from objects that are
 * already mapped.
 */
using System;
using System.Linq;

namespace DAL
{
    using System.Data;
    using Model;

    public partial class dalClientInformation : DalDispose
    {
        /// <summary>
        /// Reads the exchange and turnover brokerage code from GCL-prefixed columns and the
        /// validity date from GDTTURNVALIDUPTO, while book type, transaction number and product
        /// code come from unprefixed columns.
        /// </summary>
        public Model.TurnoverBrokSC GetTurnoverBrokSC(DataRow row)
        {
            Model.TurnoverBrokSC obj = new Model.TurnoverBrokSC
            {
                Cexchange = bllBase.String(row["GCLEXCHANGE"]),
                Cbooktypecode = bllBase.String(row["CBOOKTYPECODE"]),
                Cturnbrokcode = bllBase.String(row["GCLTURNBROKCODE"]),
                Dtturnvalidupto = bllBase.DateTime(row["GDTTURNVALIDUPTO"]),
                NBroktransno = bllBase.Int32(row["NBROKTRANSNO"]),
                NProductcode = bllBase.Int32(row["NPRODUCTCODE"])
            };
            return obj;
        }
        /// <summary>
        /// Unlike the turnover, carry-forward and extra-levies mappers, this reads the exchange
        /// from the unprefixed CEXCHANGE column, and stores NPRODUCTCODE in Nprodcode.
        /// </summary>
        public Model.BrokMasterDetailSC GetBrokMasterDetailSC(DataRow row)
        {
            Model.BrokMasterDetailSC obj = new Model.BrokMasterDetailSC
            {
                Cexchange = bllBase.String(row["CEXCHANGE"]),
                Cbooktypecode = bllBase.String(row["CBOOKTYPECODE"]),
                Cbooktype = bllBase.String(row["CBOOKTYPE"]),
                Cproddesc = bllBase.String(row["CPRODDESC"]),
                Nprodcode =  bllBase.Int32(row["NPRODUCTCODE"])
            };
            return obj;
        }
        /// <summary>
        /// Copies only the broker code and broker name, both as strings.
        /// </summary>
        public Model.BrokCodeMasterSC GetBrokCodeMasterSC(DataRow row)
        {
            Model.BrokCodeMasterSC obj = new Model.BrokCodeMasterSC
            {
                BrokCode = bllBase.String(row["CBROKCODE"]),
                BrokName = bllBase.String(row["CBROKNAME"])
            };
            return obj;
        }
        /// <summary>
        /// Has the same shape as GetTurnoverBrokSC, but the code and validity date come from
        /// GCLBADLABROKCODE and GDTBADLAVALIDUPTO.
        /// </summary>
        public Model.CarryForwardBrokSC GetCarryForwardBrokSC(DataRow row)
        {
            Model.CarryForwardBrokSC obj = new Model.CarryForwardBrokSC
            {
                Cexchange = bllBase.String(row["GCLEXCHANGE"]),
                Cbooktypecode = bllBase.String(row["CBOOKTYPECODE"]),
                Cbadlabrokcode = bllBase.String(row["GCLBADLABROKCODE"]),
                Dtbadlavalidupto = bllBase.DateTime(row["GDTBADLAVALIDUPTO"]),
                NBroktransno = bllBase.Int32(row["NBROKTRANSNO"]),
                NProductcode = bllBase.Int32(row["NPRODUCTCODE"])
            };
            return obj;
        }
        /// <summary>
        /// Has the same shape again, with the code and date taken from the GCLCLIENTEXTRA columns
        /// and the product code stored in Nproductcode.
        /// </summary>
        public Model.ExtraLeviesChargesSC GetExtraLeviesChargesSC(DataRow row)
        {
            Model.ExtraLeviesChargesSC obj = new Model.ExtraLeviesChargesSC
            {
                Cexchange = bllBase.String(row["GCLEXCHANGE"]),
                Cbooktypecode = bllBase.String(row["CBOOKTYPECODE"]),
                Clientextrabrokcode = bllBase.String(row["GCLCLIENTEXTRABROKCODE"]),
                Dtclientextravalidupto = bllBase.DateTime(row["GDTCLIENTEXTRAVALIDUPTO"]),
                NBroktransno = bllBase.Int32(row["NBROKTRANSNO"]),
                Nproductcode = bllBase.Int32(row["NPRODUCTCODE"])
            };
            return obj;
        }
        /// <summary>
        /// Fills only the report code and name, so Csendsms, Cindicator and Nvalue keep their
        /// defaults; use GetSmsDetailsforSC when the row also carries those columns.
        /// </summary>
        public Model.SmsDetailsSC GetSmsDetailsSC(DataRow row)
        {
            Model.SmsDetailsSC obj = new Model.SmsDetailsSC
            {
                Nreportcode = bllBase.String(row["nreportcode"]),
                Creportname = bllBase.String(row["creportname"])
            };
            return obj;
        }
        /// <summary>
        /// Needs all five SMS columns in the row; every value, Nvalue included, is read as a
        /// string.
        /// </summary>
        public Model.SmsDetailsSC GetSmsDetailsforSC(DataRow row)
        {
            Model.SmsDetailsSC obj = new Model.SmsDetailsSC
            {
                Nreportcode = bllBase.String(row["nreportcode"]),
                Creportname = bllBase.String(row["creportname"]),
                Csendsms = bllBase.String(row["csendsms"]),
                Cindicator = bllBase.String(row["cindicator"]),
                Nvalue = bllBase.String(row["nvalue"])
            };
            return obj;
        }
        /// <summary>
        /// Reads eighteen columns, eight of them dates through bllBase.DateTime, so a row must
        /// carry every one of them even when a caller uses only the activation flags.
        /// </summary>
        public SegmentActivationDetailsSC GetSegmentActivationDetailsSC(DataRow row)
        {
            Model.SegmentActivationDetailsSC obj = new Model.SegmentActivationDetailsSC
            {
                Cexchcode = bllBase.String(row["cexchcode"]),
                Csegmentactivation = bllBase.String(row["csegmentactivation"]),
                Cflag = bllBase.String(row["cflag"]),
                Dtagreementdate = bllBase.DateTime(row["dtagreementdate"]),
                Creasonforactivation = bllBase.String(row["creasonforactivation"]),
                Dtclosuredate = bllBase.DateTime(row["dtclosuredate"]),
                dUCCRegddate = bllBase.DateTime(row["dUCCRegddate"]),
                dPanValidationdate = bllBase.DateTime(row["dPanValidationdate"]),
                cPanstatus = bllBase.String(row["cPanstatus"]),
                cAadharpanstatus = bllBase.String(row["cAadharpanstatus"]),
                cPanstatusremark = bllBase.String(row["cPanstatusremark"]),
                cTradingallowed = bllBase.String(row["cTradingallowed"]),
                cMobileverstatus = bllBase.String(row["cMobileverstatus"]),
                dMobverificationdate = bllBase.DateTime(row["dMobverificationdate"]),
                cEmailverstatus = bllBase.String(row["cEmailverstatus"]),
                dEmailverificationdate = bllBase.DateTime(row["dEmailverificationdate"]),
                cAsbauccstatus = bllBase.String(row["cAsbauccstatus"]),
                dAsbastatusdate = bllBase.DateTime(row["dAsbastatusdate"])
            };
            return obj;
        }
        /// <summary>
        /// The product code is converted to an integer, while the product flag and payout value
        /// stay strings.
        /// </summary>
        public Model.ProductActivationDetailsSC GetProductActivationDetailsSC(DataRow row)
        {
            Model.ProductActivationDetailsSC obj = new Model.ProductActivationDetailsSC
            {
                Cproductcode = bllBase.Int32(row["cproductcode"]),
                Cprodflag = bllBase.String(row["cprodflag"]),
                Cpayoutstatusquo = bllBase.String(row["cpayoutstatusquo"])
            };
            return obj;
        }
        /// <summary>
        /// Builds a list from the row and returns the first item whose Ndefault is true; if none is
        /// marked, it returns the item with the highest Ndptransno, for example 7 out of items
        /// numbered 3 and 7.
        /// </summary>
        public Model.DPDetailsSC GetDefaultDPNumberSC(DataRow row)
        {
            // The empty object is returned only when onGenericTransList throws on its first call;
            // an empty list instead gives null from both lookups, and that null is returned.
            Model.DPDetailsSC objDPDetailsSC = new Model.DPDetailsSC();
            // Get default DP number
            try
            {
                // The fallback calls onGenericTransList a second time instead of reusing this
                // list, so the row is converted twice whenever no item is marked as default.
                objDPDetailsSC = Data.UtilityFunction.onGenericTransList<Model.DPDetailsSC>(row).FirstOrDefault(t => t.Ndefault == true);
                if (objDPDetailsSC == null)
                    objDPDetailsSC = Data.UtilityFunction.onGenericTransList<Model.DPDetailsSC>(row).OrderByDescending(t => t.Ndptransno).FirstOrDefault();
            }
            catch (Exception){}
            return objDPDetailsSC;
        }
        /// <summary>
        /// Uses the same selection as GetDefaultDPNumberSC: the first item with Cdefault true,
        /// otherwise the one with the highest Ntrannumber, for example 12 out of 5 and 12.
        /// </summary>
        public Model.BankDetailsSC GetDefaultBankSC(DataRow row)
        {
            // As with the DP method, this instance survives only if the first conversion throws;
            // an empty list leads to a null result.
            Model.BankDetailsSC objBankDetailsSC = new Model.BankDetailsSC();
            // Get default bank details
            try
            {
                objBankDetailsSC = Data.UtilityFunction.onGenericTransList<Model.BankDetailsSC>(row).FirstOrDefault(t => t.Cdefault == true);
                if (objBankDetailsSC == null)
                    objBankDetailsSC = Data.UtilityFunction.onGenericTransList<Model.BankDetailsSC>(row).OrderByDescending(t => t.Ntrannumber).FirstOrDefault();
            }
            catch (Exception) { }
            return objBankDetailsSC;
        }
        /// <summary>
        /// Produces the same fields as GetExchMasterDetailForCCRSSC but asks for the exchange code
        /// by the lower-case name "cexchcode".
        /// </summary>
        public Model.ExchMasterDetailSC GetExchMasterDetailSC(DataRow row)
        {
            Model.ExchMasterDetailSC objExchMasterDetailSC = new Model.ExchMasterDetailSC
            {
                Exchcode = bllBase.String(row["cexchcode"]),
                Exchname = bllBase.String(row["CEXCHNAME"]),
                Cflag = bllBase.String(row["CFLAG"])
            };
            return objExchMasterDetailSC;
        }
        /// <summary>
        /// Copies most contract settings as raw strings; only NPlanBasedVal, NINTRAZEROBROK and
        /// NORDMINPER are turned into the integers 1 or 0.
        /// </summary>
        public Model.ContractParameterSC GetContractParameterSC(DataRow row)
        {
            // NPlanBasedVal is 1 when bllBase.Boolean gives true; the two N flags are 1 only when
            // the string equals "Y" exactly under a case-sensitive == comparison, so "Y" gives 1
            // while "y", "N" or an empty value give 0.
            Model.ContractParameterSC objContractParameterSC = new Model.ContractParameterSC
            {
                Exchcode = bllBase.String(row["cexchcode"]),
                Cprintcont = bllBase.String(row["cprintcont"]),
                Cscripcont = bllBase.String(row["cscripcont"]),
                Cordercont = bllBase.String(row["cordercont"]),
                Ctrdcont = bllBase.String(row["ctrdcont"]),
                Cmktfourdigit = bllBase.String(row["cmktfourdigit"]),
                Cnetfourdigit = bllBase.String(row["cnetfourdigit"]),
                Cbroktwodigit = bllBase.String(row["cbroktwodigit"]),
                Cbrokincrementdecrement = bllBase.String(row["cbrokincrementdecrement"]),
                Cincrmkt = bllBase.String(row["cincrmkt"]),
                Cincrnet = bllBase.String(row["cincrnet"]),
                Cincludestt = bllBase.String(row["cincludestt"]),
                Cincludestax = bllBase.String(row["cincludestax"]),
                Cincludestmp = bllBase.String(row["cincludestmp"]),
                Cinclttchar = bllBase.String(row["cinclttchar"]),
                Csbaseorfloor = bllBase.String(row["csbaseorfloor"]),
                Csdbaseorfloor = bllBase.String(row["csdbaseorfloor"]),
                Csdobaseorfloor = bllBase.String(row["csdobaseorfloor"]),
                Cinculdeother = bllBase.String(row["cinculdeother"]),
                Cspanintereston = bllBase.String(row["cspanintereston"]),
                NPlanBasedVal = bllBase.Boolean(row["nplanbasedval"]) ? 1 : 0,
                CRoundOffStamp = bllBase.String(row["CRoundOffStamp"]),
                CStampIncDec = bllBase.String(row["cstampincdec"]),
                NINTRAZEROBROK = (bllBase.String(row["NINTRAZEROBROK"])== "Y") ? 1 : 0, 
                NORDMINPER = (bllBase.String(row["NORDMINPER"]) == "Y") ? 1 : 0
            };
            return objContractParameterSC;
        }
        /// <summary>
        /// Returns the exchange code of an already-mapped contract parameter object; a null
        /// argument throws NullReferenceException.
        /// </summary>
        public string GetExchcode(Model.ContractParameterSC objContractParameterSC)
        {
            return objContractParameterSC.Exchcode;
        }
        /// <summary>
        /// This overload does the same for a remissier exchange detail object.
        /// </summary>
        public string GetExchcode(Model.RemissierExchDetailSC objRemissierExchDetailSC)
        {
            return objRemissierExchDetailSC.Exchcode;
        }
        /// <summary>
        /// Income and net worth are read as doubles, the AML profile as an integer, and the two
        /// dates through bllBase.DateTime.
        /// </summary>
        public OtherIncomeDetailsSC GetOtherIncomeDetailsSC(DataRow row)
        {
            Model.OtherIncomeDetailsSC objOtherIncomeDetailsSC = new Model.OtherIncomeDetailsSC
            {
                Cyear = bllBase.String(row["cyear"]),
                Nincome = bllBase.Double(row["nincome"]),
                Nnetworth = bllBase.Double(row["nnetworth"]),
                Namlprofile = bllBase.Int32(row["namlprofile"]),
                Dtnetworth = bllBase.DateTime(row["dtnetworth"]),
                Dtincome =  bllBase.DateTime(row["dtincome"])
            };
            return objOtherIncomeDetailsSC;
        }
        /// <summary>
        /// Differs from GetOtherIncomeDetailsSC only in the upper-case column names it requests.
        /// </summary>
        public OtherIncomeDetailsSC GetOtherIncomeDetailsSCFinantech(DataRow row)
        {
            Model.OtherIncomeDetailsSC objOtherIncomeDetailsSC = new Model.OtherIncomeDetailsSC
            {
                Cyear = bllBase.String(row["CYEAR"]),
                Nincome = bllBase.Double(row["NINCOME"]),
                Nnetworth = bllBase.Double(row["NNETWORTH"]),
                Namlprofile = bllBase.Int32(row["NAMLPROFILE"]),
                Dtnetworth = bllBase.DateTime(row["DTNETWORTH"]),
                Dtincome = bllBase.DateTime(row["DTINCOME"])
            };
            return objOtherIncomeDetailsSC;
        }
        /// <summary>
        /// Matches GetExchMasterDetailSC except that the exchange code column is requested as
        /// upper-case "CEXCHCODE".
        /// </summary>
        public Model.ExchMasterDetailSC GetExchMasterDetailForCCRSSC(DataRow row)
        {
            Model.ExchMasterDetailSC objExchMasterDetailSC = new Model.ExchMasterDetailSC
            {
                Exchcode = bllBase.String(row["CEXCHCODE"]),
                Exchname = bllBase.String(row["CEXCHNAME"]),
                Cflag = bllBase.String(row["CFLAG"])
            };
            return objExchMasterDetailSC;
        }
    }
}
