/*
 * Callback types shared by requests, PromiseQueue and SequenceRequest.
 */
namespace VellaDor.HTTP
{
	public delegate void FailureDelegate(int code, string message);

	public delegate void SuccessDelegate<T>(T response);

	public delegate void AlwaysDelegate();
}
