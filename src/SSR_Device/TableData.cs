/*
 * Holds a mutable name and decimal value pair; the constructor sets only the name, so Value stays
 * zero until it is assigned.
 */
using System.Windows.Forms;

namespace SSR_Device
{
    public class TableData
    {
        private string mName;
        public TableData(string name)
        {
            mName = name;
        }

        public string Name
        {
            get { return mName; }
            set { mName = value; }
        }
        private decimal mValue;

        public decimal Value
        {
            get { return mValue; }
            set { mValue = value; }
        }
    }
}
