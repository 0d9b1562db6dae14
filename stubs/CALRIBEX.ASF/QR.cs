// Stand-in for the CALRIBEX.ASF framework's QR code generator; hands on to the QRCoder package.
using System.Drawing;

namespace CALRIBEX.ASF.Serialization.QR
{
    public class QRCodeGenerator
    {
        public enum ECCLevel
        {
            M = 1,
        }

        public QRCode CreateQrCode(string text, ECCLevel level, bool forceUtf8)
        {
            using (var generator = new QRCoder.QRCodeGenerator())
            {
                return new QRCode(generator.CreateQrCode(text, (QRCoder.QRCodeGenerator.ECCLevel)(int)level, forceUtf8));
            }
        }
    }

    public class QRCode
    {
        private readonly QRCoder.QRCodeData _data;

        internal QRCode(QRCoder.QRCodeData data)
        {
            _data = data;
        }

        public Bitmap GetGraphic(int pixelsPerModule)
        {
            return new QRCoder.QRCode(_data).GetGraphic(pixelsPerModule);
        }
    }
}
