// Stand-in for the game's config backend (a game's server, not rebuilt): a small HTTP server on
// loopback. It answers POST <base>/config: from the body's "versions" (per locale: version and
// ab_test_group) it answers 201 with {"LocalizedConfigs":[...]}, holding each config file of its
// folder whose Version is higher than the one asked for its locale. Any other path is 404.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

namespace Backend
{
    public class BackendServer : IDisposable
    {
        readonly HttpListener listener = new HttpListener();
        readonly string basePath;

        /// <summary>The folder of config files (JSON of a game configuration, one a file); none when empty.</summary>
        public string ConfigsFolder { get; }
        public string Url { get; }
        public string LastRequestBody { get; private set; }

        public BackendServer(int port, string configsFolder, string basePath = "/words_api/v2")
        {
            this.basePath = basePath;
            ConfigsFolder = configsFolder;
            Url = "http://127.0.0.1:" + port + basePath;
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            Task.Run(Serve);
        }

        async Task Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try { context = await listener.GetContextAsync(); }
                catch (Exception) { return; }
                using (context.Response)
                {
                    var path = context.Request.Url.AbsolutePath;
                    if (context.Request.HttpMethod != "POST" || path != basePath + "/config")
                    {
                        Console.Error.WriteLine("[Backend] " + context.Request.HttpMethod + " " + path + ": 404");
                        context.Response.StatusCode = 404;
                        continue;
                    }
                    LastRequestBody = new StreamReader(context.Request.InputStream).ReadToEnd();
                    var body = Encoding.UTF8.GetBytes(Answer(LastRequestBody));
                    Console.Error.WriteLine("[Backend] POST " + path + " " + LastRequestBody + ": 201");
                    context.Response.StatusCode = 201;
                    context.Response.ContentType = "application/json";
                    context.Response.OutputStream.Write(body, 0, body.Length);
                }
            }
        }

        string Answer(string request)
        {
            var asked = new Dictionary<string, int>();
            foreach (var locale in JsonDocument.Parse(request).RootElement.GetProperty("versions").EnumerateObject())
                asked[locale.Name] = locale.Value.GetProperty("version").GetInt32();
            var newer = new List<string>();
            if (!string.IsNullOrEmpty(ConfigsFolder) && Directory.Exists(ConfigsFolder))
                foreach (var file in Directory.GetFiles(ConfigsFolder, "*.json").OrderBy(f => f, StringComparer.Ordinal))
                {
                    var text = File.ReadAllText(file);
                    var config = JsonDocument.Parse(text).RootElement;
                    var locale = config.GetProperty("Locale").GetString();
                    if (asked.TryGetValue(locale, out var version) && config.GetProperty("Version").GetInt32() > version) newer.Add(text);
                }
            return "{\"LocalizedConfigs\":[" + string.Join(",", newer) + "]}";
        }

        public void Dispose() => listener.Close();
    }
}
