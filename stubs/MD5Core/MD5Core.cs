// Stand-in for MD5Core, handing on to System.Security.Cryptography.
using System.Security.Cryptography;
using System.Text;

public static class MD5Core
{
    public static byte[] GetHash(string input) { return MD5.HashData(Encoding.UTF8.GetBytes(input)); }
}
