/*
 * Serves the pre-printed cheque layout setup by reading client banks, branches and stored layout
 * settings through the data layer, converting the returned DataTables into PrePrintChequeSetupSC
 * objects, and packing them with Compressor into a clsZipFile. getCBCode supplies the bank and
 * branch lookup lists. getChequeSetup then loads the layout for a chosen bank and branch pair,
 * returns role-button permissions through its out parameter, and flattens the layout rows into one
 * object. SaveChequeSetup passes edited lists straight to the data layer. Every DAL object is
 * built with the current user held by the instance.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Linq;
using System.Data.OleDb;
using System.Net.Http;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace BLL
{
    public class BLLPrePrintChequeSetup : BllDisposable
    {

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Model.modUser myCurrUserObj;

        /// <summary>
        /// The stored user is handed to every DAL object created here, and getCBCode reads its
        /// SCompanyCode, so a null user makes getCBCode throw NullReferenceException.
        /// </summary>
        public BLLPrePrintChequeSetup(Model.modUser currUser)
        {
            this.CurrUserObj = currUser;
        }
        public Model.modUser CurrUserObj
        {
            get { return this.myCurrUserObj; }
            set { this.myCurrUserObj = value; }
        }


        public Model.clsZipFile getCBCode()
        {
            DataTable dt;
            // The client table is filtered by the user's company code and then mapped by
            // ConvertToListClient, which accepts a null or empty table.
            dt = new DAL.dalLDClassLibrary(CurrUserObj).getClientlisttable(21, 0, "", "", "", "", this.CurrUserObj.SCompanyCode, "");
            List<Model.PrePrintChequeSetupSC> lstclients = ConvertToListClient(dt);
            DataTable dt1 = new DataTable();
            // Branches are read for the same company code and mapped by FillGetBranchMasterSC.
            dt1 = new DAL.dalLDClassLibrary(CurrUserObj).GetBranchMaster(1, 0, "", "", "", this.CurrUserObj.SCompanyCode);
            List<Model.PrePrintChequeSetupSC> lstBranches = FillGetBranchMasterSC(dt1);

            List<Model.ListContainer> dataCol = new List<Model.ListContainer>();
            // Clients are serialized first and branches second, and that array order is what
            // AddCollection receives.
            dataCol = Compressor.AddCollection(new byte[][]
            {
                        Compressor.ExeByte(lstclients, ""),
                        Compressor.ExeByte(lstBranches, "")
            });
            return Compressor.Execute(dataCol, true, false, "");
        }

        private List<Model.PrePrintChequeSetupSC> ConvertToListClient(DataTable dt)
        {
            List<Model.PrePrintChequeSetupSC> _list = new List<Model.PrePrintChequeSetupSC>();
            // A null table or one with zero rows yields an empty list, never null.
            if (dt != null)
            {
                if (dt.Rows.Count > 0)
                {

                    // Each row becomes an object carrying only a bank code and a bank name. The
                    // code is read with StringWithoutTrim and the name with String, and a missing
                    // column gives an empty string.
                    _list = (from row in dt.AsEnumerable()
                             select
                                    new Model.PrePrintChequeSetupSC
                                    {
                                        cBankCode = dt.Columns.Contains("bankcode") ? bllBase.StringWithoutTrim(row["bankcode"], true) : "",
                                        cBankName = dt.Columns.Contains("bankname") ? bllBase.String(row["bankname"], true) : ""
                                    }).ToList();
                }
            }
            return _list;
        }

        public string SaveChequeSetup(List<Model.PrePrintChequeSetupSC> lst, List<Model.PrePrintChequeSetupSC> lstBank, List<Model.PrePrintChequeSetupSC> lstBranch, bool isGlobalSetting)
        {
            // The string returned by the data layer is passed back unchanged. The isGlobalSetting
            // flag is forwarded without being checked here.
            return new DAL.DALPrePrintChequeSetup(CurrUserObj).SaveChequeSetup(lst, lstBank, lstBranch, isGlobalSetting);
        }

        /// <summary>
        /// Unlike ConvertToListClient, this method does no null check, so a null table throws
        /// ArgumentNullException from AsEnumerable. An empty table gives an empty list, and any
        /// missing column leaves that property as an empty string.
        /// </summary>
        public static List<Model.PrePrintChequeSetupSC> FillGetBranchMasterSC(DataTable vDataTable)
        {
            List<Model.PrePrintChequeSetupSC> records = null;
            records = (from working in vDataTable.AsEnumerable()
                       select
                                new Model.PrePrintChequeSetupSC
                                {
                                    BRANCHCODE = vDataTable.Columns.Contains("branchcode") ? bllBase.String(working["branchcode"], true) : "",
                                    BRANCHNAME = vDataTable.Columns.Contains("branchname") ? bllBase.String(working["branchname"], true) : "",
                                    CROCODE = vDataTable.Columns.Contains("crocode") ? bllBase.String(working["crocode"], true) : "",
                                    CRONAME = vDataTable.Columns.Contains("croname") ? bllBase.String(working["croname"], true) : "",
                                    CZOCODE = vDataTable.Columns.Contains("czocode") ? bllBase.String(working["czocode"], true) : "",
                                    CZONAME = vDataTable.Columns.Contains("czoname") ? bllBase.String(working["czoname"], true) : ""
                                }).ToList();
            return records;
        }


        public Model.clsZipFile getChequeSetup(string tcBankCode, string tcBranchCode, out string[] RoleButton)
        {
            RoleButton = null;
            // RoleButton is filled by the role check before the layout is read, and it goes back
            // to the caller apart from the zipped data.
            RoleButton = new DAL.dalLDClassLibrary(CurrUserObj).RolesCheck("0607", null, null);
            DataTable dt1 = new DataTable();
            dt1 = new DAL.DALPrePrintChequeSetup(CurrUserObj).getChequeSetup(tcBankCode, tcBranchCode);
            // The converted list, which may be empty, is compressed whole into the returned
            // clsZipFile.
            return Compressor.Execute(ConvertToListForChequeSetup(dt1), true, false, "");
        }

        /// <summary>
        /// The stored layout comes back as one setting per row, with its value in column index 5.
        /// Rows are read by fixed position, so the row order supplied by the data layer decides
        /// which property gets which value: row 16, for example, fills cSideWays. When any rows
        /// exist there must be at least 31 of them, or an IndexOutOfRangeException is raised. Zero
        /// rows give an empty list, and the list never holds more than one object.
        /// </summary>
        private List<Model.PrePrintChequeSetupSC> ConvertToListForChequeSetup(DataTable dt1)
        {
            List<Model.PrePrintChequeSetupSC> _list = new List<Model.PrePrintChequeSetupSC>();
            if (dt1.Rows.Count > 0)
            {
                _list.Add(new Model.PrePrintChequeSetupSC
                {
                    cLengthOfContract = bllBase.String(dt1.Rows[0][5], true),
                    cLinesToBeLeft = bllBase.String(dt1.Rows[1][5], true),
                    cClientName = bllBase.String(dt1.Rows[2][5], true),
                    cClientCode = bllBase.String(dt1.Rows[3][5], true),
                    cColOfDesc = bllBase.String(dt1.Rows[4][5], true),
                    cColOfChequeNo = bllBase.String(dt1.Rows[5][5], true),
                    cLinesBefChq = bllBase.String(dt1.Rows[6][5], true),
                    cPartyName = bllBase.String(dt1.Rows[7][5], true),
                    cChequeDate = bllBase.String(dt1.Rows[8][5], true),
                    cLinesBefAmtInWrds = bllBase.String(dt1.Rows[9][5], true),
                    cAmtInWrdCol = bllBase.String(dt1.Rows[10][5], true),
                    cAmtInFigCol = bllBase.String(dt1.Rows[11][5], true),
                    cLineBefSumm = bllBase.String(dt1.Rows[12][5], true),
                    cChqCol = bllBase.String(dt1.Rows[13][5], true),
                    cVouDateCol = bllBase.String(dt1.Rows[14][5], true),
                    cCliCodeNameCol = bllBase.String(dt1.Rows[15][5], true),
                    cSideWays = bllBase.String(dt1.Rows[16][5], true),
                    cLineBetWrdLine = bllBase.String(dt1.Rows[17][5], true),
                    cClientAddr = bllBase.String(dt1.Rows[18][5], true),
                    cLineBetDatenAccName = bllBase.String(dt1.Rows[19][5], true),
                    cBankAccCol = bllBase.String(dt1.Rows[20][5], true),
                    cNotOverCol = bllBase.String(dt1.Rows[21][5], true),
                    cBankNmBelowChqNm = bllBase.String(dt1.Rows[22][5], true),
                    cDateNameDiffLine = bllBase.String(dt1.Rows[23][5], true),
                    cSecondD = bllBase.String(dt1.Rows[24][5], true),
                    cFirstM = bllBase.String(dt1.Rows[25][5], true),
                    cSecondM = bllBase.String(dt1.Rows[26][5], true),
                    cFirstY = bllBase.String(dt1.Rows[27][5], true),
                    cSecondY = bllBase.String(dt1.Rows[28][5], true),
                    cThirdY = bllBase.String(dt1.Rows[29][5], true),
                    cFourthY = bllBase.String(dt1.Rows[30][5], true),
                });
            }
            return _list;
        }

    }
}
