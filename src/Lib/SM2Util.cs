using System;
using System.Text;
using System.Threading.Tasks;
using Org.BouncyCastle.Asn1.GM;
using Org.BouncyCastle.Crypto.Engines;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.Utilities.Encoders;

namespace norlenia.Lib;

public static class SM2Util
{
    /// <summary>
    /// Decrypts SM2 C1C3C2 hex (with or without the leading 04 of C1) to UTF-8 text.
    /// </summary>
    public static Task<string> Decrypt(string privateKeyHex, string cipherHex)
    {
        var curve = GMNamedCurves.GetByName("SM2P256V1");
        var key = new ECPrivateKeyParameters(new BigInteger(privateKeyHex, 16), new ECDomainParameters(curve));
        string Run(string hex)
        {
            var engine = new SM2Engine(SM2Engine.Mode.C1C3C2);
            engine.Init(false, key);
            var data = Hex.Decode(hex);
            return Encoding.UTF8.GetString(engine.ProcessBlock(data, 0, data.Length));
        }
        try
        {
            return Task.FromResult(Run(cipherHex.StartsWith("04") ? cipherHex : "04" + cipherHex));
        }
        catch (Exception) when (cipherHex.StartsWith("04"))
        {
            // Without its 04, C1's x may itself begin with 04
            return Task.FromResult(Run("04" + cipherHex));
        }
    }
}
