namespace Lorbenia.eGOV.BackEnd.DBulkSigner.Bll.EkrCisService
{
    /// <summary>
    ///    Represents the method that will handle the LoginUPCompleted event.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.4084.0")]
    public delegate void LoginUPCompletedEventHandler(object sender, LoginUPCompletedEventArgs e);
}
