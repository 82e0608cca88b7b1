/*
 * Part of a partial class; adds an empty, parameterless public constructor.
 */
using Oracle.ManagedDataAccess.Client;

namespace marginstatement {
    public partial class marginregulatorystatement {
        public marginregulatorystatement() {
        }
    }
}
