/*
 * Holds what describes one HTTP call (target, headers, method, form variables and raw body) for a
 * loader to send. Query parameters and form variables are kept apart, and the Url getter joins the
 * parameters onto the stored address on every read.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;

namespace Branono {
	public class HttpRequest : IHttpRequest {
		
		protected String url;
		protected String xPublic;
		protected String authorization;
		/// <summary>
		/// Defaults used when a caller sets nothing: GET, and an Accept header of "*".
		/// </summary>
		protected String method = "GET";
		protected String accept = "*";
		protected String contentType; //needed to upload binary data to the server
		protected String language;
		protected Dictionary<String, String> parameters;
		protected Dictionary<String, String> variables;
		protected String body;
	
		public HttpRequest() {
				
		}
			
		/// <summary>
		/// Query keys and values are URL-escaped; for example {a:1,b:2} gives "url?a=1&amp;b=2".
		/// </summary>
		public String Url {
			get {
				String builder = String.Empty;
				// A null or empty Parameters map leaves the address untouched, so no trailing "?"
				// appears.
				if (Parameters != null && Parameters.Count > 0) {
						
					builder += "?";
					foreach (KeyValuePair<String, String> pair in Parameters) {
						// Only the first pair sees builder equal to "?", so "&" separates the
						// later pairs, whose order follows dictionary enumeration. A null value
						// makes Uri.EscapeDataString throw ArgumentNullException.
						if (builder != "?") {
							builder += "&";
						}
						builder = builder + Uri.EscapeDataString(pair.Key) + "=" + Uri.EscapeDataString(pair.Value);
					}
				}
				return url + builder;
			}
				set { 
					url = value;
				} 
			}

			/// <summary>
			/// The loader copies this to its coroutine to choose whether the response is delivered
			/// as text or as an image.
			/// </summary>
			public HttpResponseType Type	{ get; set; }

			public String XPublic	{
				get { 
					return xPublic; 
				} 
				set { 
					xPublic = value;
				} 
			}

			public String Authorization {
				get { 
					return authorization; 
				} 
				set { 
					authorization = value;
				} 
			}

			public String Method {
				get { 
					return method; 
				} 
				set { 
					method = value;
				} 
			}

			public String Accept {
				get { 
					return accept; 
				} 
				set { 
					accept = value;
				} 
			}

			public String ContentType {
				get { 
					return contentType; 
				} 
				set { 
					contentType = value;
				} 
			}

			public String Language {
				get { 
					return language; 
				} 
				set { 
					language = value;
				} 
			}

			public Dictionary<String, String> Parameters {
				get { 
					return parameters; 
				} 
				set { 
					parameters = value;
				} 
			}
			
			public Dictionary<String, String> Variables {
				get { 
					return variables; 
				} 
				set { 
					variables = value;
				} 
			}

			public String Body {
				get { 
					return body; 
				} 
				set { 
					body = value;
				} 
			}
		
			public void AddParameter(String key, String value) {
			// The map is created on first use; Dictionary.Add throws ArgumentException if the key
			// is already present.
			if (Parameters == null) {
				Parameters = new Dictionary<String, String>();
			}
			Parameters.Add(key, value);
		}

		public void AddVariable(String key, String value) {
			// Same lazy creation and duplicate-key rule as AddParameter, for values the loader
			// sends as form fields.
			if (Variables == null) {
				Variables = new Dictionary<String, String>();
			}
			Variables.Add(key, value);
		}

	}
}
