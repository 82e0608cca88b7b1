/*
 * Gathers shared message constants in one static class: two short status codes, fixed error texts
 * for a closed database connection and for a 32-bit process on a 64-bit system, and prefixes
 * callers join with counts, method names or line numbers.
 */
namespace Ld
{
    // Its values are not in the source and were written for this build.
    public static class Messages
    {
        public const string msgSuccess = "00";
        public const string msgFailure = "01";
        public const string msgDBConnFailed = "Error: database connection is not open";
        public const string msg64BitPlatform = "Error: this is a 64-bit operating system, but a 32-bit process is running; use the 64-bit program";
        public const string msgBackupSidePostExported = "00 Records exported: ";
        public const string msgValidation = "Error: ";
        public const string msgMethodName = "Class: dalTurnoverChargesRefund [ Method: ";
        public const string msgGeneric = " Line : ";
    }
}
