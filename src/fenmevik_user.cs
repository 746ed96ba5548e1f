/*
 * Holds one row of the user table. Public fields except seq are its columns, and date_updated is
 * stamped by kksdb rather than held here.
 */
namespace fenmevik
{
    /// <summary>
    /// 作業者 (table user)
    /// </summary>
    public class fenmevik_user
    {
        public int seq;
        public string name = "";    // 会社名が入る
        public string user = "";    // 作業者名
        public string tel = "";

        public fenmevik_user(fenmevik_user user)
        {
            kksdb.copy(user, this);
        }

        // type, etc1-etc5 は保存されない
        public fenmevik_user(int seq, string name, string user, string type, string tel,
            string etc1, string etc2, string etc3, string etc4, string etc5)
        {
            this.seq = seq;
            this.name = name;
            this.user = user;
            this.tel = tel;
        }

        /// <summary>
        /// Reached by kksdb.select through a non-public Activator call.
        /// </summary>
        private fenmevik_user() { }
    }
}
