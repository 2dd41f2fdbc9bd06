/*
 * Runs a minimal OpenID provider over HTTP on a loopback port. The constructor claims a free port,
 * starts an HttpListener and leaves Serve looping on a pool thread. Serve answers the discovery
 * document, a key set holding the public half of the static Key, and /token. Each /token form is
 * recorded in TokenRequests and answered by the TokenEndpoint delegate, which the test must set
 * before the client posts there. IdToken builds RS256 tokens that the published key verifies,
 * unless another key is passed.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using System.Web;

namespace VALNEVIK.Huxley.UI.Framework.Test.OAuth
{
    /// <summary>
    /// An identity provider on 127.0.0.1 (free port): discovery, key set, and a token endpoint whose
    /// answer the test decides.
    /// </summary>
    internal sealed class LoopbackIdentityProvider : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();

        public LoopbackIdentityProvider()
        {
            // Port 0 lets the OS pick a free port; the probe is stopped so HttpListener can bind
            // that same port.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            Port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            // HttpListener prefixes must end with a slash; this one takes every path under the
            // authority.
            _listener.Prefixes.Add(Authority + "/");
            _listener.Start();
            Task.Run(Serve);
        }

        public int Port { get; }

        public string Authority => "http://127.0.0.1:" + Port;

        /// <summary>
        /// Serve adds to this under a lock on the list itself.
        /// </summary>
        public List<NameValueCollection> TokenRequests { get; } = new List<NameValueCollection>();

        /// <summary>Status code and JSON body for a token request.</summary>
        public Func<NameValueCollection, Tuple<int, string>> TokenEndpoint { get; set; }

        /// <summary>The provider's signing key, published in its key set.</summary>
        private static readonly RSA Key = new RSACryptoServiceProvider(2048);

        /// <summary>
        /// An id token for <paramref name="user"/>, valid for an hour, signed with <paramref name="key"/>
        /// (by default the provider's own).
        /// </summary>
        public string IdToken(string nonce, string audience = "huxley", RSA key = null, string user = "alice")
        {
            // exp is one hour from now in Unix seconds; user fills sub, username and the email's
            // local part.
            var claims = string.Format(
                "{{\"iss\":\"{0}\",\"aud\":\"{1}\",\"exp\":{2},\"nonce\":\"{3}\",\"sub\":\"{4}\",\"username\":\"{4}\",\"email\":\"{4}@example.com\"}}",
                Authority, audience, DateTimeOffset.UtcNow.AddHours(1).ToUnixTimeSeconds(), nonce, user);
            var signed = Base64Url(Encoding.UTF8.GetBytes("{\"alg\":\"RS256\",\"kid\":\"k1\",\"typ\":\"JWT\"}")) + "." +
                Base64Url(Encoding.UTF8.GetBytes(claims));
            // Signs the ASCII bytes of header.payload with SHA-256 and PKCS#1 v1.5, which is
            // RS256. The header's kid k1 matches the key set entry.
            return signed + "." + Base64Url((key ?? Key).SignData(Encoding.ASCII.GetBytes(signed), HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1));
        }

        private static string Base64Url(byte[] bytes)
        {
            // Base64url without padding: the trailing = signs are removed and + and / become - and
            // _, so "ab+/==" becomes "ab-_".
            return Convert.ToBase64String(bytes).TrimEnd('=').Replace('+', '-').Replace('/', '_');
        }

        private async Task Serve()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    // Requests are served one at a time. After Dispose closes the listener, the
                    // pending GetContextAsync throws and the loop ends.
                    context = await _listener.GetContextAsync();
                }
                catch (System.Exception)
                {
                    return;
                }

                // Any other path, such as /authorize or /logout, gets 200 with an empty key set.
                var answer = Tuple.Create(200, "{\"keys\":[]}");
                var path = context.Request.Url.AbsolutePath;
                if (path == "/jwks")
                {
                    var key = Key.ExportParameters(false);
                    answer = Tuple.Create(200, "{\"keys\":[{\"kty\":\"RSA\",\"kid\":\"k1\",\"use\":\"sig\",\"alg\":\"RS256\",\"n\":\"" +
                        Base64Url(key.Modulus) + "\",\"e\":\"" + Base64Url(key.Exponent) + "\"}]}");
                }
                else if (path == "/.well-known/openid-configuration")
                {
                    answer = Tuple.Create(200, string.Format(
                        "{{\"issuer\":\"{0}\",\"authorization_endpoint\":\"{0}/authorize\",\"token_endpoint\":\"{0}/token\"," +
                        "\"end_session_endpoint\":\"{0}/logout\",\"jwks_uri\":\"{0}/jwks\"}}", Authority));
                }
                else if (path == "/token")
                {
                    var form = HttpUtility.ParseQueryString(new StreamReader(context.Request.InputStream).ReadToEnd());
                    lock (TokenRequests)
                    {
                        TokenRequests.Add(form);
                    }
                    // Called outside the lock; the delegate chooses status code and body.
                    answer = TokenEndpoint(form);
                }

                var body = Encoding.UTF8.GetBytes(answer.Item2);
                context.Response.StatusCode = answer.Item1;
                context.Response.ContentType = "application/json";
                context.Response.ContentLength64 = body.Length;
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
        }

        public void Dispose()
        {
            // Closing the listener is what ends Serve.
            _listener.Close();
        }
    }
}
