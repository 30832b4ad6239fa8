// Stands in for the Proyecto26 REST client: Get, Post (SimpleForm as form fields) and Put (Body as
// raw bytes) do real HTTP through HttpClient. A non-success status or a network error rejects the
// promise. The promise settles on the engine thread, during a frame step (UnityHost.Dispatch).
using RSG;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using UnityEngine;

namespace Proyecto26
{
    public class RequestHelper
    {
        public string Uri;
        public Dictionary<string, string> SimpleForm;
        public byte[] Body;
    }

    public class ResponseHelper
    {
        public string Text;
        public string Error;
    }

    public static class RestClient
    {
        static readonly HttpClient client = new HttpClient();

        public static IPromise<ResponseHelper> Get(string url) => Send(HttpMethod.Get, url, null);

        public static IPromise<ResponseHelper> Post(RequestHelper options) =>
            Send(HttpMethod.Post, options.Uri, new FormUrlEncodedContent(options.SimpleForm ?? new Dictionary<string, string>()));

        public static IPromise<ResponseHelper> Put(RequestHelper options) =>
            Send(HttpMethod.Put, options.Uri, new ByteArrayContent(options.Body ?? new byte[0]));

        static IPromise<ResponseHelper> Send(HttpMethod method, string url, HttpContent content)
        {
            var promise = new Promise<ResponseHelper>();
            Task.Run(async () =>
            {
                ResponseHelper response = null;
                Exception error;
                try
                {
                    using (var reply = await client.SendAsync(new HttpRequestMessage(method, url) { Content = content }))
                    {
                        response = new ResponseHelper { Text = await reply.Content.ReadAsStringAsync() };
                        error = reply.IsSuccessStatusCode ? null
                            : new HttpRequestException("HTTP " + (int)reply.StatusCode + " " + reply.ReasonPhrase + ": " + url);
                    }
                }
                catch (Exception e)
                {
                    error = e;
                }
                UnityHost.Dispatch(() =>
                {
                    if (error == null) promise.Resolve(response);
                    else promise.Reject(error);
                });
            });
            return promise;
        }
    }
}
