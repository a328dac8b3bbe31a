/*
 * Tests the request-signing code in P2MaddStore and Program with xUnit. Each test compares the
 * code's output against canonical requests built by hand from a SHA-256 of the compact JSON
 * payload. One test captures what Main prints, and the others call GetCanonicalRequest directly.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using P2MSampleApp;
using Xunit;

namespace P2MSampleApp.Tests
{
    public class P2MaddStoreTests
    {
        /// <summary>
        /// Lower-case hex of the SHA-256 of the UTF-8 bytes, the form the canonical request ends
        /// with.
        /// </summary>
        private static string Sha256Hex(string text)
        {
            return Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(text))).ToLower();
        }

        [Fact]
        public void MainPrintsPayloadHashCanonicalRequestAndStringToSign()
        {
            string payloadHash = Sha256Hex("{\"storeName\":\"SANDBOX STORE\",\"storeID\":\"05429\",\"sellerAccountID\":\"10216\",\"shopURL\":\"https://demo.shop.example/test/05429Sandbox678\",\"address\":{\"address1\":\"100 Sample St\",\"locality\":\"SAMPLETOWN\",\"region\":\"VA\",\"postalCode\":\"00000\",\"country\":\"US\"}}");
            // Layout: method, path, an empty query line, lowercased header lines in dictionary
            // order, a blank line, semicolon-joined header names, then the payload hash.
            string canonicalRequest = "POST\n/provisioning/v2/stores\n\n"
                + "x-p2m-date:2021-08-13 12:08:18-04:00\npublickey:<PUBLIC_KEY>\nhost:api.quickpay.net\ncontent-type:application/json; charset=utf-8\n"
                + "\nx-p2m-date;publickey;host;content-type\n" + payloadHash;
            string stringToSign = Sha256Hex(canonicalRequest);

            // Redirects console output for capture; the finally block restores it even if Main
            // throws.
            TextWriter original = Console.Out;
            StringWriter output = new StringWriter();
            Console.SetOut(output);
            try
            {
                Program.Main(new string[0]);
            }
            finally
            {
                Console.SetOut(original);
            }

            // Four lines are expected, with the string to sign printed twice.
            string expected = string.Join(Environment.NewLine, payloadHash, canonicalRequest, stringToSign, stringToSign) + Environment.NewLine;
            Assert.Equal(expected, output.ToString());
        }

        [Fact]
        public void CanonicalRequestKeepsOnlyPathAndNormalizesHeaders()
        {
            Dictionary<string, object> payload = new Dictionary<string, object> { { "name", "A" } };
            Dictionary<string, object> headers = new Dictionary<string, object>
            {
                { "X-Request-ID", "  42 " },
                { "Host", "\tother.example.org " }
            };

            // The query is dropped from the path, and header values lose surrounding spaces and
            // tabs.
            string canonicalRequest = P2MaddStore.GetCanonicalRequest("GET", "https://other.example.org/v1/items?page=2", payload, headers);

            string expected = "GET\n/v1/items\n\nx-request-id:42\nhost:other.example.org\n\nx-request-id;host\n" + Sha256Hex("{\"name\":\"A\"}");
            Assert.Equal(expected, canonicalRequest);
        }

        [Fact]
        public void CanonicalRequestRejectsRelativeUrl()
        {
            Dictionary<string, object> headers = new Dictionary<string, object> { { "Host", "api.example.org" } };

            // A URL without a scheme or host is expected to throw.
            Assert.Throws<UriFormatException>(() => P2MaddStore.GetCanonicalRequest("POST", "provisioning/v2/stores", new Dictionary<string, object>(), headers));
        }
    }
}
