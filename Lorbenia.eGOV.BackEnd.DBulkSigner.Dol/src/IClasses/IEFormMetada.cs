/*
 * Read-only metadata record exposing a TransformType, XSLT and XSD sources and their references,
 * an identifier, a description, a version, a mep flag, a Language and a target environment.
 * validFrom is nullable, so a record may carry no start date.
 */
using Lorbenia.eGOV.BackEnd.DBulkSigner.Dol.SetUp;
using System;

namespace Lorbenia.eGOV.BackEnd.DBulkSigner.Dol.IClasses
{
    public interface IEFormMetada
    {
        TransformType transformType { get; }
        string sourceXslt { get; }
        string sourceXsd { get; }
        string xsdReferencia { get; }
        string xsltReferencia { get; }
        string identifikator { get; }
        string objectDescription { get; }
        DateTime? validFrom { get; }
        string version { get; }
        bool mep { get; }
        Language language { get; }
        string targetEnvironment { get;  }
    }
}
