using System;
using System.Net;
using System.Net.Http;
using Npgsql;

namespace studentPortal.Tests
{
    // A browser on the site as start.sh starts it: it keeps its cookies and follows redirects.
    public class Browser
    {
        public const string Picture = "picture.png";
        private readonly HttpClient client = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer() })
        {
            BaseAddress = new Uri("http://127.0.0.1:8080/")
        };

        public static string Unique(string prefix)
        {
            return prefix + Guid.NewGuid().ToString("N").Substring(0, 8);
        }

        // Where the last request landed, after redirects.
        public string Address;

        public string Get(string url)
        {
            return Read(client.GetAsync(url).Result);
        }

        // Posts a multipart form; a field named "file" is sent as a file of that name's value.
        public string Post(string url, params string[] namesAndValues)
        {
            var form = new MultipartFormDataContent();
            for (int i = 0; i < namesAndValues.Length; i += 2)
            {
                if (namesAndValues[i] == "file")
                    form.Add(new ByteArrayContent(new byte[] { 137, 80, 78, 71 }), "file", namesAndValues[i + 1]);
                else
                    form.Add(new StringContent(namesAndValues[i + 1]), namesAndValues[i]);
            }
            return Read(client.PostAsync(url, form).Result);
        }

        private string Read(HttpResponseMessage response)
        {
            response.EnsureSuccessStatusCode();
            Address = response.RequestMessage.RequestUri.PathAndQuery;
            return response.Content.ReadAsStringAsync().Result;
        }

        // Signs a new user up, with a picture, and in; answers the username.
        public string SignUp()
        {
            string username = Unique("user");
            Post("Account/validateSignup", "username", username, "pwd", "secret", "fname", "Ada", "file", Picture);
            Get("Account/validateSignin?u=" + username + "&p=secret");
            return username;
        }

        // Runs sql on the site's database with values as @p0, @p1, ...; answers the first column of the first row.
        public static object Sql(string sql, params object[] values)
        {
            using (var connection = new NpgsqlConnection("Host=127.0.0.1;Database=studentportal;Username=studentportal;Password=studentportal"))
            {
                connection.Open();
                var command = new NpgsqlCommand(sql, connection);
                for (int i = 0; i < values.Length; i++)
                    command.Parameters.AddWithValue("p" + i, values[i]);
                return command.ExecuteScalar();
            }
        }
    }
}
