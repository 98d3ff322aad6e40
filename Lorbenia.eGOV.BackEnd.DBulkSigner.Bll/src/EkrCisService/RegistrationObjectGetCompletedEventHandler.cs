namespace Lorbenia.eGOV.BackEnd.DBulkSigner.Bll.EkrCisService
{
    /// <summary>
    ///    Represents the method that will handle the RegistrationObjectGetCompleted event.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.4084.0")]
    public delegate void RegistrationObjectGetCompletedEventHandler(object sender, RegistrationObjectGetCompletedEventArgs e);
}
