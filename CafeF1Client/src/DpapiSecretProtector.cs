using System.Security.Cryptography;
using System.Text;
using Cafe.F1.Infrastructure.Configuration;

namespace Cafe.F1.Client;

/// <summary>
/// Protects the device credential with Windows DPAPI for the current user, stored as base64.
/// </summary>
internal sealed class DpapiSecretProtector : ISecretProtector
{
    public string Protect(string plaintext) =>
        Convert.ToBase64String(ProtectedData.Protect(
            Encoding.UTF8.GetBytes(plaintext),
            optionalEntropy: null,
            DataProtectionScope.CurrentUser));

    public string Unprotect(string protectedValue) =>
        Encoding.UTF8.GetString(ProtectedData.Unprotect(
            Convert.FromBase64String(protectedValue),
            optionalEntropy: null,
            DataProtectionScope.CurrentUser));
}
