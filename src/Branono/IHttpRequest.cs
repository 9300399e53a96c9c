/*
 * Read-only description of one call for IHttpService: address, expected response type, method,
 * header-like values, variables and body.
 */
using System.Collections.Generic;

namespace Branono
{
	public interface IHttpRequest
	{
		string Url { get; }

		HttpResponseType Type { get; }

		string XPublic { get; }

		string Authorization { get; }

		string Method { get; }

		string Accept { get; }

		string ContentType { get; }

		string Language { get; }

		Dictionary<string, string> Variables { get; }

		string Body { get; }
	}
}
