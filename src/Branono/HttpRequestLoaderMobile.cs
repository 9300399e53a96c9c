/*
 * Sends an IHttpRequest through Unity's WWW class and reports the result to a delegate. Setting Go
 * attaches a Coroutine component, which must exist before Send. Send builds the headers and
 * payload, stores the WWW and the delegate in fields, registers this object as the coroutine's
 * delegate and starts it. CoroutineH then waits for the download and hands text, a texture or the
 * error to that delegate. Because www and serviceDelegate are single fields, each Send replaces
 * the previous request's state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace Branono {

	public class HttpRequestLoaderMobile : ICoroutineDelegate, IHttpService {	

		protected IHttpServiceDelegate serviceDelegate;
		protected WWW www;
		protected GameObject go;
		protected Coroutine wwwCoroutine;

		public HttpRequestLoaderMobile() {

		}

		public void Send(IHttpRequest request, IHttpServiceDelegate serviceDelegate = null) {
			
			// Precondition: Go or WWWCoroutine must be assigned first.
			if (this.WWWCoroutine == null) {
				throw new NullReferenceException("WWWCoroutine must not be null.");
			}
			
			WWWForm form = new WWWForm();
			Dictionary<string, string> headers = form.headers;
			headers["Accept"] = request.Accept; 
			if (request.ContentType != null) {
				headers["Content-Type"] = request.ContentType;
			}
			if (request.XPublic != null) {
				headers["X-Public"] = request.XPublic;
			}
			if (request.Language != null) {
				headers["Accept-Language"] = request.Language;
			}
			if (request.Authorization != null) {
				// The stored credential is sent behind a "Digest " scheme prefix.
				headers["Authorization"] = "Digest " + request.Authorization;
			}
			if (request.Method == "POST" || request.Method == "PUT") {
				if (request.Variables != null) {
					foreach (KeyValuePair<string, string> entry in request.Variables) {
						// Null values are sent as the literal text "null" rather than skipped.
						if (entry.Value != null) {
							form.AddField(entry.Key, entry.Value);
						}
						else {
							form.AddField(entry.Key, "null");
						}
					}
				}
			}
			string method = request.Method;
			// GET and DELETE carry no form payload; a non-null Body replaces the form data for
			// every method, UTF-8 encoded.
			byte[] input = (method == "GET" || method == "DELETE")? null : form.data;
			if (request.Body != null) {
				input = Encoding.UTF8.GetBytes(request.Body);
			}
			www = new WWW(request.Url, input, headers);
			this.serviceDelegate = serviceDelegate;
			
			WWWCoroutine.CoroutineDelegate = this;
			WWWCoroutine.Type = request.Type;

			WWWCoroutine.Execute();
		}

		public GameObject Go {
			get { return go; }
			set {
				go = value;
				// Each assignment adds another Coroutine component to the given object.
				WWWCoroutine = go.AddComponent<Coroutine>();
			}		
		}
	
		public Coroutine WWWCoroutine {
            get { return wwwCoroutine; }
            set { wwwCoroutine = value; }
        }

        public IEnumerator CoroutineH(object o = null, HttpResponseType type = HttpResponseType.TEXT) {
            yield return www;

            // Success needs a finished download with a null or empty error string.
            if (www.isDone && string.IsNullOrEmpty(www.error)) {
                if (serviceDelegate != null) {
                    switch (type) {
                        case HttpResponseType.IMAGE:
                            serviceDelegate.OnSuccessH(www.texture);
                            break;
                        case HttpResponseType.TEXT:
                        default:
                            serviceDelegate.OnSuccessH(www.text);
                            break;
                    }
                }
            }
            else {
                if (serviceDelegate != null) {
                    serviceDelegate.OnErrorH(www.error);
                }
                else {
                    Debug.Log("HttpRequestLoader Call Error: " + www.error);
                }
            }
        }

        public object CoroutineParameter {
	    get { return www; }
	}

	}
}
