/*
 * Turns brokerage fee definition tables into typed model lists for the Normal Brokerage app. Each
 * public method creates an empty DataTable and passes it by reference to a same-named overload
 * that reports success as a bool. When that call fails, the method returns an empty list. On
 * success, each row is projected into one model object, and a few columns are read only if the
 * table has them. The normal-details method fills its table through the delivery-details overload,
 * then reads four more columns from that same table.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;

namespace BLL
{
    #region Normal Brokerage
    public partial class bllNormalBrokerage : BllDisposable
    {
        /// <summary>
        /// Lấy danh sách định nghĩa cách tính TẤT CẢ Hoa Hồng (HH) Chứng Khoán (CK) (cách thu HH) theo Ngắn Hạn - App Normal Brokerage
        /// </summary>
        public List<Model.GetSourceDeliveryBrokerage> GetSourceDeliveryBrokerage(string p_strRsList)
        {
            // The table starts empty and is filled by the overload through the ref parameter; the
            // projection below reads only what that call put in it.
            System.Data.DataTable dt = new System.Data.DataTable();
            if (!GetSourceDeliveryBrokerage(p_strRsList, ref dt))
            {
                // A failed load yields an empty list rather than null, so callers can enumerate
                // the result without a null check.
                return new List<Model.GetSourceDeliveryBrokerage>();
            }

            // Each row becomes one model. CDEVICE and MAXBROK are read only if the table has those
            // columns, falling back to string.Empty and 0. Other columns are read directly, so the
            // DataRow indexer throws if one is absent. The suffixed fields (11, 22, 33, DLV) each
            // get a copy of the same column value. The NBROKDEFAULT fields turn the flag into a
            // number: "Y" gives 1, while "y", "N" or an empty string give 0, since the comparison
            // is an exact string match.
            return dt.AsEnumerable()
                     .Select(row => new Model.GetSourceDeliveryBrokerage
                     {
                         NORDERSOURCE = bllBase.Double (row ["NORDERSOURCE"])
                        ,BROKCODE = bllBase.String (row ["BROKCODE"], true)
                        ,CDEVICE = dt.Columns.Contains( "CDEVICE") ?  bllBase.String (row ["CDEVICE"], true) : string.Empty
                        ,CDEVICE1 = dt.Columns.Contains( "CDEVICE") ?  bllBase.String (row ["CDEVICE"], true) : string.Empty
                        ,CDEVICE2 = dt.Columns.Contains( "CDEVICE") ?  bllBase.String (row ["CDEVICE"], true) : string.Empty
                        ,CDEVICE3 = dt.Columns.Contains( "CDEVICE") ?  bllBase.String (row ["CDEVICE"], true) : string.Empty
                        ,CDEVICEDLV = dt.Columns.Contains( "CDEVICE") ?  bllBase.String (row ["CDEVICE"], true) : string.Empty
                        ,BROKNAME = bllBase.String (row ["BROKNAME"], true)
                        ,BROKNAME11 = bllBase.String (row ["BROKNAME"], true)
                        ,BROKNAME22 = bllBase.String (row ["BROKNAME"], true)
                        ,BROKNAME33 = bllBase.String (row ["BROKNAME"], true)
                        ,BROKNAMEDLV = bllBase.String (row ["BROKNAME"], true)
                        ,BROKDEFAULT = bllBase.String (row ["BROKDEFAULT"], true)
                        ,BROKDEFAULT11 = bllBase.String (row ["BROKDEFAULT"], true)
                        ,BROKDEFAULT22 = bllBase.String (row ["BROKDEFAULT"], true)
                        ,BROKDEFAULT33 = bllBase.String (row ["BROKDEFAULT"], true)
                        ,NBROKDEFAULT = "Y" == bllBase.String (row ["BROKDEFAULT"], true) ? 1 : 0
                        ,NBROKDEFAULT11 = "Y" == bllBase.String (row ["BROKDEFAULT"], true) ? 1 : 0
                        ,NBROKDEFAULT22 = "Y" == bllBase.String (row ["BROKDEFAULT"], true) ? 1 : 0
                        ,NBROKDEFAULT33 = "Y" == bllBase.String (row ["BROKDEFAULT"], true) ? 1 : 0
                        ,NBROKDEFAULTDLV = "Y" == bllBase.String (row ["BROKDEFAULT"], true) ? 1 : 0
                        ,MAXBROK = dt.Columns.Contains("MAXBROK") ? bllBase.Double(row["MAXBROK"]) : 0
                        ,MAXBROK11 = dt.Columns.Contains("MAXBROK") ? bllBase.Double(row["MAXBROK"]) : 0
                        ,MAXBROK22 = dt.Columns.Contains("MAXBROK") ? bllBase.Double(row["MAXBROK"]) : 0
                        ,MAXBROK33 = dt.Columns.Contains("MAXBROK") ? bllBase.Double(row["MAXBROK"]) : 0
                        ,MAXBROKDLV = dt.Columns.Contains("MAXBROK") ? bllBase.Double(row["MAXBROK"]) : 0
                        ,MINBROK = bllBase.Double (row ["MINBROK"])
                        ,MINBROK11 = bllBase.Double (row ["MINBROK"])
                        ,MINBROK22 = bllBase.Double (row ["MINBROK"])
                        ,MINBROK33 = bllBase.Double (row ["MINBROK"])
                        ,MINBROKDLV = bllBase.Double (row ["MINBROK"])
                        ,NROWNUMBER = bllBase.Int32 (row ["NROWNUMBER"])
                    })
                     .ToList()
            ;
        }

        /// <summary>
        /// Lấy danh sách định nghĩa cách tính Hoa Hồng (HH) Chứng Khoán (CK) (cách thu HH) theo SS, (cách thu HH) theo Ngắn Hạn, (cách thu HH) theo SR - App Normal Brokerage
        /// </summary>
        public List<Model.GetSourceDeliveryBrokerageDetails> GetSourceDeliveryBrokerageDetails(string p_strBrokCode)
        {
            System.Data.DataTable dt = new System.Data.DataTable();
            // This uses the same load-then-check pattern as the summary list, but the overload is
            // given a brokerage code instead of a list argument.
            if(!GetSourceDeliveryBrokerageDetails(p_strBrokCode, ref dt))
            {
                return new List<Model.GetSourceDeliveryBrokerageDetails>();
            }

            // Each row gives one range entry bounded by STARTS and ENDRS, carrying BROKRATE,
            // DSQUARE and their companion string columns. Of these columns, only CDEVICE is
            // guarded by a column check. ROWID is carried through as a string.
            return dt.AsEnumerable()
                     .Select(row => new Model.GetSourceDeliveryBrokerageDetails
                     {
                         NORDERSOURCE = bllBase.Double (row ["NORDERSOURCE"])
                        ,BROKCODE = bllBase.String (row ["BROKCODE"], true)
                        ,CDEVICE = dt.Columns.Contains("CDEVICE") ? bllBase.String (row ["CDEVICE"], true) : string.Empty
                        ,STARTS = bllBase.Double (row ["STARTS"])
                        ,ENDRS = bllBase.Double (row ["ENDRS"])
                        ,BROKRATE = bllBase.Double (row ["BROKRATE"])
                        ,BROKRS = bllBase.String (row ["BROKRS"], true)
                        ,DSQUARE = bllBase.Double (row ["DSQUARE"])
                        ,DSQRS = bllBase.String (row ["DSQRS"], true)
                        ,ROWID = bllBase.String (row ["ROWID"], true)
                    })
                     .ToList()
            ;
        }

        /// <summary>
        /// Lấy danh sách định nghĩa cách tính Hoa Hồng (HH) Chứng Khoán (CK) (cách thu HH) theo SS, (cách thu HH) theo Ngắn Hạn, (cách thu HH) theo SR - App Normal Brokerage
        /// </summary>
        public List<Model.GetSourceNormalBrokerageDetails> GetSourceNormalBrokerageDetails(string p_strBrokCode)
        {
            System.Data.DataTable dt = new System.Data.DataTable();
            // This loads through GetSourceDeliveryBrokerageDetails rather than a normal-specific
            // overload, so both detail methods start from the same data fill for a given brokerage
            // code.
            if(!GetSourceDeliveryBrokerageDetails(p_strBrokCode, ref dt))
            {
                // As with the other two methods, a failed load returns an empty list, so the extra
                // columns below are never read from a table that was not filled.
                return new List<Model.GetSourceNormalBrokerageDetails>();
            }

            // Beyond the delivery detail columns, this projection also reads VSQUARE, VSQAURERS,
            // OPENPOS and OPPOSRS without a column check. The loaded table must therefore carry
            // them, or the DataRow indexer throws an ArgumentException when the first row is
            // mapped; an empty table maps no rows and returns an empty list.
            return dt.AsEnumerable()
                     .Select(row => new Model.GetSourceNormalBrokerageDetails
                     {
                         NORDERSOURCE = bllBase.Double (row ["NORDERSOURCE"])
                        ,BROKCODE = bllBase.String (row ["BROKCODE"], true)
                        ,CDEVICE = dt.Columns.Contains("CDEVICE") ? bllBase.String (row ["CDEVICE"], true) : string.Empty
                        ,STARTS = bllBase.Double (row ["STARTS"])
                        ,ENDRS = bllBase.Double (row ["ENDRS"])
                        ,BROKRATE = bllBase.Double (row ["BROKRATE"])
                        ,BROKRS = bllBase.String (row ["BROKRS"], true)
                        ,DSQUARE = bllBase.Double (row ["DSQUARE"])
                        ,DSQRS = bllBase.String (row ["DSQRS"], true)
                        ,VSQUARE = bllBase.Double (row ["VSQUARE"])
                        ,VSQAURERS = bllBase.String (row ["VSQAURERS"], true)
                        ,OPENPOS = bllBase.Double (row ["OPENPOS"])
                        ,OPPOSRS = bllBase.String (row ["OPPOSRS"], true)
                        ,ROWID = bllBase.String (row ["ROWID"], true)
                    })
                     .ToList()
            ;
        }

    }
    #endregion
}
