/*
 * Two read-only strings shared by object property contracts, and extended by IObjectPDFProperties.
 */
namespace Lorbenia.eGOV.BackEnd.DBulkSigner.Dol.IClasses
{
    public interface IObjectCommonProperties
    {
        string ObjIdentifierPrefix { get; }

        string ObjDescription { get; }
    }
}
