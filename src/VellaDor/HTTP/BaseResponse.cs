/*
 * Base for reply objects, adding nothing to Base's JSON filling.
 */
namespace VellaDor.HTTP
{
	public class BaseResponse : Base
	{
		public BaseResponse ()
		{
		}
	}
}
