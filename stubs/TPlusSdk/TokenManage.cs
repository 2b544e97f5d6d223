// Stand-in for the token signing of the T+ OpenAPI SDK (Ufida.T.EAP.Net.security), which can't be had here.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Newtonsoft.Json.Linq;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.OpenSsl;
using Org.BouncyCastle.Security;

namespace Ufida.T.EAP.Net.security
{
    public class TokenManage
    {
        /// <summary>An RS256 JWT whose payload holds the fields of headersJson and extInfo, signed with the PEM key at privateKeyPath.</summary>
        public string CreateSignedToken(string headersJson, string privateKeyPath, Dictionary<string, object> extInfo)
        {
            JObject payload = JObject.Parse(headersJson);
            foreach (var pair in extInfo)
            {
                payload[pair.Key] = JToken.FromObject(pair.Value ?? string.Empty);
            }
            string unsigned = Base64Url(@"{""alg"":""RS256"",""typ"":""JWT""}") + "." + Base64Url(payload.ToString(Newtonsoft.Json.Formatting.None));

            object pem;
            using (var reader = File.OpenText(privateKeyPath))
            {
                pem = new PemReader(reader).ReadObject();
            }
            ISigner signer = SignerUtilities.GetSigner("SHA256withRSA");
            signer.Init(true, pem as AsymmetricKeyParameter ?? ((AsymmetricCipherKeyPair)pem).Private);
            byte[] data = Encoding.UTF8.GetBytes(unsigned);
            signer.BlockUpdate(data, 0, data.Length);
            return unsigned + "." + Base64Url(signer.GenerateSignature());
        }

        private static string Base64Url(string text)
        {
            return Base64Url(Encoding.UTF8.GetBytes(text));
        }

        private static string Base64Url(byte[] data)
        {
            return Convert.ToBase64String(data).TrimEnd('=').Replace('+', '-').Replace('/', '_');
        }
    }
}
