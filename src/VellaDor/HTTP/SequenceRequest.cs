/*
 * Runs queued requests one at a time, in the order they were added. For each, the coroutine calls
 * Send, replaces the request's Always and Failure callbacks with its own by reflection, and checks
 * every frame until Always sets completed or a failure sets isFailed. A failure stops the loop and
 * is reported with the request's position. If every request finishes, Success runs and the queue
 * is cleared.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace VellaDor.HTTP
{
	public class SequenceRequest
	{
		public delegate void SuccessAll();
		SuccessAll _successAll;
		FailureDelegate _failure;
		bool isFailed;
		int count;

		Queue<object> _sequenceQueue = new Queue<object>();

		public SequenceRequest ()
		{
		}

		bool completed = true;

		public SequenceRequest AddToSequence(object request){
			_sequenceQueue.Enqueue (request);
			return this;
		}

		public SequenceRequest Reset(){
			return this;
		}

		public SequenceRequest Success(SuccessAll callback){
			_successAll = null;
			_successAll += callback;
			return this;
		}

		public SequenceRequest Failure(FailureDelegate callback){
			_failure = null;
			_failure += callback;
			return this;
		}

		void successAllCallback(){
			if (_successAll != null) {
				_successAll ();
			}
		}

		void failureCallback(int code, string reason){
			if (_failure != null) {
				_failure (code, reason);
			}
		}

		public SequenceRequest Run(){
			RequestGlobal.RunCoroutine(RunCoroutine());
			return this;
		}

		IEnumerator RunCoroutine(){
			while (_sequenceQueue.Count > 0 && !isFailed) {
				object request = _sequenceQueue.Dequeue ();
				#region Set callback part
				// count is the running number of the request sent, so a failure in the third reads
				// "Queue 3:: Time out"; it is not reset between runs.
				count++; completed = false;
				System.Reflection.MethodInfo sendMethod = request.GetType().GetMethod("Send");
				sendMethod.Invoke(request, null);

				var alwaysMethod = request.GetType().GetMethod("Always");
				// These replace whatever callbacks the request had before.
				object box = new AlwaysDelegate(Compeleted);
				alwaysMethod.Invoke(request, new object[]{ box });

				var failMethod = request.GetType().GetMethod("Failure");
				box = new FailureDelegate(FailQueue);
				failMethod.Invoke(request, new object[]{ box });

				yield return RequestGlobal.RunCoroutine(WaitForRequestDone());
				#endregion
			}

			#region Last request process
			// After a failure, the unsent requests stay queued, and since isFailed is not cleared
			// here, a later Run sends nothing.
			if (!isFailed) {
				successAllCallback ();
				this._sequenceQueue.Clear();
			}
			#endregion
			yield break;
		}

		IEnumerator WaitForRequestDone(){
			// Ends when Always fires or as soon as a failure sets isFailed.
			completed = false;
			while (!completed) {
				if (isFailed) {
					yield break;
				} else {
					yield return null;
				}
			}
		}

		void FailQueue(int code, string reason){
			isFailed = true;
			failureCallback (code, "Queue " + count + ":: " + reason);
		}

		void Compeleted(){
			completed = true;
		}
	}
}
