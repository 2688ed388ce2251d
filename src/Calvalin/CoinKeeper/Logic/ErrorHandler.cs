using System;
using System.Net;
using System.Threading;

namespace Calvalin.CoinKeeper.Logic {
	/// <summary>
	/// Class that user to store errors
	/// </summary>
	public class ErrorHandler {
				
		WebClient uploader = new WebClient();

		string _appName;
		string _version;

		string _serverUrl = "http://errors.example/Error/Add";    

		IDeviceInfo _deviceInfo;

		IDeviceStorage _deviceStorage;

		public ErrorHandler() {
		}

		public void Init(string appName, string version, IDeviceInfo deviceInfo, IDeviceStorage iDeviceStorage, string serverUrl)
		{
			// Overrides the default server before the shared Init runs. That Init also uploads any
			// stored report, and the upload goes to this address.
			_serverUrl = serverUrl;
			Init(appName, version, deviceInfo, iDeviceStorage);
		}

		public void Init(string appName, string version, IDeviceInfo deviceInfo, IDeviceStorage iDeviceStorage) {

			_deviceStorage = iDeviceStorage;
			_appName = appName;
			_version = version;
			_deviceInfo = deviceInfo;

			AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(HandleUnhandledException);
			// Android-side unhandled exceptions end the process, so the report is saved and sent
			// before this handler returns.
			Android.Runtime.AndroidEnvironment.UnhandledExceptionRaiser += (sender, e) => {
				Console.WriteLine(e.Exception.Message);
				Console.WriteLine(e.Exception.StackTrace);
				this.Handle(e.Exception, false);
			};

			// A report saved by an earlier failed upload is retried once at startup; an empty
			// string means nothing is pending.
			string error = LoadError();
			if (!string.IsNullOrEmpty(error))
			{
				try
				{
					var bytes = DecodeFrom64(error);
					UploadErrorAsync(_serverUrl, bytes);
				}
				catch
				{
				}
			}
		}

		public void Handle(Exception ex, bool isAsync) {
			Send(ex, isAsync);
		}

		private void HandleUnhandledException(object sender, UnhandledExceptionEventArgs e) {
			Send(e.ExceptionObject as Exception, false);
		}

		private void Send(Exception ex, bool isAsync) {

			if (ex == null) {
				return;
			}
			var bytes = GenerateErrorRequest(ex);
			if (bytes != null) {
				if (isAsync) {
					UploadErrorAsync(_serverUrl, bytes);
				} else {
					UploadError(_serverUrl, bytes);
				}
			}
		}

		/// <summary>
		/// Any failure while building the report yields null, and Send then uploads nothing.
		/// </summary>
		private byte[] GenerateErrorRequest(Exception e) {
			try {
				var error = new ErrorRequest {
					AppName = _appName,
					Version = _version,
					OsVersion = _deviceInfo.OsVersion,
					DeviceModel = _deviceInfo.Model,
					CreateDate = DateTime.UtcNow,
					Name = e.Message,
					Trace = e.StackTrace
				};

				return error.ToByteArray();
			} catch {
				return null;
			}
		}
		/// <summary>
		/// Save error to file
		/// If error occured (ex. internet error ) error will be saved in app isolated storage
		/// </summary>
		/// <param name="bytes">error data</param>
		private void SaveError(byte[] bytes) {
			try {
                var encodedString = EncodeTo64(bytes);
                // Only one report is kept under the key "error"; each new save replaces the
                // previous one.
                _deviceStorage.Save(encodedString, "error");
			} catch {
			}
		}
		/// <summary>
		/// Delete error from file
		/// </summary>
		private void DeleteError() {
            // Overwrites with an empty string instead of removing, which LoadError treats as no
            // pending report.
            _deviceStorage.Save(string.Empty, "error");
		}
		/// <summary>
		/// Get error from file
		/// </summary>
		/// <returns>error from file</returns>
		private string LoadError() {
            return _deviceStorage.Load("error");
		}
		/// <summary>
		/// Upload error to web server.
		/// On upload error error will be saved to file
		/// </summary>
		/// <param name="site">web server where to upload error</param>
		/// <param name="error">error data</param>
		private void UploadError(string site, byte[] error) {			
			// The report is saved before sending and cleared only on success, so a failed upload
			// leaves it for the next Init. One upload runs at a time, as the client allows.
			lock (uploader) {
				SaveError(error);
				try
				{
					uploader.UploadData( site, error);
					DeleteError();
				}
				catch (Exception e)
				{
					Console.WriteLine( e.Message);
				}            
			}
		}
		private void UploadErrorAsync(string site, byte[] error) {
			// Runs the same save-then-upload sequence on a pool thread; the caller does not wait
			// and gets no result.
			ThreadPool.QueueUserWorkItem(state => this.UploadError(site,error));
		}
		private string EncodeTo64(byte[] bytes) {
			return Convert.ToBase64String(bytes);
		}

		private byte[] DecodeFrom64(string encodedData) {
			
			return Convert.FromBase64String(encodedData);
		}

	}
}
