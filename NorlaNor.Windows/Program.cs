#region

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using Unity;
using NorlaNor.Common;
using NorlaNor.Translation.MicrosoftTranslatorClient;
using NorlaNor.Windows.App;
using NorlaNor.Windows.App.Client;
using NorlaNor.Windows.App.Helpers;
using NorlaNor.Windows.Properties;
using NorlaNor.Windows.UI.Forms;
using NLog;
using Humanizer;

#endregion

namespace NorlaNor.Windows
{
	/// <summary>
	/// Entry point. It enforces a single running instance, shows a splash screen on its own thread
	/// while MainForm is built, then runs MainForm.
	/// </summary>
	static class Program
	{
		private static readonly Logger Log = LogManager.GetCurrentClassLogger();
		public static SplashForm splashForm = null;
		/// <summary>
		/// Signalled once the splash window handle exists. Invoke needs a handle, so every caller
		/// waits on this before closing the splash.
		/// </summary>
		private static readonly ManualResetEvent splashHandleCreated = new ManualResetEvent(false);

		#region Splash Ui Handlers
		/// <summary>
		/// The splash gets its own message loop, so it stays responsive while the main thread
		/// builds MainForm.
		/// </summary>
		private static ThreadStart splashUiStart = () =>
		{
			splashForm = new SplashForm();
			splashForm.HandleCreated += (sender, e) => splashHandleCreated.Set();
			Application.Run(splashForm);
		};
		/// <summary>
		/// Runs on the splash thread through Invoke. Closing the form ends that thread's
		/// Application.Run.
		/// </summary>
		private static MethodInvoker splashUiStop = () =>		
		{
			splashForm.Close();
		};
		#endregion Splash Ui Handlers

		#region Windows OS Functions

		[DllImport("user32.dll")]
		private static extern bool SetProcessDPIAware();

		[DllImport("user32.dll")]
		[return: MarshalAs(UnmanagedType.Bool)]
		private static extern bool SetForegroundWindow(IntPtr hWnd);

		/// <summary>
		/// Sets the specified window's show state.
		/// </summary>
		/// <param name="hWnd">Handle to the window.</param>
		/// <param name="nCmdShow">Specifies how the window is to be shown. </param>
		/// <returns></returns>
		[DllImport("user32.dll")]
		[return: MarshalAs(UnmanagedType.Bool)]
		private static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);

		#endregion

		[STAThread]
		private static int Main()
		{
			Log.Debug("");
			Log.Debug("==============================================================================================================================================================================");
			Log.Debug("Application started, checking if another instance is already running..");

			try
			{
				// A TimeoutException from here is treated as another instance already running.
				using (new SingleGlobalInstance(1000))
				{
					Log.Debug("Another instance not found, starting application.");

					LaunchApplication();
				}
			}
			catch (TimeoutException)
			{
				Log.Warn("Looks like another instance of application is running, exiting...");
				// An instance hidden to the tray has no main window handle, so activation fails
				// and the hotkey message is shown instead.
				bool activated = TryToActivateAnotherInstance();

				if (!activated)
					MessageBox.Show("Another instance of NorlaNor is already running.\r\nPress Ctrl+Alt+O to see it.", "NorlaNor", MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
			catch (Exception ex)
			{
				Log.Error("Exception occured: " + ex.Message);
				Log.Error(ex.StackTrace);
				// Any other startup failure ends the process with exit code -1.
				return -1;
			}
			Log.Debug("Application ended it's work normally.");
			return 0;
		}

		private static bool TryToActivateAnotherInstance()
		{
			try
			{
				Process current = Process.GetCurrentProcess();
				Process[] processes = Process.GetProcessesByName(current.ProcessName);
				if (processes.Length > 0)
				{
					foreach (Process process in processes)
					{
						// Processes are matched by name, and the current one is skipped. Only the
						// first with a main window is activated.
						if (process.Id != current.Id)
						{
							if (process.MainWindowHandle != IntPtr.Zero)
							{
								//Show the window of the other instance (SW_SHOWNORMAL) and bring it to front.
								ShowWindow(process.MainWindowHandle, 1);
								SetForegroundWindow(process.MainWindowHandle);
								return true;
							}
						}
					}
				}
				return false; 
			}
			catch (Exception ex)
			{
				Log.Error("Exception when trying to activate other instance: " + ex.Message);
				return false;
			}
		}

		/// <summary>
		/// Starts initial UI forms (splash form, then main form) and operates them.
		/// </summary>
		private static void LaunchApplication()
		{
			//For high-DPI (Hi resolution) disaplys turn off resize in bitmap engine (distorted images fix).
			//https://www.pinvoke.net/default.aspx/user32/SetProcessDPIAware.html
			if (Environment.OSVersion.Version.Major >= 6)
				SetProcessDPIAware();

			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);
			

			var splashThread = new Thread(splashUiStart);
			// WinForms UI threads must be STA.
			splashThread.SetApartmentState(ApartmentState.STA);
			splashThread.Start();

			//Update settings if some installation changed them. Should be before any settings calls.
			UpgradeSettingsIfNeeded();

			//Generate a Guid for new clients
			Guid parsedGuid;
			// Done before MainForm is created, because SendInitialEvents reads ClientGuid. A
			// missing or unparsable value is replaced and saved, so later starts keep it.
			if (String.IsNullOrWhiteSpace(Settings.Default.ClientGuid) || !Guid.TryParse(Settings.Default.ClientGuid, out parsedGuid))
			{
				Settings.Default.ClientGuid = Guid.NewGuid().ToString();
				Settings.Default.Save();
				Log.Warn("New client guid generated: " + Settings.Default.ClientGuid);
			}

			MainForm mainForm = null;
			try
			{
				mainForm = new MainForm();
			}
			catch (Exception ex)
			{
				// The splash thread keeps running until its form is closed, so it is closed here
				// before returning.
				splashHandleCreated.WaitOne();
				splashForm.Invoke(splashUiStop);
				splashForm = null;
				Log.Error("Can't start the app. Message=[{0}]. Stack trace={1}.", ex.Message, ex.StackTrace);
				MessageBox.Show("Can't start application: " + ex.Message, "NorlaNor Client", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
			// Closes the splash once the main form first appears.
			mainForm.Shown += mainForm_Shown;			
			//The main form may be shown already (Mono raises Shown at the first Show, before this handler is attached).
			if (mainForm.Visible)
				mainForm_Shown(mainForm, EventArgs.Empty);
			Application.Run(mainForm);
		}

		/// <summary>
		/// Settigs may not be physically moved between application updates, 
		/// so we use this method to explicitly migrate settings between versions.
		/// </summary>
		private static void UpgradeSettingsIfNeeded()
		{
			try
			{
				// CallUpgrade is cleared and saved after Upgrade, so later starts skip it. An
				// upgrade failure is only logged, and startup continues.
				if (Settings.Default.CallUpgrade)
				{
					Settings.Default.Upgrade();
					Settings.Default.CallUpgrade = false;
					Settings.Default.Save();
					Log.Debug("Settings were upgraded from previous version");
				}
			}
			catch (Exception ex)
			{
				Log.Error("Exception when trying to upgrade settings: " + ex.Message);
			}
		}

		/// <summary>
		/// Main form handler for Shown event. Removes splash form when main form loads.
		/// </summary>
		static void mainForm_Shown(object sender, EventArgs e)
		{
			// This can run twice: once directly and once from Shown. The null check makes the
			// second call do nothing.
			splashHandleCreated.WaitOne();
			if (splashForm == null)
				return;

			splashForm.Invoke(splashUiStop);			
			//splashForm dispose may (but may not) be called from stop method thus .Dispose after is safer
			splashForm.Dispose();
			splashForm = null;
		}
	}
}
