// ResponseStatus of bllBankRecoSummary.10.cs, copied unchanged: that piece stays out and
// bllBeneficiaryHolding.SendPostRequest calls only this member of it; when that piece comes in, it goes.
using System;
using System.Data;
using System.Text;

namespace BLL
{
    public partial class bllBankRecoSummary
    {
        public string ResponseStatus(string ResCode)
        {
            string GetrespCode = ResCode.Length > 4 ? ResCode.Substring(ResCode.Length - 4, 4) : ResCode;
            string ReturnRemark;
            switch (GetrespCode)
            {
                case "0239":
                    ReturnRemark = "Invalid clearing member for proclient payin";
                    break;
                case "0240":
                    ReturnRemark = "Not eligible for payout";
                    break;
                case "0241":
                    ReturnRemark = "Invalid trade  for proclient payin";
                    break;
                case "0242":
                    ReturnRemark = " Invalid scrip code for proclient payin";
                    break;
                case "0243":
                    ReturnRemark = "Invalid tradeno for proclient payin";
                    break;
                case "0244":
                    ReturnRemark = "Trade no does not exist or Trade is not in Clearing Process for Payin.";
                    break;
                case "0245":
                    ReturnRemark = "Money/Securities not received for Trade No: Money/Secs not received /q.";
                    break;
                case "0246":
                    ReturnRemark = "Money/ Secs not received /qty does not match.";
                    break;
                case "0247":
                    ReturnRemark = "Error in updation.";
                    break;
                case "0248":
                    ReturnRemark = "Trade no. does not exist or Trade is not in Clearing Process for Payin.";
                    break;
                case "0249":
                    ReturnRemark = "Money/Securities not received for Trade No: Money/Secs not received or qty does not match.";
                    break;
                case "0250":
                    ReturnRemark = "Money/ Secs received /qty does not match.";
                    break;
                case "0251":
                    ReturnRemark = "Trade no. 1 does not exist or Trade is not in Clearing Process for Payin.";
                    break;
                case "0252":
                    ReturnRemark = "Money/Securities not received for Trade No : Money/Secs received or qty does not match.";
                    break;
                case "0253":
                    ReturnRemark = "Trade no. 2 does not exist or Trade is not in Clearing Process for Payin.";
                    break;
                case "0254":
                    ReturnRemark = "Both family account flag and modify client id cannot be entered ";
                    break;
                case "0255":
                    ReturnRemark = "Invalid Input";
                    break;
                case "0256":
                    ReturnRemark = "Internal User Not present in UserMaster";
                    break;
                case "0257":
                    ReturnRemark = "Exchange Authorization Failed";
                    break;
                case "0258":
                    ReturnRemark = "Scrip Authorization Failed";
                    break;
                case "0259":
                    ReturnRemark = "Authorization is not permitted with either Require Client Approval(A/R) or RKPL a/c on trd_token";
                    break;
                case "0501":
                    ReturnRemark = "Error furing notification";
                    break;
                case "0502":
                    ReturnRemark = "Invalid member code";
                    break;
                case "0503":
                    ReturnRemark = "Trade number doesnt exit";
                    break;
                case "0504":
                    ReturnRemark = "Trade number already deleted";
                    break;
                case "0505":
                    ReturnRemark = "Deletion confirmation not possible trade details exit without payout";
                    break;
                case "0506":
                    ReturnRemark = "Trade Cannot be deleted,trade is in clearing prosess";
                    break;
                case "0507":
                    ReturnRemark = "Trade Cannot be deleted,trade is already cleared";
                    break;
                case "0508":
                    ReturnRemark = "Money / secs Reveived for  trade number";
                    break;
                case "0509":
                    ReturnRemark = "Trade status is none";
                    break;
                case "0510":
                    ReturnRemark = "Error during authorisation";
                    break;
                case "0511":
                    ReturnRemark = "Authorised status cant be none";
                    break;
                case "0512":
                    ReturnRemark = "Invlaid client id";
                    break;
                case "0513":
                    ReturnRemark = "Invalid Input";
                    break;
                case "0514":
                    ReturnRemark = "Authorization is not allowed with either Require Client Approval(A/R) or RKPL a/c on member code";
                    break;
                case "1001":
                    ReturnRemark = "Carry forward Id successfully created and notified";
                    break;
                case "1002":
                    ReturnRemark = "Carry forward trade id successfully created and notified";
                    break;
                case "1003":
                    ReturnRemark = "Carry forward Id successfully edited and notified";
                    break;
                case "1004":
                    ReturnRemark = "Carry forward trade id successfully edited and notified";
                    break;
                case "1005":
                    ReturnRemark = "Carry forward Id successfully deleted and notified";
                    break;
                case "1006":
                    ReturnRemark = "Carry forward trade id successfully deleted and notified";
                    break;
                case "1501":
                    ReturnRemark = "Not Eligible For TransferDeleting";
                    break;
                case "2034":
                    ReturnRemark = "Error in updation";
                    break;
                case "2035":
                    ReturnRemark = "Account does not exit";
                    break;
                case "2036":
                    ReturnRemark = "Invalid clearing member code";
                    break;
                case "2037":
                    ReturnRemark = "Invalid client ids";
                    break;
                case "2038":
                    ReturnRemark = "Invalid scrip";
                    break;
                case "2039":
                    ReturnRemark = "Balance not available";
                    break;
                case "2040":
                    ReturnRemark = "Free balance quantity available";
                    break;
                case "2041":
                    ReturnRemark = "Internal Error";
                    break;
                case "2042":
                    ReturnRemark = "Obligation not available";
                    break;
                case "2043":
                    ReturnRemark = "Authorizing Invalid quantity";
                    break;
                case "2044":
                    ReturnRemark = "Enter a valid clearing code for non-auth records";
                    break;
                case "2045":
                    ReturnRemark = "Enter a valid client id for non-auth records";
                    break;
                case "2046":
                    ReturnRemark = "Invalid Input";
                    break;
                case "2047":
                    ReturnRemark = "Authorization is not permitted with either Require Client Approval (A/R) or RKPL a/c on client id";
                    break;
                case "2048":
                    ReturnRemark = "Entered client ids bank-account/mobile-number/email do not match registered client details hence rejected";
                    break;
                case "3001":
                    ReturnRemark = "Account mapped already";
                    break;
                case "3002":
                    ReturnRemark = "Quantity not available. Can't Authorize";
                    break;
                case "3003":
                    ReturnRemark = "Client not allowed to settle transaction";
                    break;
                case "3004":
                    ReturnRemark = "Invalid Client Qty";
                    break;
                case "3005":
                    ReturnRemark = "Account a/c does not exits";
                    break;
                case "3006":
                    ReturnRemark = "Trade quantity cannot be null";
                    break;
                case "3007":
                    ReturnRemark = "Trade quantity does not exist";
                    break;
                case "3008":
                    ReturnRemark = "Invalid obligation value";
                    break;
                case "3009":
                    ReturnRemark = "Mapping client quantity gt obligation";
                    break;
                case "3010":
                    ReturnRemark = "Mapping account quantity cannot be null";
                    break;
                case "3011":
                    ReturnRemark = "Mapping account quantity cannot lt 0";
                    break;
                case "3012":
                    ReturnRemark = "Mapping balance not allowed to authorize";
                    break;
                case "3013":
                    ReturnRemark = "Transaction already authorized";
                    break;
                case "3014":
                    ReturnRemark = "Qty has been changed please refresh balance details:";
                    break;
                case "3015":
                    ReturnRemark = "Record not authorized kindly do balance enquiry";
                    break;
                case "3016":
                    ReturnRemark = "You may not authorize own or relative's A/C.";
                    break;
                case "3017":
                    ReturnRemark = "Securities would get dispatched to your address as per records of RTA.";
                    break;
                case "3018":
                    ReturnRemark = "The ISIN no. entered by you would get changed... Kindly confirm...";
                    break;
                case "3019":
                    ReturnRemark = "DOB entered by you doesn't match with the records of account holder... Kindly confirm...";
                    break;
                case "3020":
                    ReturnRemark = "PAN no. entered by you doesn't match with the records of account holder... Kindly confirm...";
                    break;
                case "3021":
                    ReturnRemark = "You are authorizing an Institutional account .. kindly confirm.";
                    break;
                case "3022":
                    ReturnRemark = "You are authorizing an Non-Institutional account .. kindly confirm.";
                    break;
                case "3023":
                    ReturnRemark = "Do you wish to make your transaction request for an NSDL entity";
                    break;
                case "3024":
                    ReturnRemark = "Do you wish to make your transaction request for an CDSL entity";
                    break;
                case "3025":
                    ReturnRemark = "This A/C does not exists. Please enter correct Client ID of Primary Account Holder";
                    break;
                case "3026":
                    ReturnRemark = "Holding Pattern of this account holder is not single";
                    break;
                case "3027":
                    ReturnRemark = "Status of this account holder is inactive";
                    break;
                case "3028":
                    ReturnRemark = "This is a sub-account & cannot be authorized";
                    break;
                case "3029":
                    ReturnRemark = "This account does not exist. Please enter correct client ID";
                    break;
                case "3030":
                    ReturnRemark = "This account is not of Individual Category";
                    break;
                case "3031":
                    ReturnRemark = "This account status is inactive";
                    break;
                case "3032":
                    ReturnRemark = "This account is a sub-account. Guardian of a sub-account cannot authorize transfer.";
                    break;
                case "3033":
                    ReturnRemark = "Payout for this trade has been disabled";
                    break;
                case "3034":
                    ReturnRemark = "For this scrip no. authorisation of pre payin obligation is disabled";
                    break;
                case "3035":
                    ReturnRemark = "For this scrip no. authorisation of internal trade is disabled";
                    break;
                case "3036":
                    ReturnRemark = "To do transactions on email id, please update same in BO Master.";
                    break;
                case "3037":
                    ReturnRemark = "To do transactions on mobile nos., please update same in BO Master.";
                    break;
                case "3038":
                    ReturnRemark = "Authorisation of corporate accounts is disabled";
                    break;
                case "3039":
                    ReturnRemark = "This trade quantity cannot be authorized as there is already an authorized qty";
                    break;
                case "3040":
                    ReturnRemark = "Scrip not allowed to hold";
                    break;
                case "3041":
                    ReturnRemark = "Do you want to change ISIN & Authorize";
                    break;
                case "3042":
                    ReturnRemark = "The Scrip is Frozen / Suspended / Restricted";
                    break;
                case "3043":
                    ReturnRemark = "The Securities are receivable. Cannot do Authorisation";
                    break;
                case "3044":
                    ReturnRemark = "Scrip active copy not found";
                    break;
                case "3045":
                    ReturnRemark = "Record fetch of scrip active failed";
                    break;
                case "3046":
                    ReturnRemark = "Clearing mem net pos not found";
                    break;
                case "3047":
                    ReturnRemark = "Obligation below threshold";
                    break;
                case "3048":
                    ReturnRemark= "Authorisation of this trade is exempt from threshold check";

                    break;
                case "3049":
                    ReturnRemark = "Please Approve Authorisation of  delivery Obligation for this scrip below a threshold value";
                    break;
                case "3050":
                    ReturnRemark = "Authorisation of this trade is exempt from threshold check";
                    break;
                case "3051":
                    ReturnRemark = "Please Do Pay-in for Auctions";
                    break;
                case "3052":
                    ReturnRemark = "Capped qty not allowed to authorise";
                    break;
                case "3053":
                    ReturnRemark = "Payout rejected since all securities from the pool account were pledged at the time of Auction pay-in";
                    break;
                case "3054":
                    ReturnRemark = "Payin cannot be rejected for bulk transaction";
                    break;
                case "3055":
                    ReturnRemark = "Corporate CM closing holding account is inactive";
                    break;
                case "3056":
                    ReturnRemark = "Corporate CM closing holding account not found";
                    break;
                case "3057":
                    ReturnRemark = "Higher obligation already authorized, Cannot Proceed";
                    break;
                case "3058":
                    ReturnRemark = "Authorisation is not permitted with either Require Client Approval (A/R) or RKPL on auth flag";
                    break;
                case "3072":
                    ReturnRemark = "Scrip has freeze lock, can not be released.";
                    break;
                case "3073":
                    ReturnRemark = "No Que Stock available for settlement.";
                    break;
                case "3074":
                    ReturnRemark = "Trade Mapping Quantity is zero. Trade cannot be authorized (sORIGINTYPE = O";
                    break;
                case "3075":
                    ReturnRemark = "Authorisation of this trade is not allowed as quantity available with the member client";
                    break;
                case "3076":
                    ReturnRemark = "Authorized quantity 0 as quantity available with member client is 0.";
                    break;
                case "3077":
                    ReturnRemark = "Authorisation of this trade is not allowed as quantity available with the member client";
                    break;
                case "3078":
                    ReturnRemark = "Authorisation of this trade is not allowed as quantity available with the member client";
                    break;
                case "2068":
                    ReturnRemark = "Pledge Instruction Not Done";
                    break;
                case "2069":
                    ReturnRemark = "To do transactions on email id, please update same in BO Master";
                    break;
                case "2070":
                    ReturnRemark = "Please update/check SAML no. and SAML date";
                    break;
                case "2071":
                    ReturnRemark = "Account not KYC Compliant";
                    break;
                default:
                return ResCode;
            }
            return ReturnRemark;
        }
    }
}

namespace BLL
{
    // The states and workers of the reconciliation summary's exports that no piece declares, written
    // for this build from their users (getBankrecoSummaryDetails, BuildBankRecoZip and the workers of
    // bllBankRecoSummary.21.cs and .22.cs): the fields those read and set.
    public partial class bllBankRecoSummary
    {
        /// <summary>The request, the screen and the file names that travel to the export workers.</summary>
        private sealed class ExportContext
        {
            public Model.ModBankSumParamSC Parameters;
            public bllBankRecoSummary Owner;
            public string FirstValue;
            public string SecondValue;
        }

        /// <summary>The context and the loaded data set the load steps read.</summary>
        private sealed class LoadContext
        {
            public ExportContext Context;
            public System.Data.DataSet Data;
        }

        private sealed partial class ChunkedExportWorker
        {
            public LoadContext Context;
            public System.Collections.Generic.List<Model.CommonSegregationallocation> Allocations, PreviousAllocations, PledgeAllocations,
                CashCollateralAllocations, BufferedRows, SortedRows, FilteredRows, MergedAllocations, ExtraAllocations, ExportRows;
            public System.Collections.Generic.List<Model.CommSegAllDash> DashRows;
            public System.Collections.Generic.List<Model.modSumledbrkup> SummaryBreakups;
            public System.Collections.Generic.List<Model.modEnhancedcr> EnhancedRecords;
            public string FileName;
            public Model.clsZipFile ZipArchive;
            public string AllocationXmlPath;
            public string MergedXmlPath;
            public System.ComponentModel.DoWorkEventHandler DoWorkHandler;
        }

        /// <summary>The data set BuildBankRecoZip exports and the name it is saved under.</summary>
        private sealed class ExportState
        {
            public System.Data.DataSet SourceData;
            public string FileName;

            /// <summary>Saves the data set, with its schema, as FileName.xml in the download folder.</summary>
            internal void WriteXml(object state)
            {
                XmlFileWriter.DataSetToXml(SourceData, FileName);
            }
        }
    }
}

namespace BLL
{
    // The row mappers of the segregation lists (bllBankRecoSummary.11.cs) that no piece holds, written
    // for this build from their callers: each fills its record from the columns named after its
    // properties, as CommonMethods.ColToList reads a table.
    public partial class bllBankRecoSummary
    {
        private Model.CommonSegregationallocation MapSegregationAllocation2(System.Data.DataRow row) => MapByName<Model.CommonSegregationallocation>(row);
        private Model.CommSegAllDash MapAllDashboard(System.Data.DataRow row) => MapByName<Model.CommSegAllDash>(row);
        private Model.CommonSegregationallocation MapAllocation(System.Data.DataRow row) => MapByName<Model.CommonSegregationallocation>(row);
        private Model.CommonSegregationallocation MapClientAllocation(System.Data.DataRow row) => MapByName<Model.CommonSegregationallocation>(row);
        private Model.CommonSegregationallocation MapClientDetail(System.Data.DataRow row) => MapByName<Model.CommonSegregationallocation>(row);
        private Model.modSumledbrkup MapLedgerSummary(System.Data.DataRow row) => MapByName<Model.modSumledbrkup>(row);
        private Model.modEnhancedcr MapEnhancedCr(System.Data.DataRow row) => MapByName<Model.modEnhancedcr>(row);
        private Model.modKSdatamigrate MapDataMigrate(System.Data.DataRow row) => MapByName<Model.modKSdatamigrate>(row);

        private static T MapByName<T>(System.Data.DataRow row) where T : new()
        {
            T item = new T();
            foreach (System.Reflection.PropertyInfo prop in typeof(T).GetProperties())
            {
                if (!prop.CanWrite || !row.Table.Columns.Contains(prop.Name) || row[prop.Name] == DBNull.Value)
                    continue;
                Type type = Nullable.GetUnderlyingType(prop.PropertyType) ?? prop.PropertyType;
                prop.SetValue(item, Convert.ChangeType(row[prop.Name], type));
            }
            return item;
        }
    }
}
