/*
 * Sends protobuf messages as HTTP POST calls, running one call at a time. CallAsync builds a
 * CallState and its request, and RunOrWait appends it to a queue guarded by sync. Only a call that
 * arrives when the queue is empty starts at once. Each call runs on a pool thread that races a
 * worker against a timeout thread and then reports through the callback. RunNext then drops the
 * finished head and starts the next queued call.
 */
#pragma warning disable 1591, 0612
#region Designer generated code

using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using pbd = global::Google.ProtocolBuffers.Descriptors;
using scg = global::System.Collections.Generic;
using System;
using System.Net;
using System.IO;
using System.Threading;
using System.ComponentModel;
				
public class ServiceClientBase<T> : ServiceClientBase where T: new ()
{
	public string ServiceName;
	public string Url;
	
	public ServiceClientBase ()
	{
		// Strips the suffix from the type argument's name, so a type named FilesServiceClient
		// gives the service name Files.
		ServiceName = typeof(T).Name.Replace ("ServiceClient", String.Empty);
	}
	
	public byte [] CallSync (string method, pb.IMessageLite data)
	{
		return CallSync (method, data.ToByteArray ());
	}
	
	public byte [] CallSync (string method, byte[] data)
	{
		return null;
	}
	
	public void CallAsync (string method, pb.IMessageLite data, object userState, SendOrPostCallback callback)
	{
		Trace ("CallAsync");
		
		var callState = new CallState () {
			Method = method,
			UserState = userState,
			Callback = callback,
			RequestData = data
		};
		
		try {
			WebRequest request = CreateRequest (callState.Method.ToString (), data);
			
			callState.Request = request;
			
			RunOrWait (callState);
		} catch (Exception e) {
			if (callState.Callback != null) {
				callState.Error = e;
				callState.Callback (callState);
			}
			// Request is set only after CreateRequest succeeded, so the call may already be
			// queued; RunNext then removes the queue head and starts whatever follows.
			if (callState.Request != null) {
				RunNext ();
			}
		}
	}
	
	WebRequest CreateRequest (string method, pb.IMessageLite data)
	{
		var url = String.Format ("http://{0}:{1}{2}/{3}/{4}", 
			ServerAddress, ServerPort, ApiVersion, ServiceName, method);

		var request = WebRequest.Create (new Uri (url));
		
		request.Method = "POST";
		request.ContentType = "application/x-google-protobuf";
		request.ContentLength = data.SerializedSize;
		request.Timeout = ServiceClientBase.Timeout;
		return request;
	}
	
	protected void Serialize (Stream output, pb.IMessageLite message, string method)
	{
		Trace ("Serialize");
		
		if (message != null) {
			message.WriteTo (output);
		}
	}
	
	protected virtual pb.IMessageLite Deserialize (Stream stream, string method)
	{
		// Subclasses override this to parse a response; otherwise the worker's general catch
		// stores this exception as the call's Error.
		throw new NotSupportedException ();
	}
	
	void RunOrWait (CallState callState)
	{
		Trace ("RunOrWait");
		
		bool runNow = false;
		
		// The queue head is the running call and stays there until RunNext removes it, so a count
		// of one means nothing else is in flight.
		lock (sync) {
			queue.Add (callState);
			
			if (queue.Count == 1) {
				runNow = true;
			}
		}
		
		if (runNow) {
			Run (callState);
		}
	}
	
	void Run (CallState callState)
	{
		Trace ("Run");
		
		ThreadPool.QueueUserWorkItem (new WaitCallback (RunTask), callState);		
	}
	
	void RunTask (object state)
	{
		Trace ("RunTask");
		
		var callState = state as CallState;
		
		// The worker and timeout threads both signal this handle, so WaitOne returns when the
		// first of them finishes; workCompleted tells which one it was.
		var ewh = new EventWaitHandle (false, EventResetMode.ManualReset);
		
		var workCompleted = false;
		
		var workThread = new Thread (delegate() {
			try {
				var request = callState.Request;
				
				using (var requestStream = request.GetRequestStream ()) {
					Trace ("Write");
					callState.RequestData.WriteTo (requestStream);
				}
				
				using (var response = request.GetResponse ()) {
					Trace ("Got Response");
					callState.Response = Deserialize (response.GetResponseStream (), callState.Method);
				}
			} catch (WebException wex) {
				Trace ("WebException " + wex);
				// ProtocolError means the server answered with an error status, so the call is
				// failed rather than cancelled; other failures count as cancelled.
				if (wex.Status == WebExceptionStatus.ProtocolError) {
					callState.Cancelled = false;
					callState.Error = wex;
				} else {
					callState.Cancelled = true;
					callState.Error = wex;
				}
			} catch (Exception ex) {
				Trace ("Exception " + ex);
				callState.Error = ex;
			} finally {
				workCompleted = true;
				ewh.Set ();
			}
		});
		
		var timeoutThread = new Thread (delegate() {
			Thread.Sleep (ServiceClientBase.Timeout);
			ewh.Set ();
		});

		workThread.Start ();
		timeoutThread.Start ();
		
		ewh.WaitOne ();
		
		if (workThread.IsAlive) {
			workThread.Abort ();
		}
		
		if (timeoutThread.IsAlive) {
			timeoutThread.Abort ();
		}
		
		// The timeout thread fired before the worker finished, so the call is reported as a
		// cancelled timeout.
		if (!workCompleted) {
			callState.Cancelled = true;
			callState.Error = new Exception ("Request timeout");
		}
		
		if (callState != null && callState.Callback != null) {
			Trace ("Callback");
			callState.Callback (callState);
		}
		
		RunNext ();
	}
	
	void RunNext ()
	{
		Trace ("RunNext");

		CallState callState = null;
		
		lock (sync) {
			if (queue.Count > 0) {
				queue.RemoveAt (0);
			}
			
			if (queue.Count > 0) {
				callState = queue [0];
			}
		}
		
		if (callState != null) {
			Run (callState);
		}
	}
}

public class CallState
{
	public object UserState { get; set; }
	
	public string Method { get; set; }
	
	public WebRequest Request { get; set; }

	public pb.IMessageLite Response { get; set; }
	
	public pb.IMessageLite RequestData { get; set; }
	
	public bool Cancelled { get; set; }
	
	public Exception Error { get; set; }
	
	public SendOrPostCallback Callback { get; set; }
}

public class CallCompletedEventArgs : AsyncCompletedEventArgs
{	
	public CallCompletedEventArgs (object response, Exception exception, bool cancelled, object userState) : base (exception, cancelled, userState)
	{
		// Result is filled only when the response implements IOperationResult; any other response,
		// including null, leaves it at its default.
		var operationResult = response as IOperationResult;
		
		if (operationResult != null) {
			Result = operationResult.Result;
		}
	}
	
	public Proto.Result Result { get; private set; }

	public virtual bool HasResponse {
		get { return false; }
	}
}
#endregion
namespace Proto.Files {
	public static class Sync {
		#region Static variables
		internal static readonly object Descriptor;
		#endregion
		/// <summary>
		/// Descriptor stays null, and RegisterAllExtensions adds nothing to the registry.
		/// </summary>
		static Sync() {
			Descriptor = null;
		}
		#region Extensions
		public static void RegisterAllExtensions(pb::ExtensionRegistry registry) {
		}
		#endregion
	}
}

#pragma warning restore 1591, 0612
