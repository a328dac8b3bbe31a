using System;
using P2MSampleApp;

namespace P2MSampleApp
{
    public class Program
    {
        public static void Main(string[] args)
        {
            // Sample code to demonstrate the usage of P2M methods
            var merchantStore = P2MaddStore.P2MaddStoreParams();
            // The store dictionary is sent unchanged as the request body and is hashed into the
            // canonical request.
            var body = merchantStore;
            var headers = P2MaddStore.P2Mheaders();
            var httpMethod = "POST";
            var apiUrl = "https://api.quickpay.net/provisioning/v2/stores";

            // Header names and the URL path must match the request actually sent, or the hash
            // differs.
            string hashedString = P2MaddStore.StringToSign(body, headers, httpMethod, apiUrl);
            Console.WriteLine(hashedString);
        }
    }
}
