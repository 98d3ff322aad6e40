using System.Drawing;
using System;
using System.Drawing.Imaging;
using System.IO;

namespace Lorbenia.Commerce.SignatureDetail.WinForm.DataVisualizer
{
    public class PNGVisualizer : IDataVisualizer
    {
        /// <summary>
        /// <para>
        /// Leaves the visualization to be done through the use of a documentPath.
        /// </para>
        /// </summary>
        public VisualizerOutput GetData(BOC.Document signedDoc, ref string documentData)
        {
            // Both the path and the raw bytes are returned, so the viewer can show the image from
            // either; Path may be null.
            VisualizerOutput output = new VisualizerOutput
            {
                DocumentPath = signedDoc.Path,
                DocumentByteData = signedDoc.ByteData,
                Success = true
            };
            return output;
        }

        public static Bitmap ByteToImage(byte[] blob)
        {
            // The stream stays open while the Bitmap is built from it.
            MemoryStream mStream = new MemoryStream();
            byte[] pData = blob;
            // The whole array is copied into the stream before decoding.
            mStream.Write(pData, 0, Convert.ToInt32(pData.Length));
            //Wczytanie danych w postaci bitmapy
            Bitmap bm;
            using (Bitmap source = new Bitmap(mStream, false))
            {
                bm = new Bitmap(source);
            }
            //Wyczyszczenie strumienia
            mStream.Dispose();
            return bm;
        }
    }
}
