using System;
using System.Data;

namespace BLL
{
    public partial class bllClientInformation : BllDisposable
    {
        // The state CreateNominee (bllClientInformation.ls.cs) reads, which no piece declares; as
        // NomineeDetailsMapper holds it there: the table whose columns are checked, whether the PAN
        // and mobile stay unmasked, and the birth date used when none is stored.
        private sealed partial class DateFilterContext
        {
            public DataTable DetailsTable;
            public bool HasFilter;
            public DateTime? FallbackDob;
        }

        /// <summary>
        /// Checks that the column exists before reading it. Indexing a DataRow by a missing column
        /// name throws ArgumentException, so optional columns like RMID must pass through here. It
        /// returns true only for the three exact results "N", "Y" and "NULL" from bllBase.String.
        /// Any other value, including an empty result, gives false, and the caller then stores
        /// string.Empty.
        /// </summary>
        private bool HasAcceptableColumnValue(string columnName, DataTable dataTableBillInformation, DataRow row)
        {
            // When the column is absent, the inner test is skipped and control falls through to
            // the final return false.
            if (dataTableBillInformation.Columns.Contains(columnName))
                if (bllBase.String(row[columnName], true) == "N"
                    || bllBase.String(row[columnName], true) == "Y"
                    || bllBase.String(row[columnName], true) == "NULL")
                    return true;
                else
                    return false;
            return false;
        }

        // The state BillDetailsMapper (bllClientInformation.31.cs) reads, declared as its sibling
        // contexts declare theirs (BankDetailsContext, RemissierDetailRowContext): no piece holds it.
        private sealed partial class BillDetailsMapper
        {
            /// <summary>The table the mapped rows come from; column presence is checked on it.</summary>
            public DataTable Table;
            public bllClientInformation Owner;
            /// <summary>The authorisation date given when the row has none.</summary>
            public DateTime? DefaultDate;
            /// <summary>When true, the related PANs are given as read; when false, masked.</summary>
            public bool IsSet;
        }
        // The state ClientLoadContext (bllClientInformation.35.cs) reads; no piece holds it.
        private sealed partial class ClientLoadContext
        {
            /// <summary>The table the row comes from; column presence is checked on it.</summary>
            public DataTable SourceTable;
            public bllClientInformation Owner;
            /// <summary>The date given when a date column is missing or empty.</summary>
            public DateTime? DefaultDate;
        }
        // The state ClientDetailsMapper (bllClientInformation.16.cs) reads; no piece holds it.
        private sealed partial class ClientDetailsMapper
        {
            /// <summary>The table the row comes from; column presence is checked on it.</summary>
            public DataTable ClientTable;
            /// <summary>The date given when a date column is missing or empty.</summary>
            public DateTime? LastUpdated;
        }

        // The table MapGroupMaster (bllClientInformation.47.cs) checks its columns against, which
        // no piece declares; as NomineeDetailsMapper holds its DetailsTable (bllClientInformation.ls.cs).
        private sealed partial class DataTableScope
        {
            public DataTable Table;
        }

        /// <summary>
        /// The client master records of a client information table: one record a row, as
        /// ClientInformationReader.ToClientInformation maps it; lbUnmask keeps the masked fields
        /// unmasked. A null table gives an empty list.
        /// </summary>
        public System.Collections.Generic.List<Model.ClientInformationSC> FillClientMasterSC(DataTable vDataTable, bool lbUnmask)
        {
            if (vDataTable == null)
                return new System.Collections.Generic.List<Model.ClientInformationSC>();
            ClientInformationReader loReader = new ClientInformationReader { SourceTable = vDataTable, IsEnabled = lbUnmask, Owner = this };
            return System.Linq.Enumerable.ToList(System.Linq.Enumerable.Select(System.Linq.Enumerable.Cast<DataRow>(vDataTable.Rows), loReader.ToClientInformation));
        }

        /// <summary>The country, state and city lookups, as getCityStateLookupSC maps them.</summary>
        public System.Collections.Generic.List<Model.getCityStateLookupSC> FillLookupMasterDetailsSC(DataTable vDataTable)
        {
            return getCityStateLookupSC(vDataTable);
        }

        /// <summary>
        /// The firm's PAN verification setting for its year (cIgnorePanVerif of the setup
        /// parameters' first row), "T" when the firm has none.
        /// </summary>
        public string IgnorePanVerification()
        {
            DataTable loSetup = new DAL.dalClientInformation(CurrUserObj).GetSetupParameters(CurrUserObj.FirmNumber, CurrUserObj.FinancialYear);
            return loSetup != null && loSetup.Rows.Count > 0 ? Convert.ToString(loSetup.Rows[0]["cIgnorePanVerif"]) : "T";
        }

        // MapLegacyCode of bllClientInformation.10.cs, copied unchanged: that file stays out and
        // ClientInformation.bll.cs's SejointHolderDetailsMapper needs only this. When .10 comes in, this goes.
        private string MapLegacyCode(string vString)
        {
            if (!string.IsNullOrWhiteSpace(vString) && vString == ConstNRIValue.NRI)
                return ConstRIValue.NRI;

            if (!string.IsNullOrWhiteSpace(vString) && vString == ConstRIValue.NRI)
                return ConstNRIValue.NRI;

            if (!string.IsNullOrWhiteSpace(vString) && vString == ConstNOIValue.NOI)
                return ConstRIValue.ROI;

            return vString;
        }

        // The KRA and central KYC readers the dashboard's client information calls, as the pieces
        // that hold them (.8 and .6, which stay out) read them.
        public System.Collections.Generic.List<Model.KraClientDetailsSC> FillKRADetailsISC(DataTable vDataTable)
        {
            System.Collections.Generic.List<Model.KraClientDetailsSC> brokList = new System.Collections.Generic.List<Model.KraClientDetailsSC>();
            if (vDataTable != null)
                foreach (DataRow row in vDataTable.Rows)
                    brokList.Add(new Model.KraClientDetailsSC { KraMaintenance = row["KraMaintenance"].ToString() });
            return brokList;
        }

        public System.Collections.Generic.List<Model.CentralKycDetailsSC> FillCentralKycDetailsSC(DataTable vDataTable, bool lbUnmask)
        {
            System.Collections.Generic.List<Model.CentralKycDetailsSC> lgetCentralKycDetails = new System.Collections.Generic.List<Model.CentralKycDetailsSC>();
            if (vDataTable != null)
                foreach (DataRow x in vDataTable.Rows)
                    lgetCentralKycDetails.Add(new Model.CentralKycDetailsSC
                    {
                        CKey = x.Field<string>(Model.CentralKycDetailsSC.DataPropertyName.CKey),
                        CValue = x.Field<string>(Model.CentralKycDetailsSC.DataPropertyName.CValue)
                    });
            return lgetCentralKycDetails;
        }
}
}
