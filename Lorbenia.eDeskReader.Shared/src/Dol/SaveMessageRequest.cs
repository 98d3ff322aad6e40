namespace Lorbenia.eDeskReader.Shared.Dol
{
    /// <summary>
    /// Požiadavka na uloženie správy (ISaveMessageManager).
    /// </summary>
    public class SaveMessageRequest
    {
    }

    /// <summary>
    /// Výsledok uloženia správy (ISaveMessageManager).
    /// </summary>
    public class SaveMessageResponse
    {
    }
}
