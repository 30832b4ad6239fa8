/*
 * Sends HTTP requests to the server routes appended to BaseAddress and returns each reply as a
 * promise of a parsed Response. Each public route method calls one of the private Get, Post or Put
 * helpers. These log the reply text, parse it with Response.Parse, and turn both parse exceptions
 * and promise rejections into Response.Fail results. Callers therefore get failures as resolved
 * Response objects whose Success is false and whose Desc carries the error text, not as rejected
 * promises. The token is held in static state shared by the whole application.
 */
using Proyecto26;
using RSG;
using System;
using System.Diagnostics.CodeAnalysis;
using Ralleria;
using UnityEngine;

namespace API {
    public static class Manager {
        /// <summary>
        /// Set through the internal Token setter; TokenAvailable reports true only when it is
        /// neither null nor empty.
        /// </summary>
        private static string cryptedToken;
        public static bool TokenAvailable {
            get => !string.IsNullOrEmpty(cryptedToken);
        }
        public static string Token {
            get => cryptedToken; internal set => cryptedToken = value;
        }

        /// <summary>
        /// Address the rcp2/ routes are built on; a host points it at its own server.
        /// </summary>
        public static string BaseAddress = "https://api.gameserver.example/rcp2/";

        /// <summary>
        /// A parse failure falls back to the transport's error text when that is non-null,
        /// otherwise to the exception message and stack trace; the Catch branch turns rejected
        /// requests into a failed Response the same way.
        /// </summary>
        private static IPromise<TResponse> Get<TResponse>(string url) where TResponse : Response {
            return RestClient.Get(url).Then(resp => {

                Debug.Log("GET:" + url + "\n" + resp.Text);

                try {
                    return Response.Parse<TResponse>(resp);
                } catch (Exception e) {
                    Debug.LogError("GET ERROR: " + url + "\n" + resp.Error + e.Message + e.StackTrace);
                    return Response.Fail<TResponse>(resp.Error ?? (e.Message + e.StackTrace) );
                }
            }).Catch(e => {

                Debug.LogError("GET ERROR(Catch): " + url + "\n" + e.HResult);
                Debug.LogError("GET ERROR(Catch): \n" + e.Message + e.StackTrace);

                return Response.Fail<TResponse>(e.Message + e.StackTrace);
            });

        }

        /// <summary>
        /// Sends the request's entries as form fields, so every value travels as a string.
        /// </summary>
        private static IPromise<TResponse> Post<TResponse>(string url, Request req) where TResponse : Response {
            return RestClient.Post(new RequestHelper {
                Uri = url,
                SimpleForm = req.ToRequestDictionary(),
            }).Then(resp => {

                Debug.Log("POST2:" + url + "\n" + resp.Text);

                try {
                    return Response.Parse<TResponse>(resp);
                } catch (Exception e) {
                    Debug.LogError("POST2 ERROR: " + url + "\n" + resp.Error + e.Message + e.StackTrace + req.ToJson());

                    return Response.Fail<TResponse>(resp.Error ?? (e.Message + e.StackTrace));
                }
            }).Catch(e => {

                Debug.LogError("POST ERROR(Catch): " + url + "\n" + e.HResult);
                Debug.LogError("POST ERROR(Catch): \n" + e.Message + e.StackTrace + e.Source);

                return Response.Fail<TResponse>(e.Message + e.StackTrace);
            });
        }

        /// <summary>
        /// Sends only the request's File bytes as the raw body; the dictionary entries are not
        /// sent, and are only logged as JSON when parsing fails.
        /// </summary>
        private static IPromise<TResponse> Put<TResponse>(string url, Request req) where TResponse : Response {
            return RestClient.Put(new RequestHelper {
                Uri = url,
                Body = req.File,
            }).Then(resp => {

                Debug.Log("PUT:" + url + "\n" + resp.Text);

                try {
                    return Response.Parse<TResponse>(resp);
                } catch (Exception e) {
                    Debug.LogError("PUT ERROR: " + url + "\n" + resp.Error + e.Message + e.StackTrace + req.ToJson());

                    return Response.Fail<TResponse>(resp.Error ?? (e.Message + e.StackTrace));
                }
            }).Catch(e => {

                Debug.LogError("PUT ERROR(Catch): " + url + "\n" + e.HResult);
                Debug.LogError("PUT ERROR(Catch): \n" + e.Message + e.StackTrace);

                return Response.Fail<TResponse>(e.Message + e.StackTrace);
            });
        }

        /// <summary>
        /// Route names are appended directly, so BaseAddress must end with a slash; the default
        /// produces .../rcp2/get_server_configuration.
        /// </summary>
        public static IPromise<Response> GetConfiguration() { 
            return Get<Response>(BaseAddress + "get_server_configuration");
        }

        public static IPromise<Response> SetUserData(Request request) {
            return Post<Response>(BaseAddress + "set_this_user", request);
        }

        public static IPromise<Response> GetUserData(Request request) {
            return Post<Response>(BaseAddress + "get_this_user", request);
        }

        public static IPromise<Response> GetAllSurveys() { 
            return Get<Response>(BaseAddress + "get_all_surveys");
        }

        public static IPromise<Response> SendVote(Request request) { 
            return Post<Response>(BaseAddress + "set_user_survey_vote", request);
        }
    }
}
