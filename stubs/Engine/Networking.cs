// Stand-in for the Unity engine's web requests (not the real one): UnityWebRequest on HttpClient (5 s timeout;
// the request completes inside SendWebRequest) and WWWForm (sent as application/x-www-form-urlencoded).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;

namespace UnityEngine
{
	public class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

		public void AddField(string fieldName, string value)
		{
			fields.Add(new KeyValuePair<string, string>(fieldName, value));
		}
	}
}

namespace UnityEngine.Networking
{
	public class DownloadHandler
	{
		public string text { get; internal set; }
	}

	public class UnityWebRequestAsyncOperation : AsyncOperation
	{
	}

	public class UnityWebRequest : IDisposable
	{
		static readonly HttpClient client = new HttpClient(new SocketsHttpHandler { UseProxy = false }) { Timeout = TimeSpan.FromSeconds(5) };
		readonly string url;
		readonly WWWForm form;

		UnityWebRequest(string url, WWWForm form)
		{
			this.url = url;
			this.form = form;
		}

		public static UnityWebRequest Get(string uri)
		{
			return new UnityWebRequest(uri, null);
		}

		public static UnityWebRequest Post(string uri, WWWForm form)
		{
			return new UnityWebRequest(uri, form ?? new WWWForm());
		}

		public bool isNetworkError { get; private set; }
		public bool isHttpError { get; private set; }
		public string error { get; private set; }
		public DownloadHandler downloadHandler { get; } = new DownloadHandler();

		public UnityWebRequestAsyncOperation SendWebRequest()
		{
			try {
				using (HttpRequestMessage request = new HttpRequestMessage(form != null ? HttpMethod.Post : HttpMethod.Get, url)) {
					if (form != null) {
						request.Content = new FormUrlEncodedContent(form.fields);
					}
					using (HttpResponseMessage response = client.Send(request))
					using (StreamReader reader = new StreamReader(response.Content.ReadAsStream())) {
						long responseCode = (long)response.StatusCode;
						downloadHandler.text = reader.ReadToEnd();
						if (responseCode >= 400) {
							isHttpError = true;
							error = "HTTP/1.1 " + responseCode + " " + response.ReasonPhrase;
						}
					}
				}
			} catch (Exception e) {
				isNetworkError = true;
				error = e is OperationCanceledException ? "Request timeout" : "Cannot connect to destination host";
			}
			return new UnityWebRequestAsyncOperation { isDone = true };
		}

		/// <summary>
		/// Does nothing here, unlike Unity, where Dispose releases the request's native resources.
		/// </summary>
		public void Dispose()
		{
		}
	}
}
