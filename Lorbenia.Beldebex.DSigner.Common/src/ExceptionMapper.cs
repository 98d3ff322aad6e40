/*
 * Turns a bridge API client exception into this program's own exception types, choosing the type
 * by the error name carried in its result.
 */
using System;
using Valrotra.QESPortal.BridgeApi.Client.NetFx.V1;
using StatusCode = Valrotra.QESPortal.BridgeApi.Client.NetFx.V1.ErrorResponseModel;

internal static class ExceptionMapper
{
    #region Public methods

    public static Exception Map(QesPortalBridgeApiException<StatusCode> swaggerExc)
    {
        // We need to check against both exceptions - TLS and Cert
        if (swaggerExc.Result.Exception == Valrotra.QESPortal.BridgeApi.Client.NetFx.V1.ErrorNames.PortalTlsCertificateInvalidException)
        {
            throw new TransportException(ErrorNames.PortalTlsCertificateInvalidException, swaggerExc);
        }

        if (swaggerExc.Result.Exception == Valrotra.QESPortal.BridgeApi.Client.NetFx.V1.ErrorNames.PortalClientCertificateInvalidException)
        {
            throw new ValidationException(ErrorNames.PortalClientCertificateInvalidException, swaggerExc);
        }

        // Both certificate cases are thrown above, so only other error names reach here; the
        // caller receives a BridgeException wrapping the original and must throw it.
        return new BridgeException(swaggerExc);
    }

    #endregion
}
