// Does what a host of TSAConnector (030) does: builds an RFC 3161 query for the SHA-256 hash of a file,
// sends it to the TSA through the connector and prints the reply's status and token.
// usage: TsaConnectorExample.exe <TSA URL> <file>
using System;
using System.IO;
using System.Security.Cryptography;
using Lorbenia.Beldebex.DSigXades.TsaConnector;
using Org.BouncyCastle.Asn1.Cmp;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.Tsp;

static class Program
{
    static int Main(string[] args)
    {
        var gen = new TimeStampRequestGenerator();
        gen.SetCertReq(true);
        byte[] imprint = SHA256.Create().ComputeHash(File.ReadAllBytes(args[1]));
        TimeStampRequest request = gen.Generate(TspAlgorithms.Sha256, imprint, BigInteger.ValueOf(DateTime.UtcNow.Ticks));

        var connector = new TSAConnector();
        connector.InitializeChannel(args[0]);
        byte[] reply = connector.GetTimeStampResponse(request.GetEncoded());
        if (reply == null)
        {
            Console.WriteLine(connector.ErrorMessage);
            return 1;
        }
        var response = new TimeStampResponse(reply);
        Console.WriteLine("reply: " + reply.Length + " bytes, status " + (PkiStatus)response.Status + " " + response.GetStatusString());
        if (response.TimeStampToken == null)
            return 1;
        response.Validate(request); // the token answers this query: imprint, algorithm and nonce
        TimeStampTokenInfo info = response.TimeStampToken.TimeStampInfo;
        Console.WriteLine("token: serial " + info.SerialNumber + ", time " + info.GenTime.ToString("u") + ", policy " + info.Policy
            + ", TSA " + response.TimeStampToken.SignerID.Issuer + ", SHA-256 of " + args[1] + " " + BitConverter.ToString(imprint).Replace("-", ""));
        return 0;
    }
}
