// Stand-in for pdftron.Common.PDFNetException.GetMessage of the pdftron PDF SDK (not served): the
// exception's message.
namespace pdftron.Common
{
    public static class PDFNetExceptionMessage
    {
        public static string GetMessage(this PDFNetException e)
        {
            return e.Message;
        }
    }
}
