/*
 * HTTP transport contract. Get, Post and Put return nothing and report through one
 * HttpResponseHandler callback. That callback carries the body as text and as bytes, an HttpError
 * kind, an optional error payload and optional response headers.
 */
using System.Collections.Generic;
using BrataRen.Framework.Logger;
using UnityEngine;

namespace BrataRen.Framework.Http
{
    public delegate void HttpResponseHandler(string i_responseAsText,
                                                                          HttpError i_error,
                                                                          byte[] i_responseAsBytes,
                                                                          string i_errorPayload = null,
                                                                          Dictionary<string, string> i_responseHTTPHeader = null);

    /// <summary>
    /// None is zero, so a handler checks for success by comparing with HttpError.None; Client and
    /// Timeout separate request failures from time-outs.
    /// </summary>
    public enum HttpError
    {
        None = 0,
        Client = 1,
        Timeout = 2
    }

    public interface IHttpAdapter
    {
        void Get(string i_url, HttpResponseHandler i_callback, bool i_onlyBytes = false, bool i_includeHTTPHeader = false);

        /// <summary>
        /// Post and Put send the payload as raw bytes, so the caller must encode it before the
        /// call.
        /// </summary>
        void Post(string i_url,
                  byte[] i_payload,
                  HttpResponseHandler i_callback,
                  bool i_includeHTTPHeader = false,
                  Dictionary<string, string> i_headers = null);

        void Put(string i_url,
                 byte[] i_payload,
                 HttpResponseHandler i_callback,
                 bool i_includeHTTPHeader = false,
                 Dictionary<string, string> i_headers = null);
    }

}
