using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;

namespace OldeTymeSayings.Utils
{
    public static class RestHelper
    {
        static readonly HttpClient client = new HttpClient();

        /// <summary>
        /// Sends one request to the WordPress REST API, with Basic auth when an admin user is set, and returns
        /// the JSON answer; a refused request throws with WordPress's own message.
        /// </summary>
        public static async Task<JToken> SendAsync(HttpMethod method, string path, object body)
        {
            var request = new HttpRequestMessage(method, App.WebAPIBaseUrl + "wp-json/wp/v2/" + path);
            if (!string.IsNullOrEmpty(App.AdminUserName))
            {
                var login = Encoding.UTF8.GetBytes(App.AdminUserName + ":" + App.AdminPassword);
                request.Headers.Authorization = new AuthenticationHeaderValue("Basic", Convert.ToBase64String(login));
            }
            if (body != null)
                request.Content = new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json");
            using (var response = await client.SendAsync(request))
            {
                var json = JToken.Parse(await response.Content.ReadAsStringAsync());
                if (!response.IsSuccessStatusCode)
                    throw new HttpRequestException((string)json["message"]);
                return json;
            }
        }
    }
}
