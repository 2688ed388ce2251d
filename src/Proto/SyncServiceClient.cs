/*
 * Client for a remote service using the event-based async pattern. Each operation has a pair of
 * Async overloads that pass a method name, the request, a user state and a completion callback to
 * the inherited CallAsync. A matching On…Completed handler then raises a typed event. Register,
 * RegisterAndroid, Login, LoginAndroid, RestorePassword, Sync and ChangeAccountInfo all follow
 * this shape. The Deserialize override turns a response stream into the typed message for a method
 * name, so every name passed to CallAsync needs a matching case there.
 */
using System;
using System.Threading;
using System.IO;
using Google.ProtocolBuffers;

namespace Proto
{
	public class SyncServiceClient : ServiceClientBase<SyncServiceClient>
	{
		/// <summary>
		/// Created lazily on the first RegisterAsync call and reused afterwards, so every Register
		/// call completes through the same OnRegisterCompleted handler.
		/// </summary>
		private System.Threading.SendOrPostCallback onRegisterCompletedDelegate;
		public event EventHandler<RegisterCompletedEventArgs> RegisterCompleted;
		private void OnRegisterCompleted(object state)
		{
			// With no subscribers, the completed result is dropped.
			if (this.RegisterCompleted != null)
			{
				// The state is read as a CallState. The response is cast with as, so a response of
				// another type reaches the event args as null, alongside Error, Cancelled and
				// UserState.
				var s = state as CallState;
				this.RegisterCompleted(this, new RegisterCompletedEventArgs(s.Response as global::Proto.LoginResult, s.Error, s.Cancelled, s.UserState));
			}
		}

		public void RegisterAsync(global::Proto.RegisterRequest request)
		{
			// Passes a null userState, so UserState in the completed event args is null.
			RegisterAsync(request, null);
		}
	
		public void RegisterAsync(global::Proto.RegisterRequest request, object userState)
		{
			if ((this.onRegisterCompletedDelegate == null))
			{
				this.onRegisterCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnRegisterCompleted);
			}
			// This name is matched case-insensitively in Deserialize, so it must lowercase to
			// "register" for the response to be parsed.
			this.CallAsync("Register", request, userState, this.onRegisterCompletedDelegate);
		}
	
		private System.Threading.SendOrPostCallback onRegisterAndroidCompletedDelegate;
		public event EventHandler<RegisterAndroidCompletedEventArgs> RegisterAndroidCompleted;
		/// <summary>
		/// Same dispatch as OnRegisterCompleted, but it raises RegisterAndroidCompleted with its
		/// own args type.
		/// </summary>
		private void OnRegisterAndroidCompleted(object state)
		{
			if (this.RegisterAndroidCompleted != null)
			{
				var s = state as CallState;
				this.RegisterAndroidCompleted(this, new RegisterAndroidCompletedEventArgs(s.Response as global::Proto.LoginResult, s.Error, s.Cancelled, s.UserState));
			}
		}

		public void RegisterAndroidAsync(global::Proto.RegisterRequest request)
		{
			RegisterAndroidAsync(request, null);
		}
	
		public void RegisterAndroidAsync(global::Proto.RegisterRequest request, object userState)
		{
			if ((this.onRegisterAndroidCompletedDelegate == null))
			{
				this.onRegisterAndroidCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnRegisterAndroidCompleted);
			}
			this.CallAsync("RegisterAndroid", request, userState, this.onRegisterAndroidCompletedDelegate);
		}
	
		private System.Threading.SendOrPostCallback onLoginCompletedDelegate;
		public event EventHandler<LoginCompletedEventArgs> LoginCompleted;
		private void OnLoginCompleted(object state)
		{
			if (this.LoginCompleted != null)
			{
				var s = state as CallState;
				this.LoginCompleted(this, new LoginCompletedEventArgs(s.Response as global::Proto.LoginResult, s.Error, s.Cancelled, s.UserState));
			}
		}

		public void LoginAsync(global::Proto.LoginRequest request)
		{
			LoginAsync(request, null);
		}
	
		public void LoginAsync(global::Proto.LoginRequest request, object userState)
		{
			if ((this.onLoginCompletedDelegate == null))
			{
				this.onLoginCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnLoginCompleted);
			}
			// Login and LoginAndroid take the same LoginRequest; only the method name sent through
			// CallAsync differs.
			this.CallAsync("Login", request, userState, this.onLoginCompletedDelegate);
		}
	
		private System.Threading.SendOrPostCallback onLoginAndroidCompletedDelegate;
		public event EventHandler<LoginAndroidCompletedEventArgs> LoginAndroidCompleted;
		private void OnLoginAndroidCompleted(object state)
		{
			if (this.LoginAndroidCompleted != null)
			{
				var s = state as CallState;
				this.LoginAndroidCompleted(this, new LoginAndroidCompletedEventArgs(s.Response as global::Proto.LoginResult, s.Error, s.Cancelled, s.UserState));
			}
		}

		public void LoginAndroidAsync(global::Proto.LoginRequest request)
		{
			LoginAndroidAsync(request, null);
		}
	
		public void LoginAndroidAsync(global::Proto.LoginRequest request, object userState)
		{
			if ((this.onLoginAndroidCompletedDelegate == null))
			{
				this.onLoginAndroidCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnLoginAndroidCompleted);
			}
			this.CallAsync("LoginAndroid", request, userState, this.onLoginAndroidCompletedDelegate);
		}
	
		private System.Threading.SendOrPostCallback onRestorePasswordCompletedDelegate;
		public event EventHandler<RestorePasswordCompletedEventArgs> RestorePasswordCompleted;
		private void OnRestorePasswordCompleted(object state)
		{
			if (this.RestorePasswordCompleted != null)
			{
				var s = state as CallState;
				// RestorePassword is the only operation here whose response is a RestoreResult.
				this.RestorePasswordCompleted(this, new RestorePasswordCompletedEventArgs(s.Response as global::Proto.RestoreResult, s.Error, s.Cancelled, s.UserState));
			}
		}

		public void RestorePasswordAsync(global::Proto.RestoreRequest request)
		{
			RestorePasswordAsync(request, null);
		}
	
		public void RestorePasswordAsync(global::Proto.RestoreRequest request, object userState)
		{
			if ((this.onRestorePasswordCompletedDelegate == null))
			{
				this.onRestorePasswordCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnRestorePasswordCompleted);
			}
			this.CallAsync("RestorePassword", request, userState, this.onRestorePasswordCompletedDelegate);
		}
	
		private System.Threading.SendOrPostCallback onSyncCompletedDelegate;
		public event EventHandler<SyncCompletedEventArgs> SyncCompleted;
		private void OnSyncCompleted(object state)
		{
			if (this.SyncCompleted != null)
			{
				var s = state as CallState;
				this.SyncCompleted(this, new SyncCompletedEventArgs(s.Response as global::Proto.SyncResult, s.Error, s.Cancelled, s.UserState));
			}
		}

		public void SyncAsync(global::Proto.SyncRequest request)
		{
			SyncAsync(request, null);
		}
	
		public void SyncAsync(global::Proto.SyncRequest request, object userState)
		{
			if ((this.onSyncCompletedDelegate == null))
			{
				this.onSyncCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSyncCompleted);
			}
			// Every Sync call reuses one cached callback, so results of overlapping calls all
			// arrive through SyncCompleted; they can be told apart by the userState passed here.
			this.CallAsync("Sync", request, userState, this.onSyncCompletedDelegate);
		}
	
		private System.Threading.SendOrPostCallback onChangeAccountInfoCompletedDelegate;
		public event EventHandler<ChangeAccountInfoCompletedEventArgs> ChangeAccountInfoCompleted;
		private void OnChangeAccountInfoCompleted(object state)
		{
			if (this.ChangeAccountInfoCompleted != null)
			{
				var s = state as CallState;
				// ChangeAccountInfo responds with a LoginResult, the same message type as the
				// register and login calls.
				this.ChangeAccountInfoCompleted(this, new ChangeAccountInfoCompletedEventArgs(s.Response as global::Proto.LoginResult, s.Error, s.Cancelled, s.UserState));
			}
		}

		public void ChangeAccountInfoAsync(global::Proto.ChangeAccountInfoRequest request)
		{
			ChangeAccountInfoAsync(request, null);
		}
	
		public void ChangeAccountInfoAsync(global::Proto.ChangeAccountInfoRequest request, object userState)
		{
			if ((this.onChangeAccountInfoCompletedDelegate == null))
			{
				this.onChangeAccountInfoCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnChangeAccountInfoCompleted);
			}
			this.CallAsync("ChangeAccountInfo", request, userState, this.onChangeAccountInfoCompletedDelegate);
		}

		protected override global::Google.ProtocolBuffers.IMessageLite Deserialize(System.IO.Stream input, string method)
		{
			// Lowercasing the name makes the match case-insensitive, so "Sync" and "sync" both
			// pick the SyncResult parser.
			switch ((method.ToLowerInvariant()))
			{
				case "register":
				// return LoginResult
				return global::Proto.LoginResult.ParseFrom(input);

				case "registerandroid":
				// return LoginResult
				return global::Proto.LoginResult.ParseFrom(input);

				case "login":
				// return LoginResult
				return global::Proto.LoginResult.ParseFrom(input);

				case "loginandroid":
				// return LoginResult
				return global::Proto.LoginResult.ParseFrom(input);

				case "restorepassword":
				// return RestoreResult
				return global::Proto.RestoreResult.ParseFrom(input);

				case "sync":
				// return SyncResult
				return global::Proto.SyncResult.ParseFrom(input);

				case "changeaccountinfo":
				// return LoginResult
				return global::Proto.LoginResult.ParseFrom(input);
			}
			// A method name with no case falls through to null instead of throwing, and the stream
			// is left unread.
			return null;
		}
	}
}
