/*
 * Authorization scheme; the name is written before the token in the Authorization header.
 */
namespace VellaDor.HTTP
{
	public enum AuthozationType
	{
		Basic
	}
}
