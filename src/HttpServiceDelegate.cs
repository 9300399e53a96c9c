/*
 * Adapts a pair of callbacks to IHttpServiceDelegate so a loader can report an HTTP result; the
 * loader calls OnSuccessH or OnErrorH, which forward to the stored callback.
 */
using System;

internal class HttpServiceDelegate : Branono.IHttpServiceDelegate {
	public delegate void CallbackSuccess(Object result);
	public delegate void CallbackError(String error);
		
	public HttpServiceDelegate(String method) {
		this.Method = method;
	}
	
	public HttpServiceDelegate(String method, CallbackSuccess onSuccess) {
		this.Method = method;
		this.OnSuccess = onSuccess;
	}
	
	public HttpServiceDelegate(String method, CallbackSuccess onSuccess, CallbackError onError) {
		this.Method = method;
		this.OnSuccess = onSuccess;
		this.OnError = onError;
	}
	
	public CallbackSuccess OnSuccess { get; set; }
	public CallbackError OnError { get; set; }
	
	/// <summary>
	/// The Create overloads mirror the constructors one for one.
	/// </summary>
	public static HttpServiceDelegate Create(String method) {
		return new HttpServiceDelegate(method);
	}
	
	public static HttpServiceDelegate Create(String method, CallbackSuccess onSuccess) {
		return new HttpServiceDelegate(method, onSuccess);
	}
	
	public static HttpServiceDelegate Create(String method, CallbackSuccess onSuccess, CallbackError onError) {
		return new HttpServiceDelegate(method, onSuccess, onError);
	}

	/// <summary>
	/// Only stored here; nothing in this class reads it.
	/// </summary>
	public virtual String Method { get; set; }
	
	public virtual void OnSuccessH(System.Object result) {
		if (OnSuccess != null) {
			OnSuccess(result);
		} else {
			// A result with no success callback set throws NotImplementedException back into the
			// caller.
			throw new System.NotImplementedException();
		}
	}
			
	public virtual void OnErrorH(String error) {
		if (OnError != null) {
			OnError(error);
		} else {
			// Likewise for errors when OnError is unset.
			throw new System.NotImplementedException();
		}
	}
}
