/*
 * Sends JSON bodies over HTTP and returns the answer text, and takes file names from URLs. Both
 * public request methods hand their arguments unchanged to one shared sender.
 */
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace IxroRex
{
    /// <summary>
    /// Peticiones HTTP con cuerpo JSON a SFM y Telematics.
    /// </summary>
    public static class jaltalorNet
    {
        public static Task<string> SendRequestUpdaterCheck(string url, string method, string body)
        {
            return SendRequest(url, method, body);
        }

        public static Task<string> SendRequestTelematicsFormativePlan(string url, string method, string body)
        {
            return SendRequest(url, method, body);
        }

        /// <summary>
        /// Sends the JSON body with the given HTTP method and returns the answer's text, or ""
        /// when nothing answers.
        /// </summary>
        private static async Task<string> SendRequest(string url, string method, string body)
        {
            try
            {
                using (HttpClient client = new HttpClient())
                using (HttpRequestMessage request = new HttpRequestMessage(new HttpMethod(method), url))
                {
                    request.Content = new StringContent(body, Encoding.UTF8, "application/json");
                    using (HttpResponseMessage response = await client.SendAsync(request))
                    {
                        // The body is read whatever the status code, so an error page's text comes
                        // back as the answer. Any thrown exception, such as a refused connection
                        // or a bad URL, gives "" instead.
                        return await response.Content.ReadAsStringAsync();
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("No se ha obtenido respuesta de " + url + ": " + ex.Message);
                return "";
            }
        }

        public static string GetFileNameFromUrl(string url)
        {
            // AbsolutePath leaves out the query and fragment, so .../files/a.zip?x=1 gives a.zip.
            // A relative URL throws UriFormatException.
            return Path.GetFileName(new Uri(url).AbsolutePath);
        }
    }
}
