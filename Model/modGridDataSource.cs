/*
 * Provides a wide, general grid row whose typed slots are named by kind and number, plus a set of
 * named columns. One constructor fills NINT_0 and the CSTRING slots in order by looking up each
 * property by name through reflection. Every other property keeps its default until set directly:
 * null for strings and nullable types, zero for numbers and DateTime.MinValue for dates.
 */
using System;

namespace Model
{
    public class modGridDataSource
    {
        /// <summary>
        /// Declaring the other constructor removes the implicit parameterless one, so this one must
        /// exist for callers and binders that create empty rows.
        /// </summary>
        public modGridDataSource()
        {
        }

        /// <summary>A row given in order: the index, then the texts of CSTRING_0, CSTRING_1, ...</summary>
        public modGridDataSource(int vIndex, params string[] vValues)
        {
            // Only NINT_0 comes from the index; NINT_1 and the other ints are never touched by
            // this constructor.
            NINT_0 = vIndex;
            // For each value at position i, the constructor looks up the property named CSTRING_i
            // by name and assigns the value. For example, (3, "A", "B") sets NINT_0 = 3, CSTRING_0
            // = "A" and CSTRING_1 = "B". With no values, only NINT_0 is set. A null array throws
            // when its Length is read. If more than 35 values are given, the lookup for CSTRING_35
            // returns null and the call throws.
            for (int i = 0; i < vValues.Length; i++)
                typeof(modGridDataSource).GetProperty("CSTRING_" + i).SetValue(this, vValues[i], null);
        }

        /// <summary>
        /// Set from vIndex when the filling constructor is used.
        /// </summary>
        public int NINT_0 { get; set; }
        /// <summary>
        /// CSTRING_0 to CSTRING_34 are matched by name, not by declaration order, so they may be
        /// declared anywhere in the class.
        /// </summary>
        public string CSTRING_0 { get; set; }
        public string CSTRING_1 { get; set; }
        public string CSTRING_2 { get; set; }
        public string CSTRING_3 { get; set; }
        public string CSTRING_4 { get; set; }
        public string CSTRING_5 { get; set; }
        public string CSTRING_6 { get; set; }
        public string CSTRING_7 { get; set; }
        public string CSTRING_8 { get; set; }
        public string CSTRING_9 { get; set; }
        public string CSTRING_10 { get; set; }
        public string CSTRING_11 { get; set; }
        public string CSTRING_12 { get; set; }
        public string CSTRING_13 { get; set; }
        public string CSTRING_14 { get; set; }
        public string CSTRING_15 { get; set; }
        public string CSTRING_16 { get; set; }
        public string CSTRING_17 { get; set; }
        public string CSTRING_18 { get; set; }
        public string CSTRING_19 { get; set; }
        public string CSTRING_20 { get; set; }
        public string CSTRING_21 { get; set; }
        public string CSTRING_22 { get; set; }
        public string CSTRING_23 { get; set; }
        public string CSTRING_24 { get; set; }
        public string CSTRING_25 { get; set; }
        public string CSTRING_26 { get; set; }
        public int NINT_1 { get; set; }
        /// <summary>
        /// The non-nullable dates read as DateTime.MinValue until set.
        /// </summary>
        public DateTime DDATE_0 { get; set; }
        public string CSTRING_27 { get; set; }
        public string CSTRING_28 { get; set; }
        public string CSTRING_29 { get; set; }
        public string CSTRING_30 { get; set; }
        public double NDOUBLE_0 { get; set; }
        public double NDOUBLE_1 { get; set; }
        public string CSTRING_31 { get; set; }
        public DateTime DDATE_1 { get; set; }
        public int NINT_2 { get; set; }
        public double NDOUBLE_2 { get; set; }
        public string CSTRING_32 { get; set; }
        public int NINT_3 { get; set; }
        public string CSTRING_33 { get; set; }
        public int NINT_4 { get; set; }
        public int NINT_5 { get; set; }
        public int NINT_6 { get; set; }
        public double NDOUBLE_3 { get; set; }
        public double NDOUBLE_4 { get; set; }
        public double NDOUBLE_5 { get; set; }
        public double NDOUBLE_6 { get; set; }
        public double NDOUBLE_7 { get; set; }
        public double NDOUBLE_8 { get; set; }
        public double NDOUBLE_9 { get; set; }
        public double NDOUBLE_10 { get; set; }
        public double NDOUBLE_11 { get; set; }
        public double NDOUBLE_12 { get; set; }
        public double NDOUBLE_13 { get; set; }
        public double NDOUBLE_14 { get; set; }
        public double NDOUBLE_15 { get; set; }
        public double NDOUBLE_16 { get; set; }
        public double NDOUBLE_17 { get; set; }
        public double NDOUBLE_18 { get; set; }
        public string CSTRING_34 { get; set; }
        public int NINT_7 { get; set; }
        public int NINT_8 { get; set; }
        /// <summary>
        /// Nullable, so an absent value stays null instead of zero.
        /// </summary>
        public double? NULL_DOUBLE_0 { get; set; }
        public string CSPDCRREASON { get; set; }
        /// <summary>
        /// A ModNBFCControlSheetSC reference that stays null until assigned.
        /// </summary>
        public ModNBFCControlSheetSC NULL_ITEM { get; set; }
        public DateTime DDATE_2 { get; set; }
        public string CCLIENTBOID { get; set; }
        public int SLNO { get; set; }
        public string Description { get; set; }
        public string InsType { get; set; }
        public double InsAmount { get; set; }
        public DateTime TranDate { get; set; }
        public string Narration { get; set; }
        public double OverDue { get; set; }
        public double Debit { get; set; }
        public string CustId { get; set; }
        public string CustName { get; set; }
        public double Credit { get; set; }
        public double Balance { get; set; }
        /// <summary>
        /// A plain int with no sorting logic here; any use as an ordering key happens outside this
        /// class.
        /// </summary>
        public int OrderByColumn { get; set; }
        public string CLMN1 { get; set; }
        public double DataVal1 { get; set; }
        public double DataVal2 { get; set; }
        public double DataVal3 { get; set; }
        public double DataVal4 { get; set; }
        public double DataVal5 { get; set; }
        public double DataVal6 { get; set; }
        public double DataVal7 { get; set; }
        public double DataVal8 { get; set; }
        public double DataVal9 { get; set; }
        public string BOID { get; set; }
        /// <summary>
        /// NINT_64_0, NINT_64_2 and NINT_64_3 are longs that start at zero.
        /// </summary>
        public long NINT_64_0 { get; set; }
        public long NINT_64_2 { get; set; }
        public long NINT_64_3 { get; set; }
        /// <summary>
        /// Nullable, so an unset date is null rather than DateTime.MinValue.
        /// </summary>
        public DateTime? NULL_DDATE_0 { get; set; }
    }
}
