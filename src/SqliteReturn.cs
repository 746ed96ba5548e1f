/*
 * Mirrors SQLite's primary result codes as an enum and adds an unknown value and several names for
 * success.
 */
namespace fenmevik
{
    /// <summary>
    /// SQLite結果コード列挙
    /// </summary>
    public enum SqliteReturn
    {
        SQLITE_UNKNOWN = -1,
        SQLITE_OK = 0,
        /// <summary>
        /// These aliases all share the value 0, so ToString on a success value may return any of
        /// these names rather than SQLITE_OK.
        /// </summary>
        OK = SQLITE_OK, Ok = SQLITE_OK, c_OK = SQLITE_OK, SUCCESS = SQLITE_OK,
        SQLITE_ERROR = 1,
        SQLITE_INTERNAL = 2,
        SQLITE_PERM = 3,
        SQLITE_ABORT = 4,
        SQLITE_BUSY = 5,
        SQLITE_LOCKED = 6,
        SQLITE_NOMEM = 7,
        SQLITE_READONLY = 8,
        SQLITE_INTERRUPT = 9,
        SQLITE_IOERR = 10,
        SQLITE_CORRUPT = 11,
        SQLITE_NOTFOUND = 12,
        SQLITE_FULL = 13,
        SQLITE_CANTOPEN = 14,
        SQLITE_PROTOCOL = 15,
        SQLITE_EMPTY = 16,
        SQLITE_SCHEMA = 17,
        SQLITE_TOOBIG = 18,
        SQLITE_CONSTRAINT = 19,
        SQLITE_MISMATCH = 20,
        SQLITE_MISUSE = 21,
        SQLITE_NOLFS = 22,
        SQLITE_AUTH = 23,
        SQLITE_FORMAT = 24,
        SQLITE_RANGE = 25,
        SQLITE_NOTADB = 26,
        SQLITE_NOTICE = 27,
        SQLITE_WARNING = 28,
        /// <summary>
        /// 100 and 101 are step results meaning a row is ready and execution has finished; they are
        /// not errors.
        /// </summary>
        SQLITE_ROW = 100,
        SQLITE_DONE = 101,
    }
}
