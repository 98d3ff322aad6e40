/*
 * Interface for creating the data objects that TxtMain signs from plain text.
 */
namespace Lorbenia.Beldebex.DSignerSvrXades.Plugins
{
  public interface ITxtPlugin
  {
    object CreateObject(string objectId, string objectDescription, string sourceTxt, string objectFormatIdentifier, out string errorMessage);
  }
} 
