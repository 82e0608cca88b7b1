/*
 * Saves a client account's nominee details in two steps. First it writes an option-history entry
 * through dalLDClassLibrary; then, when the action code is "M", it fills the
 * CliDP.IDLD_UpdateNomineeDetails stored procedure command with fields for up to three nominees
 * and their guardians, and runs it through the shared dBase database object. The outcome comes
 * back as text rather than a bool or an exception: "True" once the command has run, or the message
 * of whatever exception was raised along the way. The history write comes before the update, and a
 * command that was created is disposed in a finally block whichever way the method leaves.
 */
using System;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data;
using System.Data.Common;
using Model;
using System.Web;

namespace DAL
    {
    public partial class dalCliuccdetails : DalDispose
        {
        

       
        /// <summary>
        /// Takes a filled nominee parameter object and an action code. Callers must test the result
        /// against the exact string "True", because every other value is an exception message. Many
        /// properties are trimmed without a null check, so each of those must be non-null. A null
        /// one raises a NullReferenceException, which the catch block turns into its message.
        /// </summary>
        public string GetNomineeUpdate(CliNomineeDetailsParam vNomineeParam, string UserAction)
            {
            // Stays null until the command has run, and is set to "True" only after
            // ExecuteNonQuery returns without throwing.
            string funReturnValue = null;
            // Declared outside the try so the finally block can reach it and dispose it.
            System.Data.Common.DbCommand dbCommand = null;
            try
                {
               
                // Builds the history text from the action code and the trimmed client code. For
                // example, UserAction "M" with client code " C01 " gives "FirmNumber=M,
                // ClientCode=C01". A null client code throws here, before anything is written.
                string strDetails = "FirmNumber=" + UserAction + ", ClientCode=" + vNomineeParam.icClientcode.Trim();
                string strKey = "Account/Nominee Details";
                int intCat = 1382;
                const int intCode = 0;
                // The history helper is built with the same CurrUserObj this class holds.
                dalLDClassLibrary d = new dalLDClassLibrary(CurrUserObj);
                // History is written before any update is attempted, so an entry exists even if
                // the stored procedure later fails. If this call throws, the catch returns its
                // message and no update runs.
                d.OptionHistory(strKey, strDetails, intCat, "History", "", "", intCode, true, 1);
                
                // Only the "M" action builds and fills the command. The comparison is exact and
                // case-sensitive, so "m" or " M" skip the whole parameter block.
                if ((UserAction == "M"))
                    {
                   
                    // Creates a stored procedure command from the Enterprise Library database
                    // object. Every AddInParameter call below adds a named input parameter, and
                    // each name must match a parameter the procedure declares.
                    dbCommand = dBase.GetStoredProcCommand("CliDP.IDLD_UpdateNomineeDetails");
                    // Firm and account ids are trimmed, so a value such as " 123 " is sent as
                    // "123".
                    dBase.AddInParameter(dbCommand, "FirmId", DbType.String, vNomineeParam.icfirmnumber.Trim());
                    dBase.AddInParameter(dbCommand, "AcId", DbType.String, vNomineeParam.icClientcode.Trim());
                    dBase.AddInParameter(dbCommand, "NmNPNom", DbType.String, vNomineeParam.icNomineeNameofNominee.Trim());
                    dBase.AddInParameter(dbCommand, "NmRNom", DbType.String, vNomineeParam.icNomineeRelationship.Trim());
                    // PAN, prefix, address, city, phone, fax, pager and state values in all three
                    // blocks are passed untrimmed and unchanged. An empty string therefore stays
                    // an empty string instead of becoming NULL.
                    dBase.AddInParameter(dbCommand, "NmTNom", DbType.String, vNomineeParam.icNomineePannumber);
                    // Dates are sent as DbType.DateTime and pincodes as Int32, using the model's
                    // values as they are, so their conversion is left to the data provider.
                    dBase.AddInParameter(dbCommand, "NmDNom", DbType.DateTime, vNomineeParam.idNomineeDateofBirth);
                    dBase.AddInParameter(dbCommand, "NmTMNom", DbType.String, vNomineeParam.icNomineePrefix);
                    dBase.AddInParameter(dbCommand, "NmAdNom", DbType.String, vNomineeParam.icNomineeAddress1);
                    dBase.AddInParameter(dbCommand, "NmAd2Nom", DbType.String, vNomineeParam.icNomineeAddress2);
                    dBase.AddInParameter(dbCommand, "NmAd3Nom", DbType.String, vNomineeParam.icNomineeAddress3);
                    dBase.AddInParameter(dbCommand, "NmCsNom", DbType.String, vNomineeParam.icNomineeCity);
                    dBase.AddInParameter(dbCommand, "NmPNom", DbType.Int32, vNomineeParam.inNomineePincode);
                    dBase.AddInParameter(dbCommand, "NmCoNom", DbType.String, vNomineeParam.icNomineeCountry);
                    dBase.AddInParameter(dbCommand, "NmTn1Nom", DbType.String, vNomineeParam.icNomineeTelephone1);
                    dBase.AddInParameter(dbCommand, "NmTn2Nom", DbType.String, vNomineeParam.icNomineeTelephone2);
                    dBase.AddInParameter(dbCommand, "NmTn3Nom", DbType.String, vNomineeParam.icNomineeTelephone3);
                    dBase.AddInParameter(dbCommand, "NmFaxNom", DbType.String, vNomineeParam.icNomineeFaxnumber);
                    dBase.AddInParameter(dbCommand, "NmMNom", DbType.String, vNomineeParam.icNomineeMobile);
                    dBase.AddInParameter(dbCommand, "NmCpgNom", DbType.String, vNomineeParam.icNomineecPager);
                    dBase.AddInParameter(dbCommand, "NmStNom", DbType.String, vNomineeParam.icNomineeState);
                    dBase.AddInParameter(dbCommand, "NmStdNom", DbType.String, vNomineeParam.icNomineeStdno.Trim());                   
                    // The first nominee's minor flag goes as an Int32. This is separate from the
                    // string Minorflag parameter added at the end.
                    dBase.AddInParameter(dbCommand, "NmMinFlagNom", DbType.Int32, vNomineeParam.inNomineeMinorFlag);
                    // Parameters with a 2 before "Nom" carry the first nominee's guardian. The
                    // guardian name and STD number are trimmed, so both must be non-null.
                    dBase.AddInParameter(dbCommand, "NmNP2Nom", DbType.String, vNomineeParam.icGuardNameofNominee.Trim());
                    dBase.AddInParameter(dbCommand, "NmT2Nom", DbType.String, vNomineeParam.icGuardPannumber);
                    dBase.AddInParameter(dbCommand, "NmD2Nom", DbType.DateTime, vNomineeParam.idGuardDateofBirth);
                    dBase.AddInParameter(dbCommand, "NmTM2Nom", DbType.String, vNomineeParam.icGuardPrefix);
                    dBase.AddInParameter(dbCommand, "NmAd12Nom", DbType.String, vNomineeParam.icGuardAddress1);
                    dBase.AddInParameter(dbCommand, "NmAd22Nom", DbType.String, vNomineeParam.icGuardAddress2);
                    dBase.AddInParameter(dbCommand, "NmAd32Nom", DbType.String, vNomineeParam.icGuardAddress3);
                    dBase.AddInParameter(dbCommand, "NmCs2Nom", DbType.String, vNomineeParam.icGuardCity);
                    dBase.AddInParameter(dbCommand, "NmP2Nom", DbType.Int32, vNomineeParam.inGuardPincode);
                    dBase.AddInParameter(dbCommand, "NmCo2Nom", DbType.String, vNomineeParam.icGuardCountry);
                    dBase.AddInParameter(dbCommand, "NmTn12Nom", DbType.String, vNomineeParam.icGuardTelephone1);
                    dBase.AddInParameter(dbCommand, "NmTn22Nom", DbType.String, vNomineeParam.icGuardTelephone2);
                    dBase.AddInParameter(dbCommand, "NmTn32Nom", DbType.String, vNomineeParam.icGuardTelephone3);
                    dBase.AddInParameter(dbCommand, "NmFax2Nom", DbType.String, vNomineeParam.icGuardFaxnumber);
                    dBase.AddInParameter(dbCommand, "NmM2Nom", DbType.String, vNomineeParam.icGuardMobile);
                    dBase.AddInParameter(dbCommand, "NmCpg2Nom", DbType.String, vNomineeParam.icGuardcPager);
                    dBase.AddInParameter(dbCommand, "NmSt2Nom", DbType.String, vNomineeParam.icGuardState);
                    dBase.AddInParameter(dbCommand, "NmStd2Nom", DbType.String, vNomineeParam.icGuardStdno.Trim());                   
                    dBase.AddInParameter(dbCommand, "NmEmailNom", DbType.String, string.IsNullOrWhiteSpace(vNomineeParam.icNomineenemailid.Trim()) ? null : vNomineeParam.icNomineenemailid.Trim());
                    // The share percentage is a string sent as DbType.Double. Null, empty or
                    // whitespace becomes NULL, and any other text is passed untrimmed for the
                    // provider to convert, so "50" becomes 50 and non-numeric text fails when the
                    // command runs.
                    dBase.AddInParameter(dbCommand, "NmShareper", DbType.Double, string.IsNullOrWhiteSpace(vNomineeParam.inNomineeshareper) ? null : vNomineeParam.inNomineeshareper);
                    // Applies the same blank-to-NULL rule as the email field, written with a
                    // negated test.
                    dBase.AddInParameter(dbCommand, "NmVidNom", DbType.String, !string.IsNullOrWhiteSpace(vNomineeParam.icNomineenvid.Trim()) ? vNomineeParam.icNomineenvid.Trim() : null);
                    dBase.AddInParameter(dbCommand, "NmEmailNom2", DbType.String, string.IsNullOrWhiteSpace(vNomineeParam.icGuardianEmailid.Trim()) ? null : vNomineeParam.icGuardianEmailid.Trim());
                    dBase.AddInParameter(dbCommand, "NmVidNom2", DbType.String, string.IsNullOrWhiteSpace(vNomineeParam.icGuardianVID.Trim()) ? null : vNomineeParam.icGuardianVID.Trim());
                                       
                    // The second nominee's name turns blank into NULL. Its relationship on the
                    // next line is only trimmed, so a blank relationship arrives as an empty
                    // string.
                    dBase.AddInParameter(dbCommand, "NmNP2ndNom", DbType.String, string.IsNullOrWhiteSpace(vNomineeParam.ic2ndNomineeNameofNominee.Trim()) ? null : vNomineeParam.ic2ndNomineeNameofNominee.Trim());
                    dBase.AddInParameter(dbCommand, "NmR2ndNom", DbType.String, vNomineeParam.ic2ndNomineeRelationship.Trim());
                    dBase.AddInParameter(dbCommand, "NmT2ndNom", DbType.String, vNomineeParam.ic2ndNomineePannumber);
                    dBase.AddInParameter(dbCommand, "NmD2ndNom", DbType.DateTime, vNomineeParam.id2ndNomineeDateofBirth);
                    dBase.AddInParameter(dbCommand, "NmTM2ndNom", DbType.String, vNomineeParam.ic2ndNomineePrefix);
                    dBase.AddInParameter(dbCommand, "NmAd12ndNom", DbType.String, vNomineeParam.ic2ndNomineeAddress1);
                    dBase.AddInParameter(dbCommand, "NmAd22ndNom", DbType.String, vNomineeParam.ic2ndNomineeAddress2);
                    dBase.AddInParameter(dbCommand, "NmAd32ndNom", DbType.String, vNomineeParam.ic2ndNomineeAddress3);
                    dBase.AddInParameter(dbCommand, "NmCs2ndNom", DbType.String, vNomineeParam.ic2ndNomineeCity);
                    dBase.AddInParameter(dbCommand, "NmP2ndNom", DbType.Int32, vNomineeParam.in2ndNomineePincode);
                    dBase.AddInParameter(dbCommand, "NmCo2ndNom", DbType.String, vNomineeParam.ic2ndNomineeCountry);
                    dBase.AddInParameter(dbCommand, "NmTn12ndNom", DbType.String, vNomineeParam.ic2ndNomineeTelephone1);
                    dBase.AddInParameter(dbCommand, "NmTn22ndNom", DbType.String, vNomineeParam.ic2ndNomineeTelephone2);
                    dBase.AddInParameter(dbCommand, "NmTn32ndNom", DbType.String, vNomineeParam.ic2ndNomineeTelephone3);
                    dBase.AddInParameter(dbCommand, "NmFax2ndNom", DbType.String, vNomineeParam.ic2ndNomineeFaxnumber);
                    dBase.AddInParameter(dbCommand, "NmM2ndNom", DbType.String, vNomineeParam.ic2ndNomineeMobile);
                    dBase.AddInParameter(dbCommand, "NmCpg2ndNom", DbType.String, vNomineeParam.ic2ndNomineecPager);
                    dBase.AddInParameter(dbCommand, "NmSt2ndNom", DbType.String, vNomineeParam.ic2ndNomineeState);
                    dBase.AddInParameter(dbCommand, "NmStd2ndNom", DbType.String, vNomineeParam.ic2ndNomineeStdno.Trim());
                    dBase.AddInParameter(dbCommand, "NmMinFlag2ndNom", DbType.Int32, vNomineeParam.in2ndNomineeMinorFlag);
                    dBase.AddInParameter(dbCommand, "NmEmail2ndNom", DbType.String, string.IsNullOrWhiteSpace(vNomineeParam.ic2ndNomineenemailid.Trim()) ? null : vNomineeParam.ic2ndNomineenemailid.Trim());
                    dBase.AddInParameter(dbCommand, "NmVid2ndNom", DbType.String, string.IsNullOrWhiteSpace(vNomineeParam.ic2ndNomineenvid.Trim()) ? null : vNomineeParam.ic2ndNomineenvid.Trim());
                    // Unlike the first nominee's share, the second and third share values are
                    // passed straight through, with no blank-to-NULL step.
                    dBase.AddInParameter(dbCommand, "NmShareper2ndNom", DbType.Double, vNomineeParam.in2ndNomineeshareper);
                    // Parameters for the second nominee's guardian follow the same layout as the
                    // first guardian's, with "22nd" in their names.
                    dBase.AddInParameter(dbCommand, "NmNP22ndNom", DbType.String, vNomineeParam.ic2ndGuardNameofNominee.Trim());
                    dBase.AddInParameter(dbCommand, "NmT22ndNom", DbType.String, vNomineeParam.ic2ndGuardPannumber);
                    dBase.AddInParameter(dbCommand, "NmD22ndNom", DbType.DateTime, vNomineeParam.id2ndGuardDateofBirth);
                    dBase.AddInParameter(dbCommand, "NmTM22ndNom", DbType.String, vNomineeParam.ic2ndGuardPrefix);
                    dBase.AddInParameter(dbCommand, "NmAd122ndNom", DbType.String, vNomineeParam.ic2ndGuardAddress1);
                    dBase.AddInParameter(dbCommand, "NmAd222ndNom", DbType.String, vNomineeParam.ic2ndGuardAddress2);
                    dBase.AddInParameter(dbCommand, "NmAd322ndNom", DbType.String, vNomineeParam.ic2ndGuardAddress3);
                    dBase.AddInParameter(dbCommand, "NmCs22ndNom", DbType.String, vNomineeParam.ic2ndGuardCity);
                    dBase.AddInParameter(dbCommand, "NmP22ndNom", DbType.Int32, vNomineeParam.in2ndGuardPincode);
                    dBase.AddInParameter(dbCommand, "NmCo22ndNom", DbType.String, vNomineeParam.ic2ndGuardCountry);
                    dBase.AddInParameter(dbCommand, "NmTn122ndNom", DbType.String, vNomineeParam.ic2ndGuardTelephone1);
                    dBase.AddInParameter(dbCommand, "NmTn222ndNom", DbType.String, vNomineeParam.ic2ndGuardTelephone2);
                    dBase.AddInParameter(dbCommand, "NmTn322ndNom", DbType.String, vNomineeParam.ic2ndGuardTelephone3);
                    dBase.AddInParameter(dbCommand, "NmFax22ndNom", DbType.String, vNomineeParam.ic2ndGuardFaxnumber);
                    dBase.AddInParameter(dbCommand, "NmM22ndNom", DbType.String, vNomineeParam.ic2ndGuardMobile);
                    dBase.AddInParameter(dbCommand, "NmCpg22ndNom", DbType.String, vNomineeParam.ic2ndGuardcPager);
                    dBase.AddInParameter(dbCommand, "NmSt22ndNom", DbType.String, vNomineeParam.ic2ndGuardState);
                    dBase.AddInParameter(dbCommand, "NmStd22ndNom", DbType.String, vNomineeParam.ic2ndGuardStdno.Trim());
                    dBase.AddInParameter(dbCommand, "NmEmail22ndNom", DbType.String, string.IsNullOrWhiteSpace(vNomineeParam.ic2ndGuardEmailid.Trim()) ? null : vNomineeParam.ic2ndGuardEmailid.Trim());
                    dBase.AddInParameter(dbCommand, "NmVid22ndNom", DbType.String, string.IsNullOrWhiteSpace(vNomineeParam.ic2ndGuardVID.Trim()) ? null : vNomineeParam.ic2ndGuardVID.Trim());

                    // The third nominee's name is trimmed but not converted to NULL, so a blank
                    // name is sent as an empty string. This differs from the second nominee's name
                    // handling.
                    dBase.AddInParameter(dbCommand, "NmNP3rdNom", DbType.String, vNomineeParam.ic3rdNomineeNameofNominee.Trim());
                    dBase.AddInParameter(dbCommand, "NmR3rdNom", DbType.String, vNomineeParam.ic3rdNomineeRelationship.Trim());
                    dBase.AddInParameter(dbCommand, "NmT3rdNom", DbType.String, vNomineeParam.ic3rdNomineePannumber);
                    dBase.AddInParameter(dbCommand, "NmD3rdNom", DbType.DateTime, vNomineeParam.id3rdNomineeDateofBirth);
                    dBase.AddInParameter(dbCommand, "NmTM3rdNom", DbType.String, vNomineeParam.ic3rdNomineePrefix);
                    dBase.AddInParameter(dbCommand, "NmAd13rdNom", DbType.String, vNomineeParam.ic3rdNomineeAddress1);
                    dBase.AddInParameter(dbCommand, "NmAd23rdNom", DbType.String, vNomineeParam.ic3rdNomineeAddress2);
                    dBase.AddInParameter(dbCommand, "NmAd33rdNom", DbType.String, vNomineeParam.ic3rdNomineeAddress3);
                    dBase.AddInParameter(dbCommand, "NmCs3rdNom", DbType.String, vNomineeParam.ic3rdNomineeCity);
                    dBase.AddInParameter(dbCommand, "NmP3rdNom", DbType.Int32, vNomineeParam.in3rdNomineePincode);
                    dBase.AddInParameter(dbCommand, "NmCo3rdNom", DbType.String, vNomineeParam.ic3rdNomineeCountry);
                    dBase.AddInParameter(dbCommand, "NmTn13rdNom", DbType.String, vNomineeParam.ic3rdNomineeTelephone1);
                    dBase.AddInParameter(dbCommand, "NmTn23rdNom", DbType.String, vNomineeParam.ic3rdNomineeTelephone2);
                    dBase.AddInParameter(dbCommand, "NmTn33rdNom", DbType.String, vNomineeParam.ic3rdNomineeTelephone3);
                    dBase.AddInParameter(dbCommand, "NmFax3rdNom", DbType.String, vNomineeParam.ic3rdNomineeFaxnumber);
                    dBase.AddInParameter(dbCommand, "NmM3rdNom", DbType.String, vNomineeParam.ic3rdNomineeMobile);
                    dBase.AddInParameter(dbCommand, "NmCpg3rdNom", DbType.String, vNomineeParam.ic3rdNomineecPager);
                    dBase.AddInParameter(dbCommand, "NmSt3rdNom", DbType.String, vNomineeParam.ic3rdNomineeState);
                    dBase.AddInParameter(dbCommand, "NmStd3rdNom", DbType.String, vNomineeParam.ic3rdNomineeStdno.Trim());
                    dBase.AddInParameter(dbCommand, "NmMinFlag3rdNom", DbType.Int32, vNomineeParam.in3rdNomineeMinorFlag);
                    dBase.AddInParameter(dbCommand, "NmEmail3rdNom", DbType.String, string.IsNullOrWhiteSpace(vNomineeParam.ic3rdNomineenemailid.Trim()) ? null : vNomineeParam.ic3rdNomineenemailid.Trim());
                    dBase.AddInParameter(dbCommand, "NmVid3rdNom", DbType.String, string.IsNullOrWhiteSpace(vNomineeParam.ic3rdNomineenvid.Trim()) ? null : vNomineeParam.ic3rdNomineenvid.Trim());
                    // The third nominee's share is passed as-is, the same way as the second
                    // nominee's.
                    dBase.AddInParameter(dbCommand, "NmShareper3rdNom", DbType.Double, vNomineeParam.in3rdNomineeshareper);
                    // The third guardian's parameters use names ending in "32ndNom", while their
                    // values come from the ic3rdGuard properties. Keep these names in step with
                    // the procedure's declared parameters rather than with the property names.
                    dBase.AddInParameter(dbCommand, "NmNP32ndNom", DbType.String, vNomineeParam.ic3rdGuardNameofNominee.Trim());
                    dBase.AddInParameter(dbCommand, "NmT32ndNom", DbType.String, vNomineeParam.ic3rdGuardPannumber);
                    dBase.AddInParameter(dbCommand, "NmD32ndNom", DbType.DateTime, vNomineeParam.id3rdGuardDateofBirth);
                    dBase.AddInParameter(dbCommand, "NmTM32ndNom", DbType.String, vNomineeParam.ic3rdGuardPrefix);
                    dBase.AddInParameter(dbCommand, "NmAd132ndNom", DbType.String, vNomineeParam.ic3rdGuardAddress1);
                    dBase.AddInParameter(dbCommand, "NmAd232ndNom", DbType.String, vNomineeParam.ic3rdGuardAddress2);
                    dBase.AddInParameter(dbCommand, "NmAd332ndNom", DbType.String, vNomineeParam.ic3rdGuardAddress3);
                    dBase.AddInParameter(dbCommand, "NmCs32ndNom", DbType.String, vNomineeParam.ic3rdGuardCity);
                    dBase.AddInParameter(dbCommand, "NmP32ndNom", DbType.Int32, vNomineeParam.in3rdGuardPincode);
                    dBase.AddInParameter(dbCommand, "NmCo32ndNom", DbType.String, vNomineeParam.ic3rdGuardCountry);
                    dBase.AddInParameter(dbCommand, "NmTn132ndNom", DbType.String, vNomineeParam.ic3rdGuardTelephone1);
                    dBase.AddInParameter(dbCommand, "NmTn232ndNom", DbType.String, vNomineeParam.ic3rdGuardTelephone2);
                    dBase.AddInParameter(dbCommand, "NmTn332ndNom", DbType.String, vNomineeParam.ic3rdGuardTelephone3);
                    dBase.AddInParameter(dbCommand, "NmFax32ndNom", DbType.String, vNomineeParam.ic3rdGuardFaxnumber);
                    dBase.AddInParameter(dbCommand, "NmM32ndNom", DbType.String, vNomineeParam.ic3rdGuardMobile);
                    dBase.AddInParameter(dbCommand, "NmCpg32ndNom", DbType.String, vNomineeParam.ic3rdGuardcPager);
                    dBase.AddInParameter(dbCommand, "NmSt32ndNom", DbType.String, vNomineeParam.ic3rdGuardState);
                    // STD numbers are trimmed in every block, so each of these properties must be
                    // non-null.
                    dBase.AddInParameter(dbCommand, "NmStd32ndNom", DbType.String, vNomineeParam.ic3rdGuardStdno.Trim());
                    dBase.AddInParameter(dbCommand, "NmEmail32ndNom", DbType.String, string.IsNullOrWhiteSpace(vNomineeParam.ic3rdGuardEmailid.Trim()) ? null : vNomineeParam.ic3rdGuardEmailid.Trim());
                    dBase.AddInParameter(dbCommand, "NmVid32ndNom", DbType.String, string.IsNullOrWhiteSpace(vNomineeParam.ic3rdGuardVID.Trim()) ? null : vNomineeParam.ic3rdGuardVID.Trim());
                    // The flag and the three proof ids are trimmed before sending, so all four
                    // must be non-null, even for nominees that are not filled in.
                    dBase.AddInParameter(dbCommand, "Minorflag", DbType.String, vNomineeParam.icMinorflag.Trim());
                    dBase.AddInParameter(dbCommand, "Nomineeproofid", DbType.String, vNomineeParam.ic1Nomineeproofid.Trim());
                    dBase.AddInParameter(dbCommand, "Nominee2proofid", DbType.String, vNomineeParam.ic2Nomineeproofid.Trim());
                    dBase.AddInParameter(dbCommand, "Nominee3proofid", DbType.String, vNomineeParam.ic3Nomineeproofid.Trim());
                    }
                // Runs the procedure. Enterprise Library's ExecuteNonQuery opens a connection for
                // the call when the command has none. Only whether this call throws decides the
                // result; the row count it returns does not.
                int result = dBase.ExecuteNonQuery(dbCommand);
                
                funReturnValue = "True";
                }
            catch (Exception ex)
                {
                // Any failure, whether a null property, a history error or a database error, is
                // returned as its message text. The finally block still runs before this value
                // reaches the caller.
                return ex.Message;
                }
            finally
                {
                if ((dbCommand != null))
                    {
                    // Disposing the command releases it on success and on failure alike.
                    dbCommand.Dispose();
                    }
                }
            // Reached only on success, so the value here is always "True".
            return funReturnValue;
            }
        }
    }
