/*
 * Plain holder for an account code, login password, verification result and QR code, all as
 * strings.
 */
using System;

namespace FashionApp
{
    public class AccountLoginDataset
    {
        public String AccCode { get; set; }
        public String LoginPassword { get; set; }
        public String VerificationResult { get; set; }
        public String QRCode { get; set; }

    }
}
