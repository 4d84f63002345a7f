// Stand-in for the BarcodeLib library, which NuGet does not serve: only the members that
// MainForm calls. Encoding and drawing are handed on to ZXing.Net.
using System.Drawing;
using ZXing;
using ZXing.Common;
using ZXing.Rendering;

namespace BarcodeLib
{
    public enum TYPE
    {
        CODE128
    }

    public class Barcode
    {
        public Image Encode(TYPE type, string data, Color foreColor, Color backColor)
        {
            BarcodeWriter writer = new BarcodeWriter
            {
                Format = BarcodeFormat.CODE_128,
                Options = new EncodingOptions { Width = 300, Height = 150, Margin = 10, PureBarcode = true },
                Renderer = new BitmapRenderer { Foreground = foreColor, Background = backColor }
            };
            return writer.Write(data);
        }
    }
}
