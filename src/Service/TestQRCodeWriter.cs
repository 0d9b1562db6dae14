/*
 * Implements IQRWriter by rendering each code string as a QR bitmap at error correction level M
 * and saving it as PNG to the stream given at construction.
 */
using System.Drawing.Imaging;
using System.IO;
using CALRIBEX.ASF.Model;
using CALRIBEX.ASF.Serialization.QR;

namespace CALRIBEX.LANVARO.Service
{
    public class TestQRCodeWriter : IQRWriter
    {
        /// <summary>
        /// Owned by the caller: Write never closes it, so each call adds one more PNG at the
        /// stream's current position.
        /// </summary>
        private Stream _stream;

        public TestQRCodeWriter(Stream stream)
        {
            _stream = stream;
        }

        public void Write(string code)
        {
            using (var bitmap = new QRCodeGenerator().CreateQrCode(code, QRCodeGenerator.ECCLevel.M, false).GetGraphic(5))
            {
                bitmap.Save(_stream, ImageFormat.Png);
            }
        }
    }
}
