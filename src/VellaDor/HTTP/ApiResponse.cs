/*
 * The API's reply {"error": code, "message": ...}: error is 0 on success, and message is the
 * reply's payload object, or a text when error is set.
 */
using Newtonsoft.Json.Linq;

namespace VellaDor.HTTP
{
	public class ApiResponse : BaseResponse
	{
		public int error;
		public JToken message;
	}
}
