/*
 * Matches outgoing remote calls with their replies and passes incoming calls to a subclass. Invoke
 * registers a TaskCompletionSource in callMap under a fresh sequence number, hands an
 * InvokeMethodReq to Serialize, and awaits the source. The subclass feeds each decoded message to
 * OnDeserialized. A matching InvokeMethodResp completes the waiting source. An incoming request
 * runs OnInvocation, and its outcome is serialized back. callMap is shared by these paths and
 * guarded by callMapLock, and CloseAllCalls fails every call still pending.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using System.Collections.Generic;
using Lorbenia.Beldebex.DBridge2Net.Impl.Utils;
using Lorbenia.Beldebex.DBridge2Net.Impl.Serialization;

namespace Lorbenia.Beldebex.DBridge2Net.Impl
{
	public abstract class AbstractDBridge
	{
		private static readonly ILogger LOG = LoggerFactory.GetLogger(typeof(AbstractDBridge).FullName);

		/// <summary>
		/// callMap is only read or changed while holding the write lock; the read lock is never
		/// taken.
		/// </summary>
		private System.Threading.ReaderWriterLockSlim callMapLock = new System.Threading.ReaderWriterLockSlim();
		private Dictionary<int, TaskCompletionSource<object>> callMap = new Dictionary<int, TaskCompletionSource<object>>();

		/// <summary>
		/// With true, sequence numbers run -1, -2, ...; with false they run 1, 2, .... Zero is
		/// never produced, and OnDeserialized treats a request with seq 0 as a notification.
		/// </summary>
		private bool useNegativeSeq;

		private int sequence = 0;

        protected abstract void OnFatalError(Exception e);

		protected abstract void Serialize(object msg);

		protected abstract Task<object> OnInvocation(string appId, string methodName, List<object> args);

		public AbstractDBridge(bool useNegativeSeq)
		{
			this.useNegativeSeq = useNegativeSeq;
		}

		/// <summary>
		/// Not synchronized itself; Invoke calls it while holding the write lock. In positive mode,
		/// once int.MaxValue has been returned the counter resets to 0, so the next value is 1. In
		/// negative mode the next value after int.MinValue is -1.
		/// </summary>
		protected int GetNextSeq()
		{
			if (useNegativeSeq)
			{
				if (sequence == int.MinValue)
				{
					sequence = 0;
				}
				return --sequence;
			}
			else
			{
				if (sequence == int.MaxValue)
				{
					sequence = 0;
				}
				return ++sequence;
			}
		}

		public async Task<T> Invoke<T>(string appId, string methodName, List<object> args)
		{
			TaskCompletionSource<object> t = new TaskCompletionSource<object>();

			int seq = 0;
			try
			{
				callMapLock.EnterWriteLock();
				try
				{
					// Skips numbers still held by pending calls, which can happen after the
					// counter wraps around.
					do
					{
						seq = this.GetNextSeq();
					} while (callMap.ContainsKey(seq));

					callMap.Add(seq, t);
				}
				finally
				{
					callMapLock.ExitWriteLock();
				}
                
				// Serialize runs outside the lock. The entry is already in callMap, so a reply
				// that arrives before this call returns still finds its caller.
				Serialize(new InvokeMethodReq(seq, appId, methodName, args));
			}
			catch (Exception e)
			{
				// A failure while registering or sending removes the entry and is delivered
				// through the awaited task instead of being thrown directly. seq stays 0 only if
				// no number was drawn, and GetNextSeq never returns 0, so nothing is removed in
				// that case.
				callMapLock.EnterWriteLock();
				try
				{
					if (seq != 0) callMap.Remove(seq);
				}
				finally
				{
					callMapLock.ExitWriteLock();
				}

				t.SetException(e);
			}

			// A null result becomes default(T); a non-null value of another type fails the cast
			// with InvalidCastException.
			Object r = await t.Task;
			if (r != null)
			{
				return (T)r;
			}
			return default(T);
		}

		private void OnNotification(string appId, string methodName, List<object> args)
		{
			LOG.Error("Not implemented yet.");
		}

		protected void OnDeserialized(object msg)
		{
			if (msg is InvokeMethodResp)
			{
				InvokeMethodResp resp = (InvokeMethodResp)msg;
				TaskCompletionSource<object> t;
				callMapLock.EnterWriteLock();
				try
				{
					// Lookup and removal happen under one lock, so each reply completes its caller
					// at most once. A reply with an unknown or already handled seq is logged and
					// dropped.
					if (callMap.ContainsKey(resp.GetSeq()))
					{
						t = callMap[resp.GetSeq()];
						callMap.Remove(resp.GetSeq());
					}
					else
					{
						t = null;
					}
				}
				finally
				{
					callMapLock.ExitWriteLock();
				}

				// The source is completed after the lock is released, so continuations of the
				// awaiting Invoke do not run while it is held.
				if (t != null)
				{
					if (resp.GetException() != null)
					{
						t.SetException(resp.GetException());
					}
					else
					{						
						t.SetResult(resp.GetValue());
					}
				}
				else
				{
					LOG.Error("Invocation not found, seq: " + resp.GetSeq());
				}
			}
			else if (msg is InvokeMethodReq)
			{
				InvokeMethodReq req = (InvokeMethodReq)msg;

				// seq 0 marks a notification, and no response is sent for it.
				if (req.GetSeq() == 0)
				{
					OnNotification(req.GetAppId(), req.GetMethodName(), req.GetArgs());
					return;
				}
				try
				{
					Task<object> t = this
						.OnInvocation(req.GetAppId(), req.GetMethodName(), req.GetArgs());

					// At most one of the two continuations runs. This one sends the result when
					// OnInvocation completes normally; the next one sends the task's
					// AggregateException when it faults. A cancelled task triggers neither.
					t.ContinueWith(x =>
					{
                        try
                        {
                            this.Serialize(new InvokeMethodResp(req.GetSeq(), null, x.Result));
						}
						catch (IOException e)
						{
                            throw new SystemException("Message serialization error", e);
                        }
                    }
					, TaskContinuationOptions.OnlyOnRanToCompletion);

					t.ContinueWith(e =>
					{
                        try
                        {
                            this.Serialize(new InvokeMethodResp(req.GetSeq(), e.Exception, null));
						}
						catch (IOException ie)
						{
                            throw new SystemException("Exception serialization error", ie);
                        }
                    }
					, TaskContinuationOptions.OnlyOnFaulted);

					// Blocks the calling thread until the invocation ends. For a successful task
					// t.Wait returns at once. A cancelled task throws here, which reaches the
					// catch below and sends an error response.
					Task.WaitAny(t);
					if (!t.IsFaulted) t.Wait();
				}
				catch (Exception e)
				{
					// Also reached when OnInvocation throws before returning a task. The error
					// response is sent on a pool thread, and this thread waits for it.
					Task.Run(() =>
					{
						try
						{ 
						    this.Serialize(new InvokeMethodResp(req.GetSeq(), e, null));
					    }
						catch (IOException ie)
						{
							 throw new SystemException("Invocation error", ie);
       					}
				    }
					).Wait();
				}
			}
			else
			{
				// Any other message type, including null, is raised to the caller as a
				// DBridgeException.
				throw new DBridgeException("Unknown message: " + (msg == null ? "null" : msg.GetType().ToString()));
			}
		}

		/// <summary>
		/// With no cause given, pending calls fail with a connection-closed DBridgeException. The
		/// loop walks a copy because callMap is changed inside it, and any exception ends the loop
		/// without being reported.
		/// </summary>
		protected void CloseAllCalls(Exception e)
		{
			if (e == null)
			{
				e = new DBridgeException(DBridgeException.DB_CONNECTION_CLOSED);
			}

			callMapLock.EnterWriteLock();
			try
			{
				var enumerator = new List<KeyValuePair<int, TaskCompletionSource<Object>>>(callMap).GetEnumerator();
				while (enumerator.MoveNext())
				{
					TaskCompletionSource<Object> t = enumerator.Current.Value;
					callMap.Remove(enumerator.Current.Key);
					t.SetException(e);
				}
			}
			catch { }
			finally
			{
				callMapLock.ExitWriteLock();
			}
		}
	}
}
