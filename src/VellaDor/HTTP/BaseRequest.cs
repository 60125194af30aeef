/*
 * Abstract fluent builder for one call. Subclasses give the route, method and BeforeSend, and U is
 * the concrete subclass, so chained calls return that type. Callers add form fields, query
 * parameters and one success, failure and always callback, then Send starts a coroutine on the
 * shared runner. The coroutine builds a UnityWebRequest and waits for it. After a network error it
 * replays a stored reply when a cache is named. Replies are deserialized into T and passed to
 * success, then always. Failure codes are 10 for a missing form, 20 for timeout, 30 for a
 * network error and 40 for a reply that does not parse, and always runs after these too.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Networking;
using Newtonsoft.Json;

namespace VellaDor.HTTP
{
	public abstract class BaseRequest<T, U> where T : BaseResponse where U : BaseRequest<T,U>
	{
		FailureDelegate failure;
		SuccessDelegate<T> success;
		AlwaysDelegate always;

		WWWForm form;

		Dictionary<string, string> headers;
		Dictionary<string, string> queryParams;

		/// <summary>
		/// Keeps BeforeSend from running again when Send is called twice on the same object, so
		/// fields it adds are not added twice.
		/// </summary>
		bool alreadyCalledBeforeSend = false;

		public abstract string Route {
			get;
		}

		public abstract HTTPMethods Method {
			get;
		}

		public abstract void BeforeSend();

		protected BaseRequest () {
			
		}

		/// <summary>
		/// True once any AddField call has created the form; non-GET requests without one fail with
		/// code 10.
		/// </summary>
		bool formValidated{
			get{ return form != null; }
		}

		protected virtual bool RequireAuthorization{
			get{ return true; }
		}

		protected virtual string CustomRoot
		{
			get{ return null; }
		}

		protected U AddQueryParams(string key, string value){
			if(queryParams == null)
				queryParams = new Dictionary<string, string>();
			// Dictionary.Add throws on a duplicate key, so each query key can be set once per
			// request.
			queryParams.Add (key, value);
			return (U)this;
		}

		protected U AddQueryParams(string key, int value){
			return AddQueryParams (key, value.ToString ());
		}

		protected U AddQueryParams(string key, bool value){
			return AddQueryParams (key, value.ToString ());
		}

		/// <summary>
		/// Seconds, checked against game time only after the request finishes; the request is not
		/// cut short.
		/// </summary>
		protected virtual int timeOut{
			get{ return 6;}
		}

		protected virtual string cacheName{
			get{ return null; }
		}

		protected virtual string cache{
			// Stored in PlayerPrefs as "game-api-cache " plus cacheName; with a null cacheName
			// reads give null and writes are dropped, which turns caching off.
			get{ return cacheName != null ? PlayerPrefs.GetString ("game-api-cache " + cacheName) : null; }
			set{ if(cacheName!=null) PlayerPrefs.SetString ("game-api-cache " + cacheName, value); }
		}

		public virtual U Send(){
			if (!alreadyCalledBeforeSend) {
				this.BeforeSend ();
				alreadyCalledBeforeSend = true;
			}
			RequestGlobal.RunCoroutine (SendCore());
			return (U)this;
		}

		public U AddField(string name, string value){
			if (form == null) {
				form = new WWWForm (); 
			}
			form.AddField (name, value);
			return (U)this;
		}

		public U AddField(string name, bool value){
			return AddField (name, value.ToString());
		}

		public U AddField(string name, int value){
			if (form == null) {
				form = new WWWForm (); 
			}
			form.AddField (name, value);
			return (U)this;
		}



		string Token{
			get{ try{
					return PlayerPrefs.GetString("Token");
				}catch(System.Exception e){
					Debug.LogError("Token key doesn't exist");
					return System.String.Empty;
				}
			}
		}

		void ProcessHeaderCore(){
			// Built once, on the first GenerateWWWRequest, and reused for later sends;
			// Authorization reads "<scheme> <token>", for example "Basic abc=".
			headers = new Dictionary<string, string> ();
			headers.Add ("X-HTTP-Method-Override", Method.ToString());
			if (RequireAuthorization) {
				headers.Add ("Authorization", HTTPRequestManager.AuthozationType + " " + Token);
			}
		}

		/// <summary>
		/// Replaces any earlier callback instead of adding to it; Failure and Always do the same.
		/// </summary>
		public U Success(SuccessDelegate<T> callback){
			success = null;
			success += callback;
			return (U)this;
		}

		public U Failure(FailureDelegate callback){
			failure = null;
			failure += callback;
			return (U)this;
		}

		public U Always(AlwaysDelegate callback){
			always = null;
			always += callback;
			return (U)this;
		}

		/// <summary>
		/// Hook for rewriting the raw JSON before deserialization; the default returns it
		/// unchanged.
		/// </summary>
		protected virtual string JsonPostProcessor(string json){
			return json;
		}

		protected virtual UnityWebRequest GenerateWWWRequest(){
			if (headers == null) {
				ProcessHeaderCore ();
			}
			byte[] formData = null;
			if (form != null) {
				formData = form.data;
			}
				
			// CustomRoot, when set, wins over the shared root; e.g. root + "users" + "?id=5".
			string url = CustomRoot != null ? CustomRoot + Route + GenerateQueryParams () : HTTPRequestManager.root + Route + GenerateQueryParams();
			// Only POST swaps in a form post, so every other method is sent as a GET.
			UnityWebRequest www = UnityWebRequest.Get(url);
			if (Method == HTTPMethods.POST) {
				www.Dispose ();
				www = UnityWebRequest.Post(url, form);
			}
			foreach (KeyValuePair<string, string> header in headers)
				www.SetRequestHeader (header.Key, header.Value);
			return www;
		}

		string GenerateQueryParams(){
			if (queryParams == null)
				return string.Empty;
			string result = string.Empty;
			int i = 0;
			foreach (KeyValuePair<string, string> entry in queryParams) {
				// The first pair gets "?", later ones "&", and keys and values go in as given;
				// {a:1, b:2} becomes "?a=1&b=2".
				if (i == 0) {
					result = "?" + entry.Key + "=" + entry.Value;
				} else {
					result = result + "&" + entry.Key + "=" + entry.Value;
				}
				i++;
			}
			return result;
		}


		IEnumerator SendCore(){
			if ((Method == HTTPMethods.GET) ||( Method != HTTPMethods.GET && formValidated)) {
				float _startTime = Time.time;
				using(var w = GenerateWWWRequest()){
					yield return w.Send();
					// A reply that took longer than timeOut is dropped and reported as code 20.
					if((Time.time - _startTime) > this.timeOut){
						failureCallback(20, "Time out");
					}
					else if (!string.IsNullOrEmpty (w.error)) {
						// A stored reply is processed as if it had just arrived.
						if (!string.IsNullOrEmpty (cache)) {
							processorCore(cache);
						} else {
							failureCallback(30, w.error);
						}
					} else if (w.isDone) {
						string rawData = w.downloadHandler.text;
						// Each successful reply overwrites the cache before it is parsed.
						cache = rawData;
						processorCore (rawData);
					}

				}
			} else {
				failureCallback(10, "Form invalid");
			}
			yield return null;
		}

		void successCallback(T response){
			if (success != null) {
				success (response);
			}
		}

		void alwaysCallback(){
			if (always != null) {
				always ();
			}
		}

		void failureCallback(int code, string message){
			if (failure != null) {
				failure (code, message);
			}
			alwaysCallback ();
		}

		void processorCore(string rawData){
			try{
				T result = JsonConvert.DeserializeObject<T> (JsonPostProcessor(rawData));
				successCallback(result);
			}catch(System.Exception e){
				// A reply that does not parse is a failure with code 40, not an empty success.
				failureCallback(40, e.Message);
				return;
			}
			alwaysCallback ();
		}
	}
}
