/*
 * Maps one DataRow at a time into a model object, with one private static converter for each of
 * RemissierDetail1SC, RemissierDetailSC, SegmentActivationDetailsSC and ProductMasterDetailSC.
 * Each converter creates a new model and reads columns by the name constants in WhereWordsHelper.
 * It passes each raw value through the matching bllBase String, Double, Int32 or DateTime helper
 * and returns the filled object. The converters share no state and can be called in any order. The
 * two remissier converters read every column unconditionally, while the segment and product
 * converters check Columns.Contains first for some columns and fall back to an empty string or
 * null.
 */
using System;
using System.Linq;
using System.Data;
using Model;

namespace DAL
{
    /// <summary>
    /// dalClientInformation 的摘要说明。
    /// </summary>
	public partial class dalClientInformation
	{

        /// <summary>
        /// Fills four numbered groups, 11 to 14, plus the three base-or-floor codes, the
        /// valid-until date and the notes. Every column is indexed without a Columns.Contains
        /// check, so the row's table must contain all of them or the DataRow indexer throws
        /// ArgumentException.
        /// </summary>
        private static RemissierDetail1SC ToModelMain(DataRow row)
        {
            RemissierDetail1SC retVal = new RemissierDetail1SC();
            // Each group repeats one pattern: two string fields, then a rate read as double
            // followed by its type string for each of jobbing, delivery, futures and option.
            retVal.Csubrok11 = bllBase.String(row[Model.WhereWordsHelper.Csubrok11]);
            retVal.Csubrokname11 = bllBase.String(row[Model.WhereWordsHelper.Csubrokname11]);
            retVal.Jobbingrate11 = bllBase.Double(row[Model.WhereWordsHelper.Jobbingrate11]);
            retVal.Jobbingtype11 = bllBase.String(row[Model.WhereWordsHelper.Jobbingtype11]);
            retVal.Deliveryrate11 = bllBase.Double(row[Model.WhereWordsHelper.Deliveryrate11]);
            retVal.Deltype11 = bllBase.String(row[Model.WhereWordsHelper.Deltype11]);
            retVal.Futuresrate11 = bllBase.Double(row[Model.WhereWordsHelper.Futuresrate11]);
            retVal.Futtype11 = bllBase.String(row[Model.WhereWordsHelper.Futtype11]);
            retVal.Optionrate11 = bllBase.Double(row[Model.WhereWordsHelper.Optionrate11]);
            retVal.Optiontype11 = bllBase.String(row[Model.WhereWordsHelper.Optiontype11]);
            retVal.Csubrok12 = bllBase.String(row[Model.WhereWordsHelper.Csubrok12]);
            retVal.Csubrokname12 = bllBase.String(row[Model.WhereWordsHelper.Csubrokname12]);
            retVal.Jobbingrate12 = bllBase.Double(row[Model.WhereWordsHelper.Jobbingrate12]);
            retVal.Jobbingtype12 = bllBase.String(row[Model.WhereWordsHelper.Jobbingtype12]);
            retVal.Deliveryrate12 = bllBase.Double(row[Model.WhereWordsHelper.Deliveryrate12]);
            retVal.Deltype12 = bllBase.String(row[Model.WhereWordsHelper.Deltype12]);
            retVal.Futuresrate12 = bllBase.Double(row[Model.WhereWordsHelper.Futuresrate12]);
            retVal.Futtype12 = bllBase.String(row[Model.WhereWordsHelper.Futtype12]);
            retVal.Optionrate12 = bllBase.Double(row[Model.WhereWordsHelper.Optionrate12]);
            retVal.Opttype12 = bllBase.String(row[Model.WhereWordsHelper.Opttype12]);
            // Groups 13 and 14 use names such as Subrok13 and Opttype13 as they stand. When
            // editing, keep the model property and the WhereWordsHelper constant in step, because
            // a constant that names no column in the table makes the indexer throw.
            retVal.Subrok13 = bllBase.String(row[Model.WhereWordsHelper.Subrok13]);
            retVal.Csubrokname13 = bllBase.String(row[Model.WhereWordsHelper.Csubrokname13]);
            retVal.Jobbingrate13 = bllBase.Double(row[Model.WhereWordsHelper.Jobbingrate13]);
            retVal.Jobbingtype13 = bllBase.String(row[Model.WhereWordsHelper.Jobbingtype13]);
            retVal.Deliveryrate13 = bllBase.Double(row[Model.WhereWordsHelper.Deliveryrate13]);
            retVal.Deltype13 = bllBase.String(row[Model.WhereWordsHelper.Deltype13]);
            retVal.Futuresrate13 = bllBase.Double(row[Model.WhereWordsHelper.Futuresrate13]);
            retVal.Futtype13 = bllBase.String(row[Model.WhereWordsHelper.Futtype13]);
            retVal.Optionrate13 = bllBase.Double(row[Model.WhereWordsHelper.Optionrate13]);
            retVal.Opttype13 = bllBase.String(row[Model.WhereWordsHelper.Opttype13]);
            retVal.Subrok14 = bllBase.String(row[Model.WhereWordsHelper.Subrok14]);
            retVal.Csubrokname14 = bllBase.String(row[Model.WhereWordsHelper.Csubrokname14]);
            retVal.Jobbingrate14 = bllBase.Double(row[Model.WhereWordsHelper.Jobbingrate14]);
            retVal.Jobbingtype14 = bllBase.String(row[Model.WhereWordsHelper.Jobbingtype14]);
            retVal.Deliveryrate14 = bllBase.Double(row[Model.WhereWordsHelper.Deliveryrate14]);
            retVal.Deltype14 = bllBase.String(row[Model.WhereWordsHelper.Deltype14]);
            retVal.Futuresrate14 = bllBase.Double(row[Model.WhereWordsHelper.Futuresrate14]);
            retVal.Futtype14 = bllBase.String(row[Model.WhereWordsHelper.Futtype14]);
            retVal.Optionrate14 = bllBase.Double(row[Model.WhereWordsHelper.Optionrate14]);
            retVal.Opttype14 = bllBase.String(row[Model.WhereWordsHelper.Opttype14]);
            retVal.Baseorfloor = bllBase.String(row[Model.WhereWordsHelper.Baseorfloor]);
            retVal.Futbaseorfloor = bllBase.String(row[Model.WhereWordsHelper.Futbaseorfloor]);
            retVal.Optbaseorfloor = bllBase.String(row[Model.WhereWordsHelper.Optbaseorfloor]);
            // The date is stored exactly as bllBase.DateTime returns it. Unlike
            // ToModel_RemissierDetailSC, this converter does not map DateTime.MinValue to null.
            retVal.dtvalidupto = bllBase.DateTime(row[Model.WhereWordsHelper.dtvalidupto]);
            retVal.cClientnotes = bllBase.String(row[Model.WhereWordsHelper.cClientnotes]);
            return retVal;
        }

        /// <summary>
        /// Has the same shape as ToModelMain, for groups 1 to 4 plus the exchange code and without
        /// name fields. All of these columns are required again, and only the valid-until date gets
        /// special handling.
        /// </summary>
        private static RemissierDetailSC ToModel_RemissierDetailSC(DataRow row)
        {
            RemissierDetailSC retVal = new RemissierDetailSC();


            // Uses the lower-case exchcode constant, the same one
            // ToModel_SegmentActivationDetailsSC reads for Cexchcode.
            retVal.Exchcode = bllBase.String(row[WhereWordsHelper.exchcode]);
            retVal.Csubrok1 = bllBase.String(row[WhereWordsHelper.Csubrok1]);
            retVal.Jobbingrate1 = bllBase.Double(row[WhereWordsHelper.Jobbingrate1]);
            retVal.Jobbingtype1 = bllBase.String(row[WhereWordsHelper.Jobbingtype1]);
            retVal.Deliveryrate1 = bllBase.Double(row[WhereWordsHelper.Deliveryrate1]);

            retVal.Deltype1 = bllBase.String(row[WhereWordsHelper.Deltype1]);
            retVal.Futuresrate1 = bllBase.Double(row[WhereWordsHelper.Futuresrate1]);
            retVal.Futtype1 = bllBase.String(row[WhereWordsHelper.Futtype1]);
            retVal.Optionrate1 = bllBase.Double(row[WhereWordsHelper.Optionrate1]);
            retVal.Opttype1 = bllBase.String(row[WhereWordsHelper.Opttype1]);


            retVal.Csubrok2 = bllBase.String(row[WhereWordsHelper.Csubrok2]);
            retVal.Jobbingrate2 = bllBase.Double(row[WhereWordsHelper.Jobbingrate2]);
            retVal.Jobbingtype2 = bllBase.String(row[WhereWordsHelper.Jobbingtype2]);
            retVal.Deliveryrate2 = bllBase.Double(row[WhereWordsHelper.Deliveryrate2]);

            retVal.Deltype2 = bllBase.String(row[WhereWordsHelper.Deltype2]);
            retVal.Futuresrate2 = bllBase.Double(row[WhereWordsHelper.Futuresrate2]);
            retVal.Futtype2 = bllBase.String(row[WhereWordsHelper.Futtype2]);
            retVal.Optionrate2 = bllBase.Double(row[WhereWordsHelper.Optionrate2]);
            retVal.Opttype2 = bllBase.String(row[WhereWordsHelper.Opttype2]);


            retVal.Subrok3 = bllBase.String(row[WhereWordsHelper.Subrok3]);
            retVal.Jobbingrate3 = bllBase.Double(row[WhereWordsHelper.Jobbingrate3]);
            retVal.Jobbingtype3 = bllBase.String(row[WhereWordsHelper.Jobbingtype3]);
            retVal.Deliveryrate3 = bllBase.Double(row[WhereWordsHelper.Deliveryrate3]);
            retVal.Deltype3 = bllBase.String(row[WhereWordsHelper.Deltype3]);

            retVal.Futuresrate3 = bllBase.Double(row[WhereWordsHelper.Futuresrate3]);
            retVal.Futtype3 = bllBase.String(row[WhereWordsHelper.Futtype3]);
            retVal.Optionrate3 = bllBase.Double(row[WhereWordsHelper.Optionrate3]);
            retVal.Opttype3 = bllBase.String(row[WhereWordsHelper.Opttype3]);


            retVal.Subrok4 = bllBase.String(row[WhereWordsHelper.Subrok4]);
            retVal.Jobbingrate4 = bllBase.Double(row[WhereWordsHelper.Jobbingrate4]);
            retVal.Jobbingtype4 = bllBase.String(row[WhereWordsHelper.Jobbingtype4]);
            retVal.Deliveryrate4 = bllBase.Double(row[WhereWordsHelper.Deliveryrate4]);
            retVal.Deltype4 = bllBase.String(row[WhereWordsHelper.Deltype4]);

            retVal.Futuresrate4 = bllBase.Double(row[WhereWordsHelper.Futuresrate4]);
            retVal.Futtype4 = bllBase.String(row[WhereWordsHelper.Futtype4]);
            retVal.Optionrate4 = bllBase.Double(row[WhereWordsHelper.Optionrate4]);
            retVal.Opttype4 = bllBase.String(row[WhereWordsHelper.Opttype4]);

            // A DateTime.MinValue result from bllBase.DateTime is treated as no date, so
            // Dtvalidupto becomes null; any other result is stored as is. The helper runs twice on
            // the same cell, once to test the value and once to assign it.
            retVal.Dtvalidupto = bllBase.DateTime(row[WhereWordsHelper.dtvalidupto]) != DateTime.MinValue ?
                                 bllBase.DateTime(row[WhereWordsHelper.dtvalidupto]) : (DateTime?)null;
            return retVal;
        }
        /// <summary>
        /// Builds one segment record. It reads the exchange code, activation flag, reason and
        /// agreement date only when the table has those columns, so rows whose tables lack some of
        /// these columns still convert. The closure date and both flags do not come from the row.
        /// </summary>
        private static SegmentActivationDetailsSC ToModel_SegmentActivationDetailsSC(DataRow row, DateTime dtClosureDateTime)
        {
            // Serves as the fallback both for a missing column and for a null from bllBase.String.
            // Because ?? binds tighter than ?:, each of the following lines reads as Contains ?
            // (value ?? "") : "".
            const string strNullDefault = "";
            SegmentActivationDetailsSC retVal = new SegmentActivationDetailsSC();

            retVal.Cexchcode = row.Table.Columns.Contains(WhereWordsHelper.exchcode) ?
                               bllBase.String(row[WhereWordsHelper.exchcode]) ?? strNullDefault : strNullDefault;
            retVal.Csegmentactivation = row.Table.Columns.Contains(WhereWordsHelper.SEGMENTACTIVE) ?
                                        bllBase.String(row[WhereWordsHelper.SEGMENTACTIVE]) ?? strNullDefault : strNullDefault;
            retVal.Creasonforactivation = row.Table.Columns.Contains(WhereWordsHelper.Normalreason) ?
                                          bllBase.String(row[WhereWordsHelper.Normalreason]) ?? strNullDefault : strNullDefault;

            // The && short-circuits, so the cell is indexed only after the column is known to
            // exist. Either a missing column or a MinValue date gives null.
            retVal.Dtagreementdate = (row.Table.Columns.Contains(WhereWordsHelper.AGREEMENTDT)
                                      && bllBase.DateTime(row[WhereWordsHelper.AGREEMENTDT]) != DateTime.MinValue) ?
                                      bllBase.DateTime(row[WhereWordsHelper.AGREEMENTDT]) : (DateTime?)null;

            // Comes from the argument rather than the row, so every record built with the same
            // argument carries the same closure date.
            retVal.Dtclosuredate = dtClosureDateTime;

            // Cflag and cOdindietflag both get the same bllString.ClientInformation constant,
            // whatever the row holds.
            retVal.Cflag = bllString.ClientInformation.IfInactiveUpdateUsernameIn_AC_PRODUCTMASTER;
            retVal.cOdindietflag = bllString.ClientInformation.IfInactiveUpdateUsernameIn_AC_PRODUCTMASTER;
            return retVal;
        }
        /// <summary>
        /// Productcode and Productname are indexed directly, so both columns must be present. Only
        /// PRODUCTACTIVE is optional: Cprodflag gets the empty string when that column is absent or
        /// when bllBase.String returns null.
        /// </summary>
        private static ProductMasterDetailSC ToModel_ProductMasterDetailSC(DataRow row)
        {
            const string strNullDefault = "";
            ProductMasterDetailSC retVal = new ProductMasterDetailSC();
            retVal.Productcode = bllBase.Int32(row[WhereWordsHelper.Productcode]);
            retVal.Productname = bllBase.String(row[WhereWordsHelper.Productname]);
            retVal.Cprodflag = row.Table.Columns.Contains(WhereWordsHelper.PRODUCTACTIVE) ?
                               bllBase.String(row[WhereWordsHelper.PRODUCTACTIVE]) ?? strNullDefault : strNullDefault;
            return retVal;
        }

     }
}
