/*
 * Produces a short-lived ES256 JSON Web Token naming the logged-in operator and their groups.
 * CreateJwt gets the user through GetCurrentUserInfo and turns the header and payload into JSON
 * with ToJson. It Base64url-encodes both parts and signs the dotted pair with an ECDSA P-256 key
 * imported from a PKCS#8 blob. No state is kept between calls, so each token has its own jti and a
 * 60-second lifetime.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Security.Cryptography;
using System.Text;
using VideoOS.Platform;
using VideoOS.Platform.Client;
using VideoOS.Platform.Login;

namespace RenbeRix
{
    /// <summary>
    /// Signing helper used to authenticate requests to the web app backend.
    /// </summary>
    public static class PluginSettings
    {
        /// <summary>
        /// Builds an ES256-signed JWT for the currently logged-in Milestone operator,
        /// using the shared private key stored in the plugin settings.
        /// </summary>
        /// <param name="base64PrivateKey">The Base64-encoded PKCS#8 P-256 private key.</param>
        public static string CreateJwt(string base64PrivateKey)
        {
            // The user lookup swallows its own errors, so a token is still issued as "unknown"
            // with no roles when no login is available.
            GetCurrentUserInfo(out string userName, out string[] roles);

            var now = DateTimeOffset.UtcNow;
            var header = new JwtHeader { Alg = "ES256", Typ = "JWT" };
            // Exp is Iat plus 60 seconds, so an Iat of 1000 gives an Exp of 1060.
            var payload = new JwtPayload
            {
                Sub = userName,
                Roles = roles,
                Iat = now.ToUnixTimeSeconds(),
                Exp = now.AddSeconds(60).ToUnixTimeSeconds(),
                Jti = Guid.NewGuid().ToString()
            };

            var headerPart = Base64UrlEncode(Encoding.UTF8.GetBytes(ToJson(header)));
            var payloadPart = Base64UrlEncode(Encoding.UTF8.GetBytes(ToJson(payload)));
            // This follows the JWS compact form, where the bytes signed are the two encoded parts
            // joined by a dot.
            var unsigned = headerPart + "." + payloadPart;

            // A malformed Base64 string or a blob that is not valid PKCS#8 throws here and
            // propagates to the caller; both key objects are disposed on exit.
            using (var cngKey = CngKey.Import(Convert.FromBase64String(base64PrivateKey), CngKeyBlobFormat.Pkcs8PrivateBlob))
            using (var key = new ECDsaCng(cngKey))
            {
                key.HashAlgorithm = CngAlgorithm.Sha256;
                // ECDsaCng returns the raw r||s signature, 64 bytes for P-256, which is the layout
                // ES256 expects.
                var signature = key.SignData(Encoding.UTF8.GetBytes(unsigned));
                return unsigned + "." + Base64UrlEncode(signature);
            }
        }

        private static void GetCurrentUserInfo(out string userName, out string[] roles)
        {
            userName = "unknown";
            roles = Array.Empty<string>();

            try
            {
                var site = EnvironmentManager.Instance?.MasterSite;
                if (site == null)
                    return;

                var loginSettings = LoginSettings.GetLoginSettings(site.ServerId);
                if (loginSettings == null)
                    return;

                // The first non-null of these names wins, and "unknown" is used if all are null.
                userName = loginSettings.FullyQualifiedUserName ?? loginSettings.UserName ?? loginSettings.UserIdentity ?? "unknown";
                roles = loginSettings.GroupMemberShip ?? Array.Empty<string>();
            }
            catch
            {
                // Fall back to the "unknown" user without roles.
            }
        }

        private static string ToJson<T>(T obj)
        {
            // The DataMember Order values fix the JSON key order, for example alg before typ.
            var serializer = new DataContractJsonSerializer(typeof(T),
                new DataContractJsonSerializerSettings { UseSimpleDictionaryFormat = true });
            using (var stream = new MemoryStream())
            {
                serializer.WriteObject(stream, obj);
                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        /// <summary>
        /// Padding is dropped and the two URL-unsafe characters are swapped, so "ab+/cQ==" becomes
        /// "ab-_cQ".
        /// </summary>
        private static string Base64UrlEncode(byte[] bytes) =>
            Convert.ToBase64String(bytes).Replace('+', '-').Replace('/', '_').TrimEnd('=');

        [DataContract]
        private sealed class JwtHeader
        {
            [DataMember(Order = 0, Name = "alg")] public string Alg { get; set; } = null!;
            [DataMember(Order = 1, Name = "typ")] public string Typ { get; set; } = null!;
        }

        [DataContract]
        private sealed class JwtPayload
        {
            [DataMember(Order = 0, Name = "sub")] public string Sub { get; set; } = null!;
            [DataMember(Order = 1, Name = "roles")] public string[] Roles { get; set; } = null!;
            [DataMember(Order = 2, Name = "iat")] public long Iat { get; set; }
            [DataMember(Order = 3, Name = "exp")] public long Exp { get; set; }
            [DataMember(Order = 4, Name = "jti")] public string Jti { get; set; } = null!;
        }
    }
}
