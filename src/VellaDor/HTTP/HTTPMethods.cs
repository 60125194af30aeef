/*
 * Request methods; the name is also sent as the X-HTTP-Method-Override header.
 */
namespace VellaDor.HTTP
{
	public enum HTTPMethods
	{
		GET,
		POST
	}
}
