/*
 * Loads one audit record for a client code and turns it into a single tblAuditgensubSC that sets
 * each old account setting beside its new one. GetAuditAC builds a data-access object from the
 * instance's CompanyCode and BranchCode and runs the stored procedure SP_AUDIT_AC_CODE_TCE with
 * the client code as its only parameter. It then maps the first returned row onto the model. For
 * every old/new pair it also sets a numbered NVALCONVERTER flag: 0 when the two values match and 1
 * when they differ, so a caller can tell which settings changed without comparing the pairs again.
 * The field objdalClientFirm is shared instance state: each call replaces it, and the finally
 * block hands it and objdalCommon to ReleaseObj once the call ends.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using Model;

namespace BLL
{
    public partial class bllAuditAcGeneralDtls : BllDisposable
    {
        /// <summary>
        /// Returns the mapped first row for UCC. When the procedure returns no rows, it returns a
        /// blank tblAuditgensubSC with default field values, so a normal return never gives null.
        /// There is no catch, so an exception from the query or from the mapping reaches the
        /// caller, but only after the finally block has run.
        /// </summary>
        public tblAuditgensubSC GetAuditAC(string UCC)
        {
            // The try exists for the finally below, which must run after objdalClientFirm has been
            // assigned, whether or not the query and mapping succeed.
            try
            {
                // Starts as a blank instance so that the no-rows path still returns an object.
                // When a row exists, this is replaced by a new object built from that row, not
                // filled in field by field.
                tblAuditgensubSC tblObjTmp = new tblAuditgensubSC();

                // The client code goes in as a named SQL parameter, @CCLIENTCODE, instead of being
                // joined into command text, so its characters reach the procedure as data. The
                // name must match what the stored procedure declares.
                SqlParameter[] sparam = { new SqlParameter("@CCLIENTCODE", UCC) };

                // A new data-access object is built on every call from the instance's company and
                // branch codes and stored in the instance field, overwriting any object an earlier
                // call left there. The finally block releases this same field, so creation here
                // and release there must stay paired.
                objdalClientFirm = new dalClientFirm(this.CompanyCode, this.BranchCode, true);

                // GetCTECustomer runs the named stored procedure with sparam and returns its
                // result as a DataTable. The mapping below reads columns by name, so the column
                // names the procedure returns must match the strings used there.
                DataTable dt = objdalClientFirm.GetCTECustomer("SP_AUDIT_AC_CODE_TCE", sparam);

                // Guards the mapping, because First() on an empty sequence throws. With zero rows
                // the blank object from above is returned unchanged. With one or more rows, only
                // the first is used.
                if (dt.Rows.Count > 0)
                {
                    // Each stored field reads its column only when the table contains it, else it
                    // falls back to "" for strings or 0 for numbers. The NVALCONVERTER flags and
                    // DMODDATE, which comes from DEDITDATE, index their columns directly without
                    // that check, so those columns must be present in the result. String pairs are
                    // compared after ?? "", so null and "" count as equal, and == is ordinal and
                    // case-sensitive. For example, old "abc" against new "ABC" gives 1, and two
                    // empty values give 0. Number pairs use exact double equality: 2.5 against 2.5
                    // gives 0, and 2.5 against 2.50001 gives 1.
                    tblObjTmp = dt.AsEnumerable().Select(row => new tblAuditgensubSC
                    {
                        CCLIENTCODE = dt.Columns.Contains("CCLIENTCODE") ? bllBase.String((row["CCLIENTCODE"])) : "",
                        CCLIENTNAME = dt.Columns.Contains("CCLIENTNAME") ? bllBase.String((row["CCLIENTNAME"])) : "",
                        CINTERNALCODE = dt.Columns.Contains("CINTERNALCODE") ? bllBase.String((row["CINTERNALCODE"])) : "",
                        COLD6A7ABANKCODE = dt.Columns.Contains("COLD6A7ABANKCODE") ? bllBase.String((row["COLD6A7ABANKCODE"])) : "",
                        CNEW6A7ABANKCODE = dt.Columns.Contains("CNEW6A7ABANKCODE") ? bllBase.String((row["CNEW6A7ABANKCODE"])) : "",
                        NVALCONVERTER1 = ((bllBase.String(row["COLD6A7ABANKCODE"]) ?? "") == (bllBase.String(row["CNEW6A7ABANKCODE"]) ?? "")) ? 0 : 1,
                        COLDCLIENTCASHMARGINAC = dt.Columns.Contains("COLDCLIENTCASHMARGINAC") ? bllBase.String((row["COLDCLIENTCASHMARGINAC"])) : "",
                        CNEWCLIENTCASHMARGINAC = dt.Columns.Contains("CNEWCLIENTCASHMARGINAC") ? bllBase.String((row["CNEWCLIENTCASHMARGINAC"])) : "",
                        NVALCONVERTER2 = ((bllBase.String(row["COLDCLIENTCASHMARGINAC"]) ?? "") == (bllBase.String(row["CNEWCLIENTCASHMARGINAC"]) ?? "")) ? 0 : 1,
                        COLDCLIENTFOMARGINAC = dt.Columns.Contains("COLDCLIENTFOMARGINAC") ? bllBase.String((row["COLDCLIENTFOMARGINAC"])) : "",
                        CNEWCLIENTFOMARGINAC = dt.Columns.Contains("CNEWCLIENTFOMARGINAC") ? bllBase.String((row["CNEWCLIENTFOMARGINAC"])) : "",
                        NVALCONVERTER3 = ((bllBase.String(row["COLDCLIENTFOMARGINAC"]) ?? "") == (bllBase.String(row["CNEWCLIENTFOMARGINAC"]) ?? "")) ? 0 : 1,
                        COLDCASHJOBBASEORFLOOR = dt.Columns.Contains("COLDCASHJOBBASEORFLOOR") ? bllBase.String((row["COLDCASHJOBBASEORFLOOR"])) : "",
                        CNEWCASHJOBBASEORFLOOR = dt.Columns.Contains("CNEWCASHJOBBASEORFLOOR") ? bllBase.String((row["CNEWCASHJOBBASEORFLOOR"])) : "",
                        NVALCONVERTER4 = ((bllBase.String(row["COLDCASHJOBBASEORFLOOR"]) ?? "") == (bllBase.String(row["CNEWCASHJOBBASEORFLOOR"]) ?? "")) ? 0 : 1,
                        COLDFUTJOBBASEORFLOOR = dt.Columns.Contains("COLDFUTJOBBASEORFLOOR") ? bllBase.String((row["COLDFUTJOBBASEORFLOOR"])) : "",
                        CNEWFUTJOBBASEORFLOOR = dt.Columns.Contains("CNEWFUTJOBBASEORFLOOR") ? bllBase.String((row["CNEWFUTJOBBASEORFLOOR"])) : "",
                        NVALCONVERTER5 = ((bllBase.String(row["COLDFUTJOBBASEORFLOOR"]) ?? "") == (bllBase.String(row["CNEWFUTJOBBASEORFLOOR"]) ?? "")) ? 0 : 1,
                        COLDOPTJOBBASEORFLOOR = dt.Columns.Contains("COLDOPTJOBBASEORFLOOR") ? bllBase.String((row["COLDOPTJOBBASEORFLOOR"])) : "",
                        CNEWOPTJOBBASEORFLOOR = dt.Columns.Contains("CNEWOPTJOBBASEORFLOOR") ? bllBase.String((row["CNEWOPTJOBBASEORFLOOR"])) : "",
                        NVALCONVERTER6 = ((bllBase.String(row["COLDOPTJOBBASEORFLOOR"]) ?? "") == (bllBase.String(row["CNEWOPTJOBBASEORFLOOR"]) ?? "")) ? 0 : 1,
                        NOLDINTERNETSOFTWARE = dt.Columns.Contains("NOLDINTERNETSOFTWARE") ? bllBase.Double((row["NOLDINTERNETSOFTWARE"])) : 0,
                        NNEWINTERNETSOFTWARE = dt.Columns.Contains("NNEWINTERNETSOFTWARE") ? bllBase.Double((row["NNEWINTERNETSOFTWARE"])) : 0,
                        NVALCONVERTER7 = bllBase.Double(row["NOLDINTERNETSOFTWARE"]) == bllBase.Double(row["NNEWINTERNETSOFTWARE"]) ? 0 : 1,
                        NOLDRISKPROFILECODE = dt.Columns.Contains("NOLDRISKPROFILECODE") ? bllBase.Double((row["NOLDRISKPROFILECODE"])) : 0,
                        NNEWRISKPROFILECODE = dt.Columns.Contains("NNEWRISKPROFILECODE") ? bllBase.Double((row["NNEWRISKPROFILECODE"])) : 0,
                        NVALCONVERTER8 = bllBase.Double(row["NOLDRISKPROFILECODE"]) == bllBase.Double(row["NNEWRISKPROFILECODE"]) ? 0 : 1,
                        NOLDNBFCPAYMENTRATIO = dt.Columns.Contains("NOLDNBFCPAYMENTRATIO") ? bllBase.Double((row["NOLDNBFCPAYMENTRATIO"])) : 0,
                        NNEWNBFCPAYMENBTRATIO = dt.Columns.Contains("NNEWNBFCPAYMENBTRATIO") ? bllBase.Double((row["NNEWNBFCPAYMENBTRATIO"])) : 0,
                        NVALCONVERTER9 = bllBase.Double(row["NOLDNBFCPAYMENTRATIO"]) == bllBase.Double(row["NNEWNBFCPAYMENBTRATIO"]) ? 0 : 1,
                        COLDNBFCFINANCIALPICKUP = dt.Columns.Contains("COLDNBFCFINANCIALPICKUP") ? bllBase.String((row["COLDNBFCFINANCIALPICKUP"])) : "",
                        CNEWNBFCFINANCIALPICKUP = dt.Columns.Contains("CNEWNBFCFINANCIALPICKUP") ? bllBase.String((row["CNEWNBFCFINANCIALPICKUP"])) : "",
                        NVALCONVERTER10 = ((bllBase.String(row["COLDNBFCFINANCIALPICKUP"]) ?? "") == (bllBase.String(row["CNEWNBFCFINANCIALPICKUP"]) ?? "")) ? 0 : 1,
                        NOLDNBFCFINANCIALLIMIT = dt.Columns.Contains("NOLDNBFCFINANCIALLIMIT") ? bllBase.Double((row["NOLDNBFCFINANCIALLIMIT"])) : 0,
                        NNEWNBFCFINANCIALLIMIT = dt.Columns.Contains("NNEWNBFCFINANCIALLIMIT") ? bllBase.Double((row["NNEWNBFCFINANCIALLIMIT"])) : 0,
                        NVALCONVERTER11 = bllBase.Double(row["NOLDNBFCFINANCIALLIMIT"]) == bllBase.Double(row["NNEWNBFCFINANCIALLIMIT"]) ? 0 : 1,
                        NOLDLIMITFUNDINGPERSCRIP = dt.Columns.Contains("NOLDLIMITFUNDINGPERSCRIP") ? bllBase.Double((row["NOLDLIMITFUNDINGPERSCRIP"])) : 0,
                        NNEWLIMITFUNDINGPERSCRIP = dt.Columns.Contains("NNEWLIMITFUNDINGPERSCRIP") ? bllBase.Double((row["NNEWLIMITFUNDINGPERSCRIP"])) : 0,
                        NVALCONVERTER12 = bllBase.Double(row["NOLDLIMITFUNDINGPERSCRIP"]) == bllBase.Double(row["NNEWLIMITFUNDINGPERSCRIP"]) ? 0 : 1,
                        COLDPOACATEGORYCODE = dt.Columns.Contains("COLDPOACATEGORYCODE") ? bllBase.String((row["COLDPOACATEGORYCODE"])) : "",
                        CNEWPOACATEGORYCODE = dt.Columns.Contains("CNEWPOACATEGORYCODE") ? bllBase.String((row["CNEWPOACATEGORYCODE"])) : "",
                        NVALCONVERTER13 = ((bllBase.String(row["COLDPOACATEGORYCODE"]) ?? "") == (bllBase.String(row["CNEWPOACATEGORYCODE"]) ?? "")) ? 0 : 1,
                        COLDINTERESTFREQUENCY = dt.Columns.Contains("COLDINTERESTFREQUENCY") ? bllBase.String((row["COLDINTERESTFREQUENCY"])) : "",
                        CNEWINTERESTFREQUENCY = dt.Columns.Contains("CNEWINTERESTFREQUENCY") ? bllBase.String((row["CNEWINTERESTFREQUENCY"])) : "",
                        NVALCONVERTER14 = ((bllBase.String(row["COLDINTERESTFREQUENCY"]) ?? "") == (bllBase.String(row["CNEWINTERESTFREQUENCY"]) ?? "")) ? 0 : 1,
                        COLDCLIENTCATEGORY = dt.Columns.Contains("COLDCLIENTCATEGORY") ? bllBase.String((row["COLDCLIENTCATEGORY"])) : "",
                        CNEWCLIENTCATEGORY = dt.Columns.Contains("CNEWCLIENTCATEGORY") ? bllBase.String((row["CNEWCLIENTCATEGORY"])) : "",
                        NVALCONVERTER15 = ((bllBase.String(row["COLDCLIENTCATEGORY"]) ?? "") == (bllBase.String(row["CNEWCLIENTCATEGORY"]) ?? "")) ? 0 : 1,
                        NOLDSPANINTEREST = dt.Columns.Contains("NOLDSPANINTEREST") ? bllBase.Double((row["NOLDSPANINTEREST"])) : 0,
                        NNEWSPANINTEREST = dt.Columns.Contains("NNEWSPANINTEREST") ? bllBase.Double((row["NNEWSPANINTEREST"])) : 0,
                        NVALCONVERTER16 = bllBase.Double(row["NOLDSPANINTEREST"]) == bllBase.Double(row["NNEWSPANINTEREST"]) ? 0 : 1,
                        COLDSPANSTKBEN = dt.Columns.Contains("COLDSPANSTKBEN") ? bllBase.String((row["COLDSPANSTKBEN"])) : "",
                        CNEWSPANSTKBEN = dt.Columns.Contains("CNEWSPANSTKBEN") ? bllBase.String((row["CNEWSPANSTKBEN"])) : "",
                        NVALCONVERTER17 = ((bllBase.String(row["COLDSPANSTKBEN"]) ?? "") == (bllBase.String(row["CNEWSPANSTKBEN"]) ?? "")) ? 0 : 1,
                        NOLDNIFTYSPANBENPERCENT = dt.Columns.Contains("NOLDNIFTYSPANBENPERCENT") ? bllBase.Double((row["NOLDNIFTYSPANBENPERCENT"])) : 0,
                        NNEWNIFTYSPANBENPERCENT = dt.Columns.Contains("NNEWNIFTYSPANBENPERCENT") ? bllBase.Double((row["NNEWNIFTYSPANBENPERCENT"])) : 0,
                        NVALCONVERTER18 = bllBase.Double(row["NOLDNIFTYSPANBENPERCENT"]) == bllBase.Double(row["NNEWNIFTYSPANBENPERCENT"]) ? 0 : 1,
                        NOLDAGEINGCLIENT = dt.Columns.Contains("NOLDAGEINGCLIENT") ? bllBase.Double((row["NOLDAGEINGCLIENT"])) : 0,
                        NNEWNAGEINGCLIENT = dt.Columns.Contains("NNEWNAGEINGCLIENT") ? bllBase.Double((row["NNEWNAGEINGCLIENT"])) : 0,
                        NVALCONVERTER19 = bllBase.Double(row["NOLDAGEINGCLIENT"]) == bllBase.Double(row["NNEWNAGEINGCLIENT"]) ? 0 : 1,
                        NOLDMARGIN = dt.Columns.Contains("NOLDMARGIN") ? bllBase.Double((row["NOLDMARGIN"])) : 0,
                        NNEWMARGIN = dt.Columns.Contains("NNEWMARGIN") ? bllBase.Double((row["NNEWMARGIN"])) : 0,
                        NVALCONVERTER20 = bllBase.Double(row["NOLDMARGIN"]) == bllBase.Double(row["NNEWMARGIN"]) ? 0 : 1,
                        NOLDPTST = dt.Columns.Contains("NOLDPTST") ? bllBase.Double((row["NOLDPTST"])) : 0,
                        NNEWPTST = dt.Columns.Contains("NNEWPTST") ? bllBase.Double((row["NNEWPTST"])) : 0,
                        NVALCONVERTER21 = bllBase.Double(row["NOLDPTST"]) == bllBase.Double(row["NNEWPTST"]) ? 0 : 1,
                        NOLDMARGINPLUS = dt.Columns.Contains("NOLDMARGINPLUS") ? bllBase.Double((row["NOLDMARGINPLUS"])) : 0,
                        NNEWMARGINPLUS = dt.Columns.Contains("NNEWMARGINPLUS") ? bllBase.Double((row["NNEWMARGINPLUS"])) : 0,
                        NVALCONVERTER22 = bllBase.Double(row["NOLDMARGINPLUS"]) == bllBase.Double(row["NNEWMARGINPLUS"]) ? 0 : 1,
                        NOLDIBTDIET = dt.Columns.Contains("NOLDIBTDIET") ? bllBase.Double((row["NOLDIBTDIET"])) : 0,
                        NNEWIBTDIET = dt.Columns.Contains("NNEWIBTDIET") ? bllBase.Double((row["NNEWIBTDIET"])) : 0,
                        NVALCONVERTER23 = bllBase.Double(row["NOLDIBTDIET"]) == bllBase.Double(row["NNEWIBTDIET"]) ? 0 : 1,
                        NOLDIBTWEBPORTAL = dt.Columns.Contains("NOLDIBTWEBPORTAL") ? bllBase.Double((row["NOLDIBTWEBPORTAL"])) : 0,
                        NNEWIBTWEBPORTAL = dt.Columns.Contains("NNEWIBTWEBPORTAL") ? bllBase.Double((row["NNEWIBTWEBPORTAL"])) : 0,
                        NVALCONVERTER24 = bllBase.Double(row["NOLDIBTWEBPORTAL"]) == bllBase.Double(row["NNEWIBTWEBPORTAL"]) ? 0 : 1,
                        NOLDIBTMOBILE = dt.Columns.Contains("NOLDIBTMOBILE") ? bllBase.Double((row["NOLDIBTMOBILE"])) : 0,
                        NNEWIBTMOBILE = dt.Columns.Contains("NNEWIBTMOBILE") ? bllBase.Double((row["NNEWIBTMOBILE"])) : 0,
                        NVALCONVERTER25 = bllBase.Double(row["NOLDIBTMOBILE"]) == bllBase.Double(row["NNEWIBTMOBILE"]) ? 0 : 1,
                        NOLDIBTABLET = dt.Columns.Contains("NOLDIBTABLET") ? bllBase.Double((row["NOLDIBTABLET"])) : 0,
                        NNEWIBTABLET = dt.Columns.Contains("NNEWIBTABLET") ? bllBase.Double((row["NNEWIBTABLET"])) : 0,
                        NVALCONVERTER26 = bllBase.Double(row["NOLDIBTABLET"]) == bllBase.Double(row["NNEWIBTABLET"]) ? 0 : 1,
                        NOLDBANKINVESTCLIENT = dt.Columns.Contains("NOLDBANKINVESTCLIENT") ? bllBase.Double((row["NOLDBANKINVESTCLIENT"])) : 0,
                        NNEWBANKINVESTCLIENT = dt.Columns.Contains("NNEWBANKINVESTCLIENT") ? bllBase.Double((row["NNEWBANKINVESTCLIENT"])) : 0,
                        NVALCONVERTER27 = bllBase.Double(row["NOLDBANKINVESTCLIENT"]) == bllBase.Double(row["NNEWBANKINVESTCLIENT"]) ? 0 : 1,
                        NOLDIBTDOTNET = dt.Columns.Contains("NOLDIBTDOTNET") ? bllBase.Double((row["NOLDIBTDOTNET"])) : 0,
                        NNEWIBTDOTNET = dt.Columns.Contains("NNEWIBTDOTNET") ? bllBase.Double((row["NNEWIBTDOTNET"])) : 0,
                        NVALCONVERTER28 = bllBase.Double(row["NOLDIBTDOTNET"]) == bllBase.Double(row["NNEWIBTDOTNET"]) ? 0 : 1,
                        NOLDIBTDOTNETLITE = dt.Columns.Contains("NOLDIBTDOTNETLITE") ? bllBase.Double((row["NOLDIBTDOTNETLITE"])) : 0,
                        NNEWIBTDOTNETLITE = dt.Columns.Contains("NNEWIBTDOTNETLITE") ? bllBase.Double((row["NNEWIBTDOTNETLITE"])) : 0,
                        NVALCONVERTER29 = bllBase.Double(row["NOLDIBTDOTNETLITE"]) == bllBase.Double(row["NNEWIBTDOTNETLITE"]) ? 0 : 1,
                        NOLDIBTDOTPLUS = dt.Columns.Contains("NOLDIBTDOTPLUS") ? bllBase.Double((row["NOLDIBTDOTPLUS"])) : 0,
                        NNEWIBTDOTPLUS = dt.Columns.Contains("NNEWIBTDOTPLUS") ? bllBase.Double((row["NNEWIBTDOTPLUS"])) : 0,
                        NVALCONVERTER30 = bllBase.Double(row["NOLDIBTDOTPLUS"]) == bllBase.Double(row["NNEWIBTDOTPLUS"]) ? 0 : 1,
                        NOLDIBTLBS = dt.Columns.Contains("NOLDIBTLBS") ? bllBase.Double((row["NOLDIBTLBS"])) : 0,
                        NNEWIBTLBS = dt.Columns.Contains("NNEWIBTLBS") ? bllBase.Double((row["NNEWIBTLBS"])) : 0,
                        NVALCONVERTER31 = bllBase.Double(row["NOLDIBTLBS"]) == bllBase.Double(row["NNEWIBTLBS"]) ? 0 : 1,
                        NOLDIBTDOTNETAPP = dt.Columns.Contains("NOLDIBTDOTNETAPP") ? bllBase.Double((row["NOLDIBTDOTNETAPP"])) : 0,
                        NNEWIBTDOTNETAPP = dt.Columns.Contains("NNEWIBTDOTNETAPP") ? bllBase.Double((row["NNEWIBTDOTNETAPP"])) : 0,
                        NVALCONVERTER32 = bllBase.Double(row["NOLDIBTDOTNETAPP"]) == bllBase.Double(row["NNEWIBTDOTNETAPP"]) ? 0 : 1,
                        NOLDIBTMOBILEEX = dt.Columns.Contains("NOLDIBTMOBILEEX") ? bllBase.Double((row["NOLDIBTMOBILEEX"])) : 0,
                        NNEWIBTMOBILEEX = dt.Columns.Contains("NNEWIBTMOBILEEX") ? bllBase.Double((row["NNEWIBTMOBILEEX"])) : 0,
                        NVALCONVERTER33 = bllBase.Double(row["NOLDIBTMOBILEEX"]) == bllBase.Double(row["NNEWIBTMOBILEEX"]) ? 0 : 1,
                        NOLDIBTDOTNETHT = dt.Columns.Contains("NOLDIBTDOTNETHT") ? bllBase.Double((row["NOLDIBTDOTNETHT"])) : 0,
                        NNEWIBTDOTNETHT = dt.Columns.Contains("NNEWIBTDOTNETHT") ? bllBase.Double((row["NNEWIBTDOTNETHT"])) : 0,
                        NVALCONVERTER34 = bllBase.Double(row["NOLDIBTDOTNETHT"]) == bllBase.Double(row["NNEWIBTDOTNETHT"]) ? 0 : 1,
                        NOLDIBTDOTNETHTTAB = dt.Columns.Contains("NOLDIBTDOTNETHTTAB") ? bllBase.Double((row["NOLDIBTDOTNETHTTAB"])) : 0,
                        NNEWIBTDOTNETHTTAB = dt.Columns.Contains("NNEWIBTDOTNETHTTAB") ? bllBase.Double((row["NNEWIBTDOTNETHTTAB"])) : 0,
                        NVALCONVERTER35 = bllBase.Double(row["NOLDIBTDOTNETHTTAB"]) == bllBase.Double(row["NNEWIBTDOTNETHTTAB"]) ? 0 : 1,
                        NOLDIBTDOTNETHTMOB = dt.Columns.Contains("NOLDIBTDOTNETHTMOB") ? bllBase.Double((row["NOLDIBTDOTNETHTMOB"])) : 0,
                        NNEWIBTDOTNETHTMOB = dt.Columns.Contains("NNEWIBTDOTNETHTMOB") ? bllBase.Double((row["NNEWIBTDOTNETHTMOB"])) : 0,
                        NVALCONVERTER36 = bllBase.Double(row["NOLDIBTDOTNETHTMOB"]) == bllBase.Double(row["NNEWIBTDOTNETHTMOB"]) ? 0 : 1,
                        NOLDWAVEMOBILE = dt.Columns.Contains("NOLDWAVEMOBILE") ? bllBase.Double((row["NOLDWAVEMOBILE"])) : 0,
                        NNEWWAVEMOBILE = dt.Columns.Contains("NNEWWAVEMOBILE") ? bllBase.Double((row["NNEWWAVEMOBILE"])) : 0,
                        NVALCONVERTER37 = bllBase.Double(row["NOLDWAVEMOBILE"]) == bllBase.Double(row["NNEWWAVEMOBILE"]) ? 0 : 1,
                        NOLDWAVETABLET = dt.Columns.Contains("NOLDWAVETABLET") ? bllBase.Double((row["NOLDWAVETABLET"])) : 0,
                        NNEWWAVETABLET = dt.Columns.Contains("NNEWWAVETABLET") ? bllBase.Double((row["NNEWWAVETABLET"])) : 0,
                        NVALCONVERTER38 = bllBase.Double(row["NOLDWAVETABLET"]) == bllBase.Double(row["NNEWWAVETABLET"]) ? 0 : 1,
                        CMODULE = dt.Columns.Contains("CMODULE") ? bllBase.String((row["CMODULE"])) : "",
                        CINTERNALACTION = dt.Columns.Contains("CINTERNALACTION") ? bllBase.String((row["CINTERNALACTION"])) : "",
                        CMACHINEIP = dt.Columns.Contains("CMACHINEIP") ? bllBase.String((row["CMACHINEIP"])) : "",
                        DMODDATE = bllBase.DateTime((row["DEDITDATE"])),
                        CMODIFIEDBY = dt.Columns.Contains("CMODIFIEDBY") ? bllBase.String((row["CMODIFIEDBY"])) : "",
                    }).First();

                }
                // Reached on both the no-rows path and the mapped path. Since null is never
                // returned, a caller that must tell a missing client from a found one has to
                // inspect the fields, for example whether CCLIENTCODE came back empty.
                return tblObjTmp;
            }
            finally
            {
                // Runs on both the normal path and the exception path, after the DataTable has
                // been read into the model. objdalCommon is an instance field this method does not
                // assign, so it is passed to ReleaseObj in whatever state the instance holds.
                ReleaseObj(objdalCommon);
                // Passes the object created at the top of this call to ReleaseObj. The mapping
                // copied the row values into plain string and double fields before this point, so
                // the returned model does not need this data-access object afterwards.
                ReleaseObj(objdalClientFirm);
            }
        }
    }


}
