/*
 * Runs requests side by side and reports once all of them finish. Queue counts each request and,
 * by reflection, replaces its Always and Failure callbacks with this object's own. Each Always
 * lowers the count. When the count reaches zero while not paused, Done runs if no failure was
 * seen; otherwise Always runs. The callbacks and flags are then reset. Only the first failure
 * reaches Fail.
 */
using UnityEngine;
using System.Collections;
using System.Reflection;
namespace VellaDor.HTTP
{
	public class PromiseQueue {

		public delegate void DoneAll();

		protected DoneAll _done;
		protected AlwaysDelegate _always;
		protected FailureDelegate _fail;
		bool failed = false;

		int queue = 0;

		/// <summary>
		/// Starts paused; the first Queue call unpauses it.
		/// </summary>
		bool paused = true;
		public PromiseQueue(){
		}

		#region public methods
		public PromiseQueue Queue(object promise){
			paused = false;
			queue++;

			MethodInfo _alwaysMethod = promise.GetType().GetMethod("Always");
			object[] paramz = new object[] { new AlwaysDelegate(this.Unqueue) };
			_alwaysMethod.Invoke(promise, paramz);

			MethodInfo _failMethod = promise.GetType().GetMethod("Failure");
			paramz = new object[] { new FailureDelegate(this.FailQueue) };
			_failMethod.Invoke(promise, paramz);
			return this;
		}

		public PromiseQueue Queue(object[] promises){
			foreach(object promise in promises)
				this.Queue(promise);
			return this;
		}

		public PromiseQueue Pause(){
			paused = true;
			return this;
		}

		public PromiseQueue Done(DoneAll callback){
			_done = null;
			_done += callback;
			return this;
		}

		public PromiseQueue Always(AlwaysDelegate callback){
			_always += callback;
			return this;
		}

		public PromiseQueue Fail(FailureDelegate callback){
			_fail += callback;
			return this;
		}

		public PromiseQueue Reset(){
			_done = null;
			_always = null;
			_fail = null;
			failed = false;
			paused = false;
			return this;
		}


		#endregion        
		#region private methods
		private void Unqueue(){
			queue--;

			// While paused, a zero count does nothing, and a later Queue unpauses it again.
			if (queue == 0 && !paused){
				// Done and Always are exclusive: Always runs only after a failure or when Done is
				// unset.
				if (!failed && _done != null){
					_done();
				}                
				else if (_always != null){
					_always();
				}
				Reset();
			}
		}

		private void FailQueue(int code, string reason){
			if (!failed && _fail != null){
				_fail(code, reason);
			}
			failed = true;
		}

		#endregion
	}
}
