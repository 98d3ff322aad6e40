namespace Lorbenia.eGOV.BackEnd.DBulkSigner.Bll.EkrCisService
{
    /// <summary>
    ///    Represents the method that will handle the RegistrationListCompleted event.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.4084.0")]
    public delegate void RegistrationListCompletedEventHandler(object sender, RegistrationListCompletedEventArgs e);
}
