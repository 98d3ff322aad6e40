namespace Lorbenia.eGOV.BackEnd.DBulkSigner.Bll.EkrCisService
{
    /// <summary>
    ///    Represents the method that will handle the ConsignmentDocumentGetCompleted event.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.4084.0")]
    public delegate void ConsignmentDocumentGetCompletedEventHandler(object sender, ConsignmentDocumentGetCompletedEventArgs e);
}
