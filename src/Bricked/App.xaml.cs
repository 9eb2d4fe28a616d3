/*
 * Sets up the Silverlight application. The constructor hooks the startup, exit and
 * unhandled-exception handlers, and startup makes a new MainPage the root visual. When no debugger
 * is attached, unhandled exceptions are marked handled and then reported to the hosting web page.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace Bricked
{
    public partial class App : Application
    {

        public App()
        {
            this.Startup += this.Application_Startup;
            this.Exit += this.Application_Exit;
            this.UnhandledException += this.Application_UnhandledException;

            this.InitializeComponent();
        }

        private void Application_Startup(object sender, StartupEventArgs e)
        {
            this.RootVisual = new MainPage();
        }

        private void Application_Exit(object sender, EventArgs e)
        {

        }
        private void Application_UnhandledException(object sender, ApplicationUnhandledExceptionEventArgs e)
        {
            if (!System.Diagnostics.Debugger.IsAttached)
            {
                // Marking the exception handled keeps the plugin running. The report is queued on
                // the dispatcher rather than written inside the handler.
                e.Handled = true;
                Deployment.Current.Dispatcher.BeginInvoke(delegate { ReportErrorToDOM(e); });
            }
        }
        private void ReportErrorToDOM(ApplicationUnhandledExceptionEventArgs e)
        {
            try
            {
                string errorMsg = e.ExceptionObject.Message + e.ExceptionObject.StackTrace;
                // Double quotes become single quotes, and CRLF becomes a literal backslash-n, so
                // the text fits inside the double-quoted JavaScript string built below.
                errorMsg = errorMsg.Replace('"', '\'').Replace("\r\n", @"\n");
                // Eval throws a JavaScript Error in the browser page. Any failure while doing this
                // is swallowed by the empty catch.
                System.Windows.Browser.HtmlPage.Window.Eval("throw new Error(\"Unhandled Error in Silverlight Application " + errorMsg + "\");");
            }
            catch (Exception)
            {
            }
        }
    }
}
