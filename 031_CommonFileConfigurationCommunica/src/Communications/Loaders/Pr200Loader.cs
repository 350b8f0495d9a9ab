/*
 * Updates firmware by running the given file as an external updater, silent and bound to the
 * settings' serial port. UpdateFirmware runs it on a task under a ten-minute token. Progress lines
 * from stdout go to the caller's reporter, and any non-blank stderr line cancels the token, which
 * kills the process. The token source and reporter are instance fields shared with the output
 * handlers and cleared after each run, so an instance holds state for one update at a time.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Diagnostics;
using System.Runtime.Serialization;
using System.Text;
using CommonFileConfigurationCommunication.Communications.Loaders;
using Jalmenex.Common.Tools.Logging;

namespace CommonFileConfigurationCommunication.Communications.Loaders
{
	[DataContract(IsReference = true)]
	public class Pr200Loader : IFirmwareLoader
	{
		private static readonly Encoding LoaderEncoding = Encoding.UTF8;

		/// <summary>
		/// These are the characters of the UTF-8 byte-order mark. They are trimmed from output
		/// lines so that a preamble at the start of a stream neither breaks number parsing nor
		/// counts as error text.
		/// </summary>
		private static readonly char[] PreambuleChars = LoaderEncoding.GetChars(LoaderEncoding.GetPreamble());
		

		[DataMember]
		private SerialPortDeviceCommunicationSettings _settings;

		private CancellationTokenSource _tokenSource;
		private IProgress<int> _progress;

		private const string SilentAttribute = "/silent";
		private const string PortAttribute = "/portname:";
		private const string ProgressString = "progressValue=";
		private const string ProgressMaxValueString = "progressMaxValue=";
		
		
		public async Task<bool> UpdateFirmware(string filePath, IProgress<int> progress = null)
		{
			_tokenSource = new CancellationTokenSource(TimeSpan.FromMinutes(10));
			_progress = progress;

			try
			{
				// The result is true only if the updater exited with code zero and the token was
				// not cancelled by the timeout or by an error line.
				return
					await Task.Factory.StartNew(() => ProcessWriter(filePath), _tokenSource.Token)
					&& !_tokenSource.IsCancellationRequested;
			}
			catch (Exception ex)
			{
				JalmenexLogging.LogErrorException(typeof(Pr200Loader), nameof(UpdateFirmware), filePath, ex);
				return false;
			}
			finally
			{
				_tokenSource = null;
				_progress = null;
			}
		}


		public Pr200Loader(SerialPortDeviceCommunicationSettings settings)
		{
			_settings = settings;
		}
		
		
		public IDeviceCommunicationSettings CommunicationSettings
		{
			get { return _settings; }
			set
			{
				if (value is SerialPortDeviceCommunicationSettings settings)
				{
					_settings = settings;
				}
				else
				{
					// Only serial-port settings are accepted, and any other type throws. A null
					// value reaches GetType and throws NullReferenceException.
					throw new ArgumentException($@"{value.GetType().FullName} to {nameof(Pr200Loader)}.{nameof(_settings)}");
				}
			}
		}
		

		private bool ProcessWriter(string filePath)
		{
			var psi = new ProcessStartInfo
			{
				FileName = filePath,
				Arguments = $"{SilentAttribute} {PortAttribute}{_settings.SerialPort}",
				UseShellExecute = false,
				RedirectStandardError = true,
				StandardErrorEncoding = LoaderEncoding,
				StandardOutputEncoding = LoaderEncoding,
				RedirectStandardOutput = true
			};

			using (var process = new Process
			{
				StartInfo = psi
			})
			{
				process.ErrorDataReceived += ProcessOnErrorDataReceived;
				process.OutputDataReceived += ProcessOnOutputDataReceived;
				
				process.Start();

				// A timeout or an error line kills the updater, so WaitForExit returns.
				using (_tokenSource.Token.Register(() =>
				{
					try
					{
						if (!process.HasExited)
							process.Kill();
					}
					catch (Exception)
					{
						// The process may already have exited.
					}
				}))
				{
					process.BeginErrorReadLine();
					process.BeginOutputReadLine();
					process.WaitForExit();

					return process.ExitCode == 0;
				}
			}
		}

		private void ProcessOnOutputDataReceived(object sender, DataReceivedEventArgs e)
		{
			try
			{
				if (e?.Data != null && e.Data.StartsWith(ProgressString))
				{
					// For example, the line "progressValue=42" reports 42, taken after the first
					// '='. Lines starting with "progressMaxValue=" don't match and are ignored. A
					// non-numeric value throws and is logged, not propagated.
					_progress?.Report(int.Parse(e.Data
						.Substring(e.Data.IndexOf(@"=", StringComparison.Ordinal) + 1)
						.Trim(PreambuleChars)));
				}
			}
			catch (Exception ex)
			{
				JalmenexLogging.LogErrorException(typeof(Pr200Loader), nameof(UpdateFirmware), e?.Data, ex);
			}
		}

		private void ProcessOnErrorDataReceived(object sender, DataReceivedEventArgs e)
		{
			if (string.IsNullOrWhiteSpace(e?.Data?.Trim(PreambuleChars))) 
				return;

			// Any non-blank error line counts as failure. Cancelling fires the registered callback
			// that kills the process.
			_tokenSource.Cancel();
			JalmenexLogging.LogErrorMessage(typeof(Pr200Loader), nameof(UpdateFirmware), string.Empty, e.Data);
		}
	}
}
