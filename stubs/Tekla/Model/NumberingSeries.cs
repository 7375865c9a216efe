// Stand-in for Tekla Structures' NumberingSeries: a prefix and start number.
namespace Tekla.Structures.Model
{
    public class NumberingSeries
    {
        public NumberingSeries()
        {
        }

        public NumberingSeries(string prefix, int startNumber)
        {
            Prefix = prefix;
            StartNumber = startNumber;
        }

        public string Prefix { get; set; } = string.Empty;
        public int StartNumber { get; set; } = 1;
    }
}
