// Stand-in for ThoughtWorks.QRCode.Codec.QRCodeEncoder, which no registry serves: the members that
// QRCodeApp (QRCodeAppModel) calls, handing the encoding to the QRCoder package. See README, "Stand-ins".
using System.Drawing;
using QRCoder;

namespace ThoughtWorks.QRCode.Codec
{
    public class QRCodeEncoder
    {
        public enum ENCODE_MODE
        {
            ALPHA_NUMERIC,
            NUMERIC,
            BYTE,
        }

        public enum ERROR_CORRECTION
        {
            L,
            M,
            Q,
            H,
        }

        public QRCodeEncoder()
        {
            QRCodeEncodeMode = ENCODE_MODE.BYTE;
            QRCodeErrorCorrect = ERROR_CORRECTION.M;
            QRCodeScale = 4;
            QRCodeVersion = 0;
        }

        /// <summary>
        /// QRCoder picks the most compact mode that holds the text, whatever is asked here.
        /// </summary>
        public ENCODE_MODE QRCodeEncodeMode { get; set; }
        public ERROR_CORRECTION QRCodeErrorCorrect { get; set; }

        /// <summary>
        /// Pixels per module in the picture.
        /// </summary>
        public int QRCodeScale { get; set; }

        /// <summary>
        /// 1 to 40; 0 lets the encoder choose the smallest version that holds the text.
        /// </summary>
        public int QRCodeVersion { get; set; }

        /// <summary>
        /// Where the encoder's data files live: this encoder needs no data folder, so the path is
        /// not kept.
        /// </summary>
        public void SetWorkDirectory(string path)
        {
        }

        public Bitmap Encode(string content)
        {
            bool[][] matrix;
            return Encode(content, out matrix);
        }

        /// <summary>
        /// The picture at the scale, and the modules (true = dark) indexed [column][row], without
        /// the quiet zone.
        /// </summary>
        public Bitmap Encode(string content, out bool[][] matrix)
        {
            QRCodeGenerator.ECCLevel level = (QRCodeGenerator.ECCLevel)(int)QRCodeErrorCorrect;
            QRCodeData data = new QRCodeGenerator().CreateQrCode(content, level, false, false, QRCodeGenerator.EciMode.Default, QRCodeVersion == 0 ? -1 : QRCodeVersion);
            const int quiet = 4;
            int size = data.ModuleMatrix.Count - 2 * quiet;
            matrix = new bool[size][];
            Bitmap image = new Bitmap(size * QRCodeScale, size * QRCodeScale);
            using (Graphics g = Graphics.FromImage(image))
            {
                g.Clear(Color.White);
                for (int column = 0; column < size; column++)
                {
                    matrix[column] = new bool[size];
                    for (int row = 0; row < size; row++)
                    {
                        matrix[column][row] = data.ModuleMatrix[row + quiet][column + quiet];
                        if (matrix[column][row])
                        {
                            g.FillRectangle(Brushes.Black, column * QRCodeScale, row * QRCodeScale, QRCodeScale, QRCodeScale);
                        }
                    }
                }
            }
            return image;
        }
    }
}

namespace ThoughtWorks.QRCode.Codec.Data
{
    // QRCodeApp names this namespace in a using directive but calls none of its types.
    internal static class NamespaceInUse { }
}
