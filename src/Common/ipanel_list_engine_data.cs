/*
 * Holds one list row's values as public fields: a check flag, a name, three string values and
 * tani, all set once by the constructor.
 */
namespace fenmevik.Common
{
    using System.Runtime.CompilerServices;

    public class ipanel_list_engine_data
    {
        public bool check;
        public string name;
        public string tani;
        public string val1;
        public string val2;
        public string val3;

        public ipanel_list_engine_data(bool check, string name, string val1, string val2, string val3, string tani)
        {
            this.check = check;
            this.name = name;
            this.val1 = val1;
            this.val2 = val2;
            this.val3 = val3;
            this.tani = tani;
        }
    }
}
