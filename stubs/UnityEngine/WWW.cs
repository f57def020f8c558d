// Plain stand-in for Unity's WWW: a real HTTP GET started in the background, through the machine's proxy
// setting (HTTP_PROXY, read when the request starts; else .NET's default proxy). Only isDone, error and Dispose
// (which cancels a request still under way).
using System;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : IDisposable
	{
		readonly Task task;
		readonly CancellationTokenSource cancel = new CancellationTokenSource();
		string err;

		public WWW(string url) { task = Task.Run(() => Get(url)); }

		async Task Get(string url)
		{
			try
			{
				var p = Environment.GetEnvironmentVariable("HTTP_PROXY") ?? Environment.GetEnvironmentVariable("http_proxy");
				var proxy = string.IsNullOrEmpty(p) ? HttpClient.DefaultProxy : new WebProxy(p);
				using var client = new HttpClient(new HttpClientHandler { Proxy = proxy, UseProxy = true });
				using var r = await client.GetAsync(url, cancel.Token);
				if (!r.IsSuccessStatusCode) err = (int)r.StatusCode + " " + r.ReasonPhrase;
			}
			catch (Exception e) { err = e.Message; }
		}

		// game time runs faster than the clock: a poll of a pending request waits up to one frame (1/30 s)
		public bool isDone { get { if (!task.IsCompleted) task.Wait(33); return task.IsCompleted; } }

		public string error { get { return isDone ? err : null; } }

		public void Dispose() { cancel.Cancel(); }
	}
}
