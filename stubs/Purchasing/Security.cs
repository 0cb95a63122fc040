// Stand-in for Unity IAP receipt validation (UnityEngine.Purchasing.Security): this build holds no
// store keys, so the validator accepts no receipt and always throws IAPSecurityException.
using System;

namespace UnityEngine.Purchasing.Security
{
    public interface IPurchaseReceipt
    {
    }

    public class IAPSecurityException : Exception
    {
        public IAPSecurityException(string message) : base(message)
        {
        }
    }

    public class CrossPlatformValidator
    {
        public CrossPlatformValidator(byte[] googlePublicKey, byte[] appleRootCert, string appBundleId)
        {
        }

        public IPurchaseReceipt[] Validate(string unityIAPReceipt)
        {
            throw new IAPSecurityException("Receipt not valid: no store key to check its signature.");
        }
    }
}
