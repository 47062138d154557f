/*
 * A CertificateHandler whose ValidateCertificate returns true for any certificate data.
 */
using UnityEngine.Networking;

//Сертификат сервера API принимается
public class CustomCertificateHandler : CertificateHandler
{
    protected override bool ValidateCertificate(byte[] certificateData)
    {
        return true;
    }
}
