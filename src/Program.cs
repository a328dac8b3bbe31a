/*
 * Runs the signing flow once with the sample store payload, the sample headers and a POST to the
 * stores endpoint, then prints the resulting digest.
 */
using System;

namespace P2MSampleApp
{
    public class Program
    {
        public static void Main(string[] args)
        {
            // Sample code to demonstrate the usage of P2M methods
            var merchantStore = P2MaddStore.P2MaddStoreParams();
            var headers = P2MaddStore.P2Mheaders();
            var httpMethod = "POST";
            var apiUrl = "https://api.quickpay.net/provisioning/v2/stores";

            // StringToSign also writes the canonical request and both hashes to the console, so
            // this digest appears twice in the output.
            string hashedString = P2MaddStore.StringToSign(merchantStore, headers, httpMethod, apiUrl);
            Console.WriteLine(hashedString);
        }
    }
}
