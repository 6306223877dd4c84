// Stand-in for the OnBarcode WinForms barcode library: a Code 128 linear barcode whose encoding is
// handed on to ZXing.Net and drawn as one line of text (a block for a bar, a space for a gap).
using System.Text;
using ZXing.OneD;

namespace OnBarcode.Barcode.WinForms
{
    public enum BarcodeType
    {
        CODE128
    }

    public class Linear
    {
        public BarcodeType Type;
        public string Data;

        public string drawBarcode()
        {
            StringBuilder s = new StringBuilder();
            foreach (bool bar in new Code128Writer().encode(Data))
            {
                s.Append(bar ? '\u2588' : ' ');
            }
            return s.ToString();
        }
    }
}
