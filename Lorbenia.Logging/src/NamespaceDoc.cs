namespace Lorbenia.Logging
{
    /// <summary>
    /// The Lorbenia.Logging.NET library provides all the necessary building blocks to support 
    /// logging activity in .NET desktop Windows applications as well as in ASP.NET web applications.
    /// </summary>
    class NamespaceDoc
    {
    }
}
