/*
 * Posts a JSON payload to a URI with an API key header and returns the response body and status
 * code. UploadData runs the async post on a pool thread and blocks until it finishes. It builds a
 * new HttpClient for each call and disposes it afterward, and it reports failures through the
 * returned object's Message.
 */
using Ixvevo.CDMDataEventHandler.Enums;
using Newtonsoft.Json;
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using System.Text;

namespace Ixvevo.CDMDataEventHandler.Utils
{
	internal static class HttpUtil
	{
		/// <summary>
		/// A malformed requestUri throws before the task starts, so Message gets the exception text
		/// and StatusCode keeps its default.
		/// </summary>
		internal static UploadDataResponse UploadData(string payload, string clientCredential, string requestUri)
		{
			HttpClient httpClient = null;
			UploadDataResponse uploadDataResponse = new UploadDataResponse();

			try
			{
				Uri reqUri = new Uri(requestUri);

				Task.Run(async () =>
				{
					httpClient = GetHttpClient(clientCredential);

					// If the client or content could not be built, the returned object keeps its
					// default fields.
					if (httpClient != null)
					{
						HttpContent httpContent = GetHttpContent(payload);

						if (httpContent != null)
						{
							var httpPostResponse = await httpClient.PostAsync(reqUri, httpContent);

							// The body and status are kept for any status; only a success status
							// is logged.
							uploadDataResponse.Message = await httpPostResponse.Content.ReadAsStringAsync();
							uploadDataResponse.StatusCode = (int) httpPostResponse.StatusCode;

							if (httpPostResponse.IsSuccessStatusCode)
							{
								LoggerUtil.LogInfo("Data uploaded successfully.");
							}
						}
					}

					return uploadDataResponse;
				}).Wait();
			}
			catch (Exception ex)
			{
				// Wait rethrows task failures inside an AggregateException, so this message is the
				// wrapper's text.
				uploadDataResponse.Message = ex.Message;

				LoggerUtil.LogException(ex);
			}
			finally
			{
				httpClient?.Dispose();
				httpClient = null;
			}
			return uploadDataResponse;
		}
		
		/// <summary>
		/// Returns null if adding a header throws, which makes UploadData skip the post.
		/// </summary>
		private static HttpClient GetHttpClient(string clientCredential)
		{
			HttpClient httpClient = null;

			try
			{
				httpClient = new HttpClient();

				//Accept header add here
				httpClient.DefaultRequestHeaders.Accept.Clear();
				//User-Agent add here
				httpClient.DefaultRequestHeaders.Add("X-HP-User-Agent", "HpPsdr;Windows;1.0.0");
				httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
				// The credential travels in the x-apikey header rather than in Authorization.
				httpClient.DefaultRequestHeaders.Add("x-apikey", clientCredential);

				LoggerUtil.LogInfo("Created HttpClient. Added User Agent and Authorization to request header.");
			}
			catch (Exception ex)
			{
				httpClient = null;

				LoggerUtil.LogException(ex);
			}
			return httpClient;
		}

		private static HttpContent GetHttpContent(string content)
		{
			StringContent httpContent = new StringContent(content, System.Text.Encoding.UTF8, "application/json");
			LoggerUtil.LogInfo("Added mediatype and query parameters in HTTP content header.");

			return httpContent;
		}
	}
}
