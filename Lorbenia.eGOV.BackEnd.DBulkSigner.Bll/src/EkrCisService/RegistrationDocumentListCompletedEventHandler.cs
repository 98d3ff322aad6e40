namespace Lorbenia.eGOV.BackEnd.DBulkSigner.Bll.EkrCisService
{
    /// <summary>
    ///    Represents the method that will handle the RegistrationDocumentListCompleted event.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.4084.0")]
    public delegate void RegistrationDocumentListCompletedEventHandler(object sender, RegistrationDocumentListCompletedEventArgs e);
}
