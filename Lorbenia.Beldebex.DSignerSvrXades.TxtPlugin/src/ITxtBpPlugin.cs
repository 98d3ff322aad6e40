/*
 * Interface for creating the data objects that TxtBpMain signs from plain text.
 */
namespace Lorbenia.Beldebex.DSignerSvrXades.Plugins
{
  public interface ITxtBpPlugin
  {
    object CreateObject(string objectId, string objectDescription, string sourceTxt, string objectFormatIdentifier, out string errorMessage);
  }
} 
