/*
 * A request to the game's API given by method and route, with an optional cache name and the
 * query and form values added in BeforeSend. The reply is read into ApiResponse.
 */
using System.Collections.Generic;

namespace VellaDor.HTTP
{
	public class ApiRequest : BaseRequest<ApiResponse, ApiRequest>
	{
		HTTPMethods method;
		string route;
		string apiCacheName;
		Dictionary<string, string> query;
		Dictionary<string, string> fields;

		public ApiRequest (HTTPMethods method, string route, string cacheName = null,
			Dictionary<string, string> query = null, Dictionary<string, string> fields = null)
		{
			this.method = method;
			this.route = route;
			this.apiCacheName = cacheName;
			this.query = query;
			this.fields = fields;
		}

		public override string Route {
			get { return route; }
		}

		public override HTTPMethods Method {
			get { return method; }
		}

		protected override string cacheName {
			get { return apiCacheName; }
		}

		public override void BeforeSend(){
			if (query != null) {
				foreach (KeyValuePair<string, string> entry in query) {
					AddQueryParams (entry.Key, entry.Value);
				}
			}
			if (fields != null) {
				foreach (KeyValuePair<string, string> entry in fields) {
					AddField (entry.Key, entry.Value);
				}
			}
		}
	}
}
