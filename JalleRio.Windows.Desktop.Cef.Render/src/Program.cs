/*
 * Runs as a CEF subprocess: loads the CefGlue runtime, hands control to CefRuntime.ExecuteProcess
 * with a WpfCefApp and returns its exit code. Exceptions thrown during startup, and any unhandled
 * ones later, go to ReportCrash, which sends them to Raygun.
 */
using System;
using JalleRio.Windows.Desktop.Utils.CEF;
using Xilium.CefGlue;

namespace JalleRio.Windows.Desktop.Cef.Render
{
	class Program
    {
        [STAThread]
        public static int Main(string[] args)
        {
			AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;

            // If loading or execution throws, exitCode keeps this 0, so a crash still exits with
            // 0.
            int exitCode = 0;
            try
            {
                CefRuntime.Load();

                var mainArgs = new CefMainArgs(args);
                var app = new WpfCefApp();
	            exitCode = CefRuntime.ExecuteProcess(mainArgs, app, IntPtr.Zero);
            }
            catch(Exception exception)
            {
                ReportCrash(exception);
            }

			return exitCode;
        }

	    private static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e) {
		    // ExceptionObject may not be an Exception; then null is reported.
		    ReportCrash(e.ExceptionObject as Exception);
	    }

        static void ReportCrash(Exception exception) {
            try
            {
				var raygun = new Mindscape.Raygun4Net.RaygunClient("RAYGUN_API_KEY");
                string jwtUserId = System.IO.File.ReadAllText(Models.FileConstants.DeviceIdFilePath);
                Guid testGuid;
                // If the newer file's text is not a GUID, the older file is read instead; if
                // either read throws, the empty catch drops the whole report.
                if (!Guid.TryParse(jwtUserId, out testGuid))
                {
                    jwtUserId = System.IO.File.ReadAllText(Models.FileConstants.DeviceIdOldFilePath);
                }

                // The user is only tagged when the text that was read parses as a GUID.
                if (Guid.TryParse(jwtUserId, out testGuid))
                {
                    raygun.UserInfo = new Mindscape.Raygun4Net.Messages.RaygunIdentifierMessage(jwtUserId);
                }
                // Every failure inside reporting is swallowed, so ReportCrash never throws out of
                // Main or the handler.
                raygun.Send(exception);
            }
            catch
            {
            }
        }
    }
}
