/*
 * Asks a backend for newer per-locale game configurations and saves what it returns.
 * RequestUpdatedConfigs posts a JSON body from GetVersionsJson, which lists the config version
 * held for each supported locale, and returns while the response is awaited asynchronously.
 * OnResponse parses the reply, writes each returned config through GameConfigLoader, then raises
 * OnBackendResponse. Failures while sending or receiving go to RaiseError, which raises
 * OnBackendError. The _currentRequest field stops a new request from starting while one is still
 * pending.
 */
using LitJson;
using Models;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using UnityEngine;
using Debug = UnityEngine.Debug;

public class BackendUpdateService
{
	/// <summary>
	/// Read from the BACKEND_URL environment variable when it is set, otherwise chosen by
	/// RuntimeFlags.IsProduction; "/config" is appended for each request.
	/// </summary>
	private string BACKEND_URL;
	/// <summary>
	/// Holds the pending BeginGetResponse handle and is cleared in OnResponse once EndGetResponse
	/// returns.
	/// </summary>
	private IAsyncResult _currentRequest;
	private static BackendUpdateService _instance;
	public event Action<LocalizedGameConfigs> OnBackendResponse;
	public event Action<string> OnBackendError;

	public static BackendUpdateService Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new BackendUpdateService();
			}
			return _instance;
		}
	}

	private BackendUpdateService()
	{
		BACKEND_URL = Environment.GetEnvironmentVariable("BACKEND_URL") ?? (RuntimeFlags.IsProduction ?
			"https://wordgame.example/words_api/v2" : "http://staging.wordgame.example/words_api/v2");
        Debug.Log("Initialized Backend service with " + BACKEND_URL);
	}

	public void RequestUpdatedConfigs()
	{
		// A call made while the previous response is still pending is silently ignored, so at most
		// one request is in flight.
		if (_currentRequest != null && !_currentRequest.IsCompleted)
		{
			return;
		}

        string url = BACKEND_URL + "/config";
        Debug.Log("Going to call url " + url);
        WebRequest request = WebRequest.Create(url);
        request.Method = "POST";

        using (var streamWriter = new StreamWriter(request.GetRequestStream()))
        {
            try
            {
                var jsonBody = GetVersionsJson();
                Debug.Log("Sending request to backend with body: " + jsonBody);
                streamWriter.Write(jsonBody);
                streamWriter.Flush();
                streamWriter.Close();

                // The body is written and the stream closed before BeginGetResponse is called.
                // OnResponse then runs asynchronously and receives the request as its state.
                _currentRequest = request.BeginGetResponse(OnResponse, request);
            }
            catch (Exception e)
            {
                RaiseError(e.Message);
            }
        }

        Debug.Log("Backend request sent");
	}

	private void OnResponse(IAsyncResult result)
	{
		Debug.Log("Got response from backend");
		try
		{
            WebRequest request = result.AsyncState as WebRequest;
            HttpWebResponse response = request.EndGetResponse(result) as HttpWebResponse;
			_currentRequest = null;
            
            // Only 201 Created or 202 Accepted count as success; with any other status the body is
            // not read and the error path runs instead.
            if (response.StatusCode != HttpStatusCode.Accepted && response.StatusCode != HttpStatusCode.Created)
			{
                RaiseError("Response error. Status (" + response.StatusCode + ") " + response.StatusDescription);
                response.Close();
				return;
			}

            using (var streamReader = new StreamReader(response.GetResponseStream()))
			{

                var json = streamReader.ReadToEnd();
				Debug.Log("Response from backend had length " + json.Length);
                var responses = JsonMapper.ToObject<LocalizedGameConfigs>(json);
                Debug.Log("Response from backend had " + responses.LocalizedConfigs.Length + " locales");

                // Every locale in the reply overwrites its stored config before subscribers are
                // notified, so OnBackendResponse handlers can already load the new files.
                foreach (GameConfiguration config in responses.LocalizedConfigs)
                {
                    Debug.Log(">> Going to update config " + config.Locale + " with newer backend data");
                    GameConfigLoader.WriteConfigToDataPath(config);
                }

                if (OnBackendResponse != null)
				{
                    OnBackendResponse (responses);
				}


			}
		}
		catch (Exception e)
		{
			RaiseError(e.Message);
		}
	}

	private void RaiseError(string message)
	{
		Debug.Log("Failed to parse backend response. Error: \n" + message);
		if (OnBackendError != null)
		{
			OnBackendError(message);
		}
	}

    /// <summary>
    /// Builds a body such as {"versions":{"en-US":{"version":5,"ab_test_group":2}}}. The
    /// documents-folder copy of a config is preferred over the bundled one, and a locale with
    /// neither is left out with a warning.
    /// </summary>
    private String GetVersionsJson()
    {
        List<String> supportedLocales = LocalizationService.Instance.SupportedLocales;
        Dictionary<String, Dictionary<String, int>> versions = new Dictionary<string, Dictionary<string, int>>();
        foreach(String locale in supportedLocales)
        {
            GameConfigLoader loader = new GameConfigLoader(locale, ConfigLocation.DocumentsFolder);
            loader.LoadConfig();
            if (loader.Config == null)
            {
                loader = new GameConfigLoader(locale, ConfigLocation.BundledResource);
                loader.LoadConfig();
            }
            if (loader.Config != null)
            {
                Dictionary<String, int> content = new Dictionary<string, int>();
                content["version"] = loader.Config.Version;
                content["ab_test_group"] = 0;
                // Only en-US carries the user's experiment group, and every other locale sends
                // group 0. If the stored en-US config was made for a different group, version 0 is
                // sent in place of its real version.
                if (locale == "en-US")
                {
                    UserData data = PersistenceService.Instance.LoadUserData();
                    content["ab_test_group"] = data.ConfigExperiment;
                    if(loader.Config.Ab_test_group != data.ConfigExperiment)
                    {
                        content["version"] = 0;
                    }
                }
                versions[locale] = content;
            }
            else
            {
                Debug.LogWarning("Couldn't find config for " + locale);
            }
        }

        var dict = new Dictionary<String, object>();
        dict["versions"] = versions;
        return JsonMapper.ToJson(dict);
    }
}
