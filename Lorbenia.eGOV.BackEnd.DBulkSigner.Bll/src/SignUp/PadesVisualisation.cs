/*
 * Holds where a visible PDF signature is placed: a page number and the top-left and bottom-right
 * corners of its rectangle, set by the constructor into public fields.
 */
using Lorbenia.Kep.DSigner.Pdf;

namespace Lorbenia.eGOV.BackEnd.DBulkSigner.Bll.SignUp
{
    public class PadesVisualisation
    {
        public int PageNumber;
        public double TopLeftX;
        public double TopLeftY;
        public double BottomRightX;
        public double BottomRightY;

        public PadesVisualisation(int pageNumber, double topLeftX, double topLeftY, double bottomRightX, double bottomRightY)
        {
            this.PageNumber = pageNumber;
            this.TopLeftX = topLeftX;
            this.TopLeftY = topLeftY;
            this.BottomRightX = bottomRightX;
            this.BottomRightY = bottomRightY;
        }
    }
}
