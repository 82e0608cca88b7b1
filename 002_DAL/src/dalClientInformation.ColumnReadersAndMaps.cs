/*
 * Turns one System.Data.DataRow into nominee, guardian, user-defined and group master model
 * objects. Each mapper builds a new model in an object initializer and calls one typed reader per
 * property. Every typed reader goes through ColumnValue, which resolves an integer key with
 * A.StringTable.Get, indexes the row with the result, and hands the raw cell to the matching
 * bllBase converter. No state is kept between calls, so the mappers can read the same row in any
 * order, and each call returns a fresh object.
 */
namespace DAL {
    public partial class dalClientInformation {
        /// <summary>
        /// This is the only place an integer key turns into a cell read: the key is never used as a
        /// column position directly, only after passing through A.StringTable.Get. The cell comes
        /// back unconverted, so a null database value arrives as whatever the row holds (normally
        /// DBNull.Value) and is left to the caller's converter. If the looked-up result matches no
        /// column of the row's table, the DataRow indexer throws instead of returning a default.
        /// </summary>
        private static object ColumnValue(System.Data.DataRow row, int columnKey) {
            return row[A.StringTable.Get(columnKey)];
        }

        private static string ColumnString(System.Data.DataRow row, int columnKey) {
            // How DBNull, empty or non-text cells are turned into a string is decided by
            // bllBase.String; this wrapper only adds the key lookup.
            return bllBase.String(ColumnValue(row, columnKey));
        }

        private static int ColumnInt32(System.Data.DataRow row, int columnKey) {
            // Parsing and the result for null or non-numeric cells belong to bllBase.Int32;
            // nothing here checks the range or catches a failure.
            return bllBase.Int32(ColumnValue(row, columnKey));
        }

        private static System.DateTime ColumnDateTime(System.Data.DataRow row, int columnKey) {
            // Any date parsing or default for a missing date comes from bllBase.DateTime, not from
            // this method.
            return bllBase.DateTime(ColumnValue(row, columnKey));
        }

        /// <summary>
        /// Builds the nominee details from a result row
        /// </summary>
        private static Model.MinorandNomineeDetailsSC MapNomineeDetails(System.Data.DataRow row) {
            // Nineteen properties are read in the listed order. Dtnomineedob is the only date, and
            // Nnmonineeminorflag and Nnomineepincode are the only integers. For example,
            // Dtnomineedob comes from ColumnDateTime(row, 283947), which looks up key 283947,
            // reads that cell and passes it to bllBase.DateTime. If any key or conversion throws,
            // the initializer is abandoned, so no partly filled model is returned.
            return new Model.MinorandNomineeDetailsSC {
                Cnomineeprefix = ColumnString(row, 283825),
                Cnomineename = ColumnString(row, 283854),
                Cnomineerelationship = ColumnString(row, 283879),
                Cnomineepanno = ColumnString(row, 283920),
                Dtnomineedob = ColumnDateTime(row, 283947),
                Nnmonineeminorflag = ColumnInt32(row, 283972),
                Cnomineeaddress1 = ColumnString(row, 284009),
                Cnomineeaddress2 = ColumnString(row, 284042),
                Cnomineeaddress3 = ColumnString(row, 284075),
                Nnomineepincode = ColumnInt32(row, 284108),
                Cnomineecity = ColumnString(row, 284139),
                Cnomineestate = ColumnString(row, 284164),
                Cnomineecountry = ColumnString(row, 284191),
                Cnomineepager = ColumnString(row, 284222),
                Cnomineemobile1 = ColumnString(row, 284249),
                Cnomineetel1 = ColumnString(row, 284280),
                Cnomineetel2 = ColumnString(row, 284305),
                Cnomineetel3 = ColumnString(row, 284330),
                Cnomineefaxno = ColumnString(row, 284355)
            };
        }

        /// <summary>
        /// Builds the minor's guardian details from a result row
        /// </summary>
        private static Model.MinorGuardianDetailsSC MapGuardianDetails(System.Data.DataRow row) {
            // Seventeen properties are read here, with no minor flag as in the nominee mapping.
            // Cguardianpincode goes through ColumnInt32 despite its C prefix, so it receives a
            // converted integer rather than the raw text. Dtguardiandob is the only date. Every
            // key differs from the nominee keys, so the two mappers read separate cells of the
            // same row.
            return new Model.MinorGuardianDetailsSC {
                Cguardianprefix = ColumnString(row, 284382),
                Cguardianname = ColumnString(row, 284413),
                Cguardianpanno = ColumnString(row, 284440),
                Dtguardiandob = ColumnDateTime(row, 284469),
                Cguardianaddress1 = ColumnString(row, 284496),
                Cguardianaddress2 = ColumnString(row, 284531),
                Cguardianaddress3 = ColumnString(row, 284566),
                Cguardianpincode = ColumnInt32(row, 284601),
                Cguardiancity = ColumnString(row, 284634),
                Cguardianstate = ColumnString(row, 284661),
                Cguardiancountry = ColumnString(row, 284690),
                Cguardianmobile1 = ColumnString(row, 284723),
                Cguardianpager = ColumnString(row, 284756),
                Cguardiantel1 = ColumnString(row, 284785),
                Cguardiantel2 = ColumnString(row, 284812),
                Cguardiantel3 = ColumnString(row, 284839),
                Cguardianfaxno = ColumnString(row, 284866)
            };
        }

        /// <summary>
        /// Builds the user-defined details from a result row
        /// </summary>
        private static Model.UserdefinedDetailsSC MapUserdefinedDetails(System.Data.DataRow row) {
            // All twenty values go through ColumnString, so each arrives as text whatever the
            // cell's type. The numbering stops at 20 and continues in MapGroupMaster from
            // Userdefine21 to Userdefine30. A row mapped by both methods therefore gives thirty
            // user-defined values spread over two model objects.
            return new Model.UserdefinedDetailsSC {
                Userdefine1 = ColumnString(row, 284895),
                Userdefine2 = ColumnString(row, 284918),
                Userdefine3 = ColumnString(row, 284941),
                Userdefine4 = ColumnString(row, 284964),
                Userdefine5 = ColumnString(row, 284987),
                Userdefine6 = ColumnString(row, 285010),
                Userdefine7 = ColumnString(row, 285033),
                Userdefine8 = ColumnString(row, 285056),
                Userdefine9 = ColumnString(row, 285079),
                Userdefine10 = ColumnString(row, 285102),
                Userdefine11 = ColumnString(row, 285127),
                Userdefine12 = ColumnString(row, 285152),
                Userdefine13 = ColumnString(row, 285177),
                Userdefine14 = ColumnString(row, 285202),
                Userdefine15 = ColumnString(row, 285227),
                Userdefine16 = ColumnString(row, 285252),
                Userdefine17 = ColumnString(row, 285277),
                Userdefine18 = ColumnString(row, 285302),
                Userdefine19 = ColumnString(row, 285327),
                Userdefine20 = ColumnString(row, 285352)
            };
        }

        /// <summary>
        /// Builds the group master details from a result row
        /// </summary>
        private static Model.getGroupMasterSC MapGroupMaster(System.Data.DataRow row) {
            // Sixty-seven properties are read. Only NoofDirectors is read as an integer; every
            // other property is a string. Referredcode and Referredname each run from 1 to 20 in
            // separate parallel blocks, and entries with the same number sit under different keys.
            // To change a field, change its key here; the key has to match an entry the
            // A.StringTable.Get lookup resolves to a real column, or the read fails for the whole
            // object.
            return new Model.getGroupMasterSC {
                Familycode = ColumnString(row, 285377),
                Familyname = ColumnString(row, 285400),
                CSubFamilycode = ColumnString(row, 285423),
                CSubFamilyname = ColumnString(row, 285452),
                CDealercode = ColumnString(row, 285481),
                CDealername = ColumnString(row, 285504),
                CTeamleadercode = ColumnString(row, 285527),
                CTeamleadername = ColumnString(row, 285558),
                CIntroducercode = ColumnString(row, 285589),
                CIntroducername = ColumnString(row, 285620),
                CRelationshipcode = ColumnString(row, 285651),
                CRelationshipname = ColumnString(row, 285686),
                CInvestorcode = ColumnString(row, 285721),
                CInvestorname = ColumnString(row, 285748),
                CReferredBy = ColumnString(row, 285775),
                NoofDirectors = ColumnInt32(row, 285798),
                PartnersUid = ColumnString(row, 285825),
                Userdefine21 = ColumnString(row, 285848),
                Userdefine22 = ColumnString(row, 285873),
                Userdefine23 = ColumnString(row, 285898),
                Userdefine24 = ColumnString(row, 285923),
                Userdefine25 = ColumnString(row, 285948),
                Userdefine26 = ColumnString(row, 285973),
                Userdefine27 = ColumnString(row, 285998),
                Userdefine28 = ColumnString(row, 286023),
                Userdefine29 = ColumnString(row, 286048),
                Userdefine30 = ColumnString(row, 286073),
                Referredcode1 = ColumnString(row, 286098),
                Referredcode2 = ColumnString(row, 286127),
                Referredcode3 = ColumnString(row, 286156),
                Referredcode4 = ColumnString(row, 286185),
                Referredcode5 = ColumnString(row, 286214),
                Referredcode6 = ColumnString(row, 286243),
                Referredcode7 = ColumnString(row, 286272),
                Referredcode8 = ColumnString(row, 286301),
                Referredcode9 = ColumnString(row, 286330),
                Referredcode10 = ColumnString(row, 286359),
                Referredcode11 = ColumnString(row, 286390),
                Referredcode12 = ColumnString(row, 286421),
                Referredcode13 = ColumnString(row, 286452),
                Referredcode14 = ColumnString(row, 286483),
                Referredcode15 = ColumnString(row, 286514),
                Referredcode16 = ColumnString(row, 286545),
                Referredcode17 = ColumnString(row, 286576),
                Referredcode18 = ColumnString(row, 286607),
                Referredcode19 = ColumnString(row, 286638),
                Referredcode20 = ColumnString(row, 286669),
                Referredname1 = ColumnString(row, 286700),
                Referredname2 = ColumnString(row, 286729),
                Referredname3 = ColumnString(row, 286758),
                Referredname4 = ColumnString(row, 286787),
                Referredname5 = ColumnString(row, 286816),
                Referredname6 = ColumnString(row, 286845),
                Referredname7 = ColumnString(row, 286874),
                Referredname8 = ColumnString(row, 286903),
                Referredname9 = ColumnString(row, 286932),
                Referredname10 = ColumnString(row, 286961),
                Referredname11 = ColumnString(row, 286992),
                Referredname12 = ColumnString(row, 287023),
                Referredname13 = ColumnString(row, 287054),
                Referredname14 = ColumnString(row, 287085),
                Referredname15 = ColumnString(row, 287116),
                Referredname16 = ColumnString(row, 287147),
                Referredname17 = ColumnString(row, 287178),
                Referredname18 = ColumnString(row, 287209),
                Referredname19 = ColumnString(row, 287240),
                Referredname20 = ColumnString(row, 287271)
            };
        }
    }
}
