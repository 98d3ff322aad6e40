using System;
using System.Text;
using System.Windows.Forms;
using Lorbenia.Beldebex.BCCrypto.Ocsp;
using Lorbenia.Beldebex.BCCrypto.X509;

namespace Lorbenia.Beldebex.DViewerCore.Forms
{
    /// <summary>
    /// Detail odpovede OCSP: stav, zodpovedajuci server, cas a stav kazdeho certifikatu.
    /// </summary>
    internal class frmOcsp : Form
    {
        public frmOcsp(byte[] ocspData)
        {
            Text = "OCSP";
            Width = 640;
            Height = 480;
            StartPosition = FormStartPosition.CenterParent;
            Controls.Add(new TextBox() { Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, Dock = DockStyle.Fill, Text = Describe(ocspData) });
        }

        /// <summary>
        /// Takes an OCSPResponse or a bare BasicOCSPResponse.
        /// </summary>
        public static string Describe(byte[] ocspData)
        {
            BasicOcspResp basic;
            StringBuilder sb = new StringBuilder();
            try
            {
                // First read as a full OCSPResponse. If that fails, the same bytes are parsed as a
                // bare BasicOCSPResponse, and a failure there reaches the caller.
                OcspResp resp = new OcspResp(ocspData);
                sb.AppendLine("Response status: " + resp.Status);
                // The as-cast yields null when the response carries no basic response. Only the
                // status line is then returned.
                basic = resp.GetResponseObject() as BasicOcspResp;
            }
            catch (Exception)
            {
                basic = new BasicOcspResp(Lorbenia.Beldebex.BCCrypto.Asn1.Ocsp.BasicOcspResponse.GetInstance(Lorbenia.Beldebex.BCCrypto.Asn1.Asn1Object.FromByteArray(ocspData)));
            }
            if (basic == null)
            {
                return sb.ToString();
            }

            sb.AppendLine("Produced at: " + basic.ProducedAt.ToLocalTime().ToString("dd. MM. yyyy HH:mm:ss"));
            // A responder identified by key hash has no Name, so the line is skipped.
            if (basic.ResponderId.ToAsn1Object().Name != null)
            {
                sb.AppendLine("Responder: " + basic.ResponderId.ToAsn1Object().Name);
            }
            foreach (SingleResp single in basic.Responses)
            {
                // A null status means good, RevokedStatus means revoked, and any other object is
                // shown as unknown.
                object status = single.GetCertStatus();
                sb.AppendLine();
                // The serial number is printed in hex, e.g. 255 becomes "ff".
                sb.AppendLine("Serial number: " + single.GetCertID().SerialNumber.ToString(16));
                sb.AppendLine("Status: " + (status == null ? "good" : status is RevokedStatus ? "revoked " + ((RevokedStatus)status).RevocationTime.ToLocalTime().ToString("dd. MM. yyyy HH:mm:ss") : "unknown"));
                sb.AppendLine("This update: " + single.ThisUpdate.ToLocalTime().ToString("dd. MM. yyyy HH:mm:ss"));
                // nextUpdate is optional in OCSP, so it is printed only when present.
                if (single.NextUpdate != null)
                {
                    sb.AppendLine("Next update: " + single.NextUpdate.Value.ToLocalTime().ToString("dd. MM. yyyy HH:mm:ss"));
                }
            }
            // These are only the certificates the responder included, and there may be none.
            foreach (X509Certificate cert in basic.GetCerts())
            {
                sb.AppendLine();
                sb.AppendLine("Certificate: " + cert.SubjectDN);
            }
            return sb.ToString();
        }
    }
}
