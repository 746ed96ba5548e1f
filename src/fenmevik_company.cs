/*
 * Holds the single company row. kksdb.update_company always writes it with seq 1 and names its
 * five columns itself, so a field added here is not saved by that call.
 */
namespace fenmevik
{
    /// <summary>
    /// 会社情報 (table company, 1 行)
    /// </summary>
    public class fenmevik_company
    {
        public string name = "", tel = "";
        public string address1 = "";    // 都道府県
        public string address2 = "";    // 市区町村
        public string address3 = "";

        public fenmevik_company(fenmevik_company company)
        {
            kksdb.copy(company, this);
        }

        // address4 は保存されない
        public fenmevik_company(string name, string tel, string address1, string address2, string address3, string address4)
        {
            this.name = name;
            this.tel = tel;
            this.address1 = address1;
            this.address2 = address2;
            this.address3 = address3;
        }

        /// <summary>
        /// Used by kksdb.select, which creates entities through non-public constructors.
        /// </summary>
        private fenmevik_company() { }
    }
}
