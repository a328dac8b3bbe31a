/*
 * Builds a sample store-registration payload and a fixed set of request headers, then derives a
 * signing digest from them. GetCanonicalRequest joins the HTTP method, the URL path, the
 * normalized headers, the signed-header list and a SHA-256 of the single-line JSON payload.
 * StringToSign then hashes that text again. The header dictionary is enumerated twice, so both
 * header sections rely on the same order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
namespace P2MSampleApp
{
    public class P2MaddStore
    {
        /// <summary>
        /// A new dictionary is built on each call, so a caller can change it without affecting
        /// later calls.
        /// </summary>
        public static Dictionary<string, object> P2MaddStoreParams()
        {
            Dictionary<string, object> merchantStore = new Dictionary<string, object>
            {
                { "storeName", "SANDBOX STORE" },
                { "storeID", "05429" },
                { "sellerAccountID", "10216" },
                { "shopURL", "https://demo.shop.example/test/05429Sandbox678" },
                { "address", new Dictionary<string, object>
                    {
                        { "address1", "100 Sample St" },
                        { "locality", "SAMPLETOWN" },
                        { "region", "VA" },
                        { "postalCode", "00000" },
                        { "country", "US" }
                    }
                }
            };
            return merchantStore;
        }
        public static string GetCanonicalRequest(string httpMethod, string url, Dictionary<string, object> payload, Dictionary<string, object> headers)
        {
            string canonicalHeaders = "";

            // Each header becomes a lower-cased name, a colon, the trimmed value and a newline.
            // For example, Content-Type gives content-type:application/json; charset=utf-8. A null
            // value throws on ToString.
            foreach (var header in headers)
            {
                string headerName = header.Key;
                string headerValue = header.Value.ToString();
                canonicalHeaders += $"{headerName.ToLower()}:{headerValue.Trim()}\n";
            }

            // This is built from the same dictionary as canonicalHeaders, so the names keep the
            // same order. For P2Mheaders it yields x-p2m-date;publickey;host;content-type.
            string signedHeaders = string.Join(";", headers.Keys.Select(k => k.ToLower()));
            // BitConverter emits uppercase byte pairs joined by dashes, and removing the dashes
            // and lowercasing gives 64 lowercase hex characters.
            string payloadHash = BitConverter.ToString(SHA256.HashData(Encoding.UTF8.GetBytes(Utils.ConvertDictionaryToJsonsingleLine(payload)))).Replace("-", "").ToLower();
            Uri uri = new Uri(url);
            // Only the path is kept, so the host and any query string are left out. new Uri throws
            // for a relative or malformed URL.
            string path = uri.AbsolutePath;
            // The empty line after the path and the extra newline after the header block are part
            // of the format, so changing either alters the digest.
            string canonicalRequest = $"{httpMethod}\n{path}\n\n{canonicalHeaders}\n{signedHeaders}\n{payloadHash}";
            Console.WriteLine(canonicalRequest);
            return canonicalRequest;

        }
        public static string StringToSign(Dictionary<string, object> payload, Dictionary<string, object> header, string httpMethod, string apiURL)
        {
            using SHA256 sha256 = SHA256.Create();
            byte[] payloadBytes = Encoding.UTF8.GetBytes(Utils.ConvertDictionaryToJsonsingleLine(payload));
            // This is the same digest as the payload hash inside GetCanonicalRequest, and here it
            // is only written to the console.
            string hashedPayload = BitConverter.ToString(sha256.ComputeHash(payloadBytes)).Replace("-", "").ToLower();
            Console.WriteLine(hashedPayload);
            string canonicalString = GetCanonicalRequest(httpMethod, apiURL, payload, header);
            byte[] canonicalStringBytes = Encoding.UTF8.GetBytes(canonicalString);
            // The returned value is the SHA-256 of the entire canonical request, in the same
            // lowercase hex form.
            byte[] hashedCanonicalBytes = sha256.ComputeHash(canonicalStringBytes);
            string hashedString = BitConverter.ToString(hashedCanonicalBytes).Replace("-", "").ToLower();
            Console.WriteLine(hashedString);
            return hashedString;
        }

        /// <summary>
        /// The header values are fixed, so the digest changes only with the payload, method or URL.
        /// </summary>
        public static Dictionary<string, object> P2Mheaders()
        {
            Dictionary<string, object> headers = new Dictionary<string, Object>
            {
                { "X-P2M-Date", "2021-08-13 12:08:18-04:00" },
                { "publicKey", "<PUBLIC_KEY>" },
                { "host", "api.quickpay.net"},
                { "Content-Type", "application/json; charset=utf-8" }
            };
            return headers;
        }
    }
}
