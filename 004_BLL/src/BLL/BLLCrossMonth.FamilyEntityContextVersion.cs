/*
 * Loads a family cross-month brokerage report from the data context as a DataTable and turns each
 * row into a Model.getFamilyCrossMonth object. The single method passes its filters to
 * ctx.GET_FAMILY_CROSS_MONTH, then hands the table to InitList with a row-mapping lambda that
 * builds one model per row. Each model field is filled from one column, and any column absent from
 * the result set becomes 0. The columns come in three month blocks prefixed NJAN, NFEB and NMAR,
 * plus a block of totals prefixed N_. A counter captured by the lambda numbers the rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using System.Collections;
using DAL;
using System.Runtime.ExceptionServices;
using System.Net.NetworkInformation;
using System.Data.OleDb;
using System.Data.Common;
using System.Security.Policy;
using System.Runtime.CompilerServices;
namespace BLL
{
    public partial class BLLCrossMonth : BllDisposable
    {
        /// <summary>
        /// Returns one model per row of the data-layer result, in the form InitList produces. The
        /// filter arguments are only forwarded and are not checked here, so how empty, zero or
        /// out-of-range values behave depends on ctx.GET_FAMILY_CROSS_MONTH. reportType is the
        /// sixth parameter of this method but the last argument of the data call, after customList.
        /// Keep the two positions in step when either signature changes.
        /// </summary>
        public IList<Model.getFamilyCrossMonth> getFamilyCrossMonth(string ptrType, DateTime fDate, DateTime tDate, int subBroker, int family, int reportType, int custom, string customList)
        {
            // This is the sequence number for RowId, starting at 1. It is a local that the mapping
            // lambda captures, so every call to this method restarts numbering at 1. The lambda's
            // first call gets 1, its second gets 2, and so on, because of the post-increment in
            // the initializer.
            int rowId = 1;
            // The filters go to the data context, and the returned table decides which month and
            // total columns exist. The mapping below reads columns by name from this table, so
            // renaming a result column without updating the matching string makes that field
            // silently become 0.
            DataTable dt = ctx.GET_FAMILY_CROSS_MONTH(ptrType, fDate, tDate, subBroker, family, custom, customList, reportType);
            // InitList receives the table and a function from DataRow to model. The lambda reads
            // dt for its column checks and r for values, so it depends on r being a row of this
            // same table.
            return InitList<Model.getFamilyCrossMonth>(dt, (r) =>
            {
                return new Model.getFamilyCrossMonth
                {
                    RowId = rowId++,
                    NJANNORMALBROK = dt.Columns.Contains("NJAN_NORMAL_BROK") ? Double(r["NJAN_NORMAL_BROK"]) :0,
                    NJANNORMALTURNOVER = dt.Columns.Contains("NJAN_NORMAL_TURNOVER") ? Double(r["NJAN_NORMAL_TURNOVER"]) : 0,
                    NJANNORMALREFUND = dt.Columns.Contains("NJAN_NORMAL_REFUND") ? Double(r["NJAN_NORMAL_REFUND"]) : 0,
                    NJANCLIENTTRADES = dt.Columns.Contains("NJAN_CLIENTTRADES") ? Double(r["NJAN_CLIENTTRADES"]) : 0,
                    NJANDELIVERYBROK = dt.Columns.Contains("NJAN_DELIVERY_BROK") ? Double(r["NJAN_DELIVERY_BROK"]) : 0,
                    NJANDELIVERYTURNOVER = dt.Columns.Contains("NJAN_DELIVERY_TURNOVER") ? Double(r["NJAN_DELIVERY_TURNOVER"]) : 0,
                    NJANDELREFUND = dt.Columns.Contains("NJAN_DEL_REFUND") ? Double(r["NJAN_DEL_REFUND"]) : 0,
                    NJANFUTBROK = dt.Columns.Contains("NJAN_FUT_BROK") ? Double(r["NJAN_FUT_BROK"]) : 0,
                    NJANFUTTURNOVER = dt.Columns.Contains("NJAN_FUT_TURNOVER") ? Double(r["NJAN_FUT_TURNOVER"]) : 0,
                    NJANFUTREFUND = dt.Columns.Contains("NJAN_FUT_REFUND") ? Double(r["NJAN_FUT_REFUND"]) : 0,
                    NJANOPTBROK = dt.Columns.Contains("NJAN_OPT_BROK") ? Double(r["NJAN_OPT_BROK"]) : 0,
                    NJANOPTTURNOVER = dt.Columns.Contains("NJAN_OPT_TURNOVER") ? Double(r["NJAN_OPT_TURNOVER"]) : 0,
                    NJANOPTREFUND = dt.Columns.Contains("NJAN_OPT_REFUND") ? Double(r["NJAN_OPT_REFUND"]) : 0,
                    NJANCURRFUTBROK = dt.Columns.Contains("NJAN_CURR_FUT_BROK") ? Double(r["NJAN_CURR_FUT_BROK"]) : 0,
                    NJANCURRFUTTURNOVER = dt.Columns.Contains("NJAN_CURR_FUT_TURNOVER") ? Double(r["NJAN_CURR_FUT_TURNOVER"]) : 0,
                    NJANCURRFUTREFUND = dt.Columns.Contains("NJAN_CURR_FUT_REFUND") ? Double(r["NJAN_CURR_FUT_REFUND"]) : 0,
                    NJANCURROPTBROK = dt.Columns.Contains("NJAN_CURR_OPT_BROK") ? Double(r["NJAN_CURR_OPT_BROK"]) : 0,
                    NJANCURROPTTURNOVER = dt.Columns.Contains("NJAN_CURR_OPT_TURNOVER") ? Double(r["NJAN_CURR_OPT_TURNOVER"]) : 0,
                    NJANCURROPTREFUND = dt.Columns.Contains("NJAN_CURR_OPT_REFUND") ? Double(r["NJAN_CURR_OPT_REFUND"]) : 0,
                    NJANGROSSBROK = dt.Columns.Contains("NJAN_GROSS_BROK") ? Double(r["NJAN_GROSS_BROK"]) : 0,
                    NJANGROSSTURNOVER = dt.Columns.Contains("NJAN_GROSS_TURNOVER") ? Double(r["NJAN_GROSS_TURNOVER"]) : 0,
                    NJANSUBBROKERAGE = dt.Columns.Contains("NJAN_SUB_BROKERAGE") ? Double(r["NJAN_SUB_BROKERAGE"]) : 0,
                    NJANINCLAMOUNT = dt.Columns.Contains("INCL_AMOUNT") ? Double(r["INCL_AMOUNT"]) : 0,
                    NJANNETBROKERAGE = dt.Columns.Contains("NJAN_NET_BROKERAGE") ? Double(r["NJAN_NET_BROKERAGE"]) : 0,
                    NJANPERCENTAGE = dt.Columns.Contains("NJAN_PERCENTAGE") ? Double(r["NJAN_PERCENTAGE"]) : 0,
                    NJANNETPERCENTAGE = dt.Columns.Contains("NJAN_NET_PERCENTAGE") ? Double(r["NJAN_NET_PERCENTAGE"]) : 0,

                    NFEBNORMALBROK = dt.Columns.Contains("NFEB_NORMAL_BROK") ? Double(r["NFEB_NORMAL_BROK"]) : 0,
                    NFEBNORMALTURNOVER = dt.Columns.Contains("NFEB_NORMAL_TURNOVER") ? Double(r["NFEB_NORMAL_TURNOVER"]) : 0,
                    NFEBNORMALREFUND = dt.Columns.Contains("NFEB_NORMAL_REFUND") ? Double(r["NFEB_NORMAL_REFUND"]) : 0,
                    NFEBCLIENTTRADES = dt.Columns.Contains("NFEB_CLIENTTRADES") ? Double(r["NFEB_CLIENTTRADES"]) : 0,
                    NFEBDELIVERYBROK = dt.Columns.Contains("NFEB_DELIVERY_BROK") ? Double(r["NFEB_DELIVERY_BROK"]) : 0,
                    NFEBDELIVERYTURNOVER = dt.Columns.Contains("NFEB_DELIVERY_TURNOVER") ? Double(r["NFEB_DELIVERY_TURNOVER"]) : 0,
                    NFEBDELREFUND = dt.Columns.Contains("NFEB_DEL_REFUND") ? Double(r["NFEB_DEL_REFUND"]) : 0,
                    NFEBFUTBROK = dt.Columns.Contains("NFEB_FUT_BROK") ? Double(r["NFEB_FUT_BROK"]) : 0,
                    NFEBFUTTURNOVER = dt.Columns.Contains("NFEB_FUT_TURNOVER") ? Double(r["NFEB_FUT_TURNOVER"]) : 0,
                    NFEBFUTREFUND = dt.Columns.Contains("NFEB_FUT_REFUND") ? Double(r["NFEB_FUT_REFUND"]) : 0,
                    NFEBOPTBROK = dt.Columns.Contains("NFEB_OPT_BROK") ? Double(r["NFEB_OPT_BROK"]) : 0,
                    NFEBOPTTURNOVER = dt.Columns.Contains("NFEB_OPT_TURNOVER") ? Double(r["NFEB_OPT_TURNOVER"]) : 0,
                    NFEBOPTREFUND = dt.Columns.Contains("NFEB_OPT_REFUND") ? Double(r["NFEB_OPT_REFUND"]) : 0,
                    NFEBCURRFUTBROK = dt.Columns.Contains("NFEB_CURR_FUT_BROK") ? Double(r["NFEB_CURR_FUT_BROK"]) : 0,
                    NFEBCURRFUTTURNOVER = dt.Columns.Contains("NFEB_CURR_FUT_TURNOVER") ? Double(r["NFEB_CURR_FUT_TURNOVER"]) : 0,
                    NFEBCURRFUTREFUND = dt.Columns.Contains("NFEB_CURR_FUT_REFUND") ? Double(r["NFEB_CURR_FUT_REFUND"]) : 0,
                    NFEBCURROPTBROK = dt.Columns.Contains("NFEB_CURR_OPT_BROK") ? Double(r["NFEB_CURR_OPT_BROK"]) : 0,
                    NFEBCURROPTTURNOVER = dt.Columns.Contains("NFEB_CURR_OPT_TURNOVER") ? Double(r["NFEB_CURR_OPT_TURNOVER"]) : 0,
                    NFEBCURROPTREFUND = dt.Columns.Contains("NFEB_CURR_OPT_REFUND") ? Double(r["NFEB_CURR_OPT_REFUND"]) : 0,
                    NFEBGROSSBROK = dt.Columns.Contains("NFEB_GROSS_BROK") ? Double(r["NFEB_GROSS_BROK"]) : 0,
                    NFEBGROSSTURNOVER = dt.Columns.Contains("NFEB_GROSS_TURNOVER") ? Double(r["NFEB_GROSS_TURNOVER"]) : 0,
                    NFEBSUBBROKERAGE = dt.Columns.Contains("NFEB_SUB_BROKERAGE") ? Double(r["NFEB_SUB_BROKERAGE"]) : 0,
                    NFEBINCLAMOUNT = dt.Columns.Contains("INCL_AMOUNT") ? Double(r["INCL_AMOUNT"]) : 0,
                    NFEBNETBROKERAGE = dt.Columns.Contains("NFEB_NET_BROKERAGE") ? Double(r["NFEB_NET_BROKERAGE"]) : 0,
                    NFEBPERCENTAGE = dt.Columns.Contains("NFEB_PERCENTAGE") ? Double(r["NFEB_PERCENTAGE"]) : 0,
                    NFEBNETPERCENTAGE = dt.Columns.Contains("NFEB_NET_PERCENTAGE") ? Double(r["NFEB_NET_PERCENTAGE"]) : 0,

                    NMARNORMALBROK = dt.Columns.Contains("NMAR_NORMAL_BROK") ? Double(r["NMAR_NORMAL_BROK"]) : 0,
                    NMARNORMALTURNOVER = dt.Columns.Contains("NMAR_NORMAL_TURNOVER") ? Double(r["NMAR_NORMAL_TURNOVER"]) : 0,
                    NMARNORMALREFUND = dt.Columns.Contains("NMAR_NORMAL_REFUND") ? Double(r["NMAR_NORMAL_REFUND"]) : 0,
                    NMARCLIENTTRADES = dt.Columns.Contains("NMAR_CLIENTTRADES") ? Double(r["NMAR_CLIENTTRADES"]) : 0,
                    NMARDELIVERYBROK = dt.Columns.Contains("NMAR_DELIVERY_BROK") ? Double(r["NMAR_DELIVERY_BROK"]) : 0,
                    NMARDELIVERYTURNOVER = dt.Columns.Contains("NMAR_DELIVERY_TURNOVER") ? Double(r["NMAR_DELIVERY_TURNOVER"]) : 0,
                    NMARDELREFUND = dt.Columns.Contains("NMAR_DEL_REFUND") ? Double(r["NMAR_DEL_REFUND"]) : 0,
                    NMARFUTBROK = dt.Columns.Contains("NMAR_FUT_BROK") ? Double(r["NMAR_FUT_BROK"]) : 0,
                    NMARFUTTURNOVER = dt.Columns.Contains("NMAR_FUT_TURNOVER") ? Double(r["NMAR_FUT_TURNOVER"]) : 0,
                    NMARFUTREFUND = dt.Columns.Contains("NMAR_FUT_REFUND") ? Double(r["NMAR_FUT_REFUND"]) : 0,
                    NMAROPTBROK = dt.Columns.Contains("NMAR_OPT_BROK") ? Double(r["NMAR_OPT_BROK"]) : 0,
                    NMAROPTTURNOVER = dt.Columns.Contains("NMAR_OPT_TURNOVER") ? Double(r["NMAR_OPT_TURNOVER"]) : 0,
                    NMAROPTREFUND = dt.Columns.Contains("NMAR_OPT_REFUND") ? Double(r["NMAR_OPT_REFUND"]) : 0,
                    NMARCURRFUTBROK = dt.Columns.Contains("NMAR_CURR_FUT_BROK") ? Double(r["NMAR_CURR_FUT_BROK"]) : 0,
                    NMARCURRFUTTURNOVER = dt.Columns.Contains("NMAR_CURR_FUT_TURNOVER") ? Double(r["NMAR_CURR_FUT_TURNOVER"]) : 0,
                    NMARCURRFUTREFUND = dt.Columns.Contains("NMAR_CURR_FUT_REFUND") ? Double(r["NMAR_CURR_FUT_REFUND"]) : 0,
                    NMARCURROPTBROK = dt.Columns.Contains("NMAR_CURR_OPT_BROK") ? Double(r["NMAR_CURR_OPT_BROK"]) : 0,
                    NMARCURROPTTURNOVER = dt.Columns.Contains("NMAR_CURR_OPT_TURNOVER") ? Double(r["NMAR_CURR_OPT_TURNOVER"]) : 0,
                    NMARCURROPTREFUND = dt.Columns.Contains("NMAR_CURR_OPT_REFUND") ? Double(r["NMAR_CURR_OPT_REFUND"]) : 0,
                    NMARGROSSBROK = dt.Columns.Contains("NMAR_GROSS_BROK") ? Double(r["NMAR_GROSS_BROK"]) : 0,
                    NMARGROSSTURNOVER = dt.Columns.Contains("NMAR_GROSS_TURNOVER") ? Double(r["NMAR_GROSS_TURNOVER"]) : 0,
                    NMARSUBBROKERAGE = dt.Columns.Contains("NMAR_SUB_BROKERAGE") ? Double(r["NMAR_SUB_BROKERAGE"]) : 0,
                    NMARINCLAMOUNT = dt.Columns.Contains("INCL_AMOUNT") ? Double(r["INCL_AMOUNT"]) : 0,
                    NMARNETBROKERAGE = dt.Columns.Contains("NMAR_NET_BROKERAGE") ? Double(r["NMAR_NET_BROKERAGE"]) : 0,
                    NMARPERCENTAGE = dt.Columns.Contains("NMAR_PERCENTAGE") ? Double(r["NMAR_PERCENTAGE"]) : 0,
                    NMARNETPERCENTAGE = dt.Columns.Contains("NMAR_NET_PERCENTAGE") ? Double(r["NMAR_NET_PERCENTAGE"]) : 0,

                    NGROSSTURNOVER = dt.Columns.Contains("N_GROSS_TURNOVER") ? Double(r["N_GROSS_TURNOVER"]) : 0,
                    NGROSSBROK = dt.Columns.Contains("N_GROSS_BROK") ? Double(r["N_GROSS_BROK"]) : 0,
                    NSUBBROKERAGE = dt.Columns.Contains("N_SUB_BROKERAGE") ? Double(r["N_SUB_BROKERAGE"]) : 0,
                    NINCLAMOUNT = dt.Columns.Contains("INCL_AMOUNT") ? Double(r["INCL_AMOUNT"]) : 0,
                    NNETBROKERAGE = dt.Columns.Contains("N_NET_BROKERAGE") ? Double(r["N_NET_BROKERAGE"]) : 0,
                    NPERCENTAGE = dt.Columns.Contains("N_PERCENTAGE") ? Double(r["N_PERCENTAGE"]) : 0,
                    NNETPERCENTAGE = dt.Columns.Contains("N_NET_PERCENTAGE") ? Double(r["N_NET_PERCENTAGE"]) : 0
                };  
                }
                );
            } 
    }
}
