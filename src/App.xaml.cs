using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace DragDropGridToTreeView
{
    public partial class App : Application
    {

        /// <summary>
        /// Handlers are wired before InitializeComponent so none of these events is missed.
        /// </summary>
        public App()
        {
            this.Startup += this.Application_Startup;
            this.Exit += this.Application_Exit;
            this.UnhandledException += this.Application_UnhandledException;

            InitializeComponent();
        }

        private void Application_Startup(object sender, StartupEventArgs e)
        {
            this.RootVisual = new Page();
        }

        private void Application_Exit(object sender, EventArgs e)
        {

        }

        private void Application_UnhandledException(object sender, ApplicationUnhandledExceptionEventArgs e)
        {
            // If the app is running outside of the debugger then report the exception using
            // the browser's exception mechanism. On IE this will display it a yellow alert 
            // icon in the status bar and Firefox will display a script error.
            if (!System.Diagnostics.Debugger.IsAttached)
            {

                // NOTE: This will allow the application to continue running after an exception has been thrown
                // but not handled. 
                e.Handled = true;
                // Reporting is deferred to the dispatcher so it runs after this handler returns
                // rather than inside the failing call.
                Deployment.Current.Dispatcher.BeginInvoke(delegate { ReportErrorToDOM(e); });
            }
        }
        /// <summary>
        /// Raises a JavaScript Error in the hosting page carrying the message and stack trace; any
        /// failure while reporting is swallowed.
        /// </summary>
        private void ReportErrorToDOM(ApplicationUnhandledExceptionEventArgs e)
        {
            try
            {
                string errorMsg = e.ExceptionObject.Message + e.ExceptionObject.StackTrace;
                // Escapes backslashes first, swaps double quotes for single quotes and turns every
                // line-break form into a literal \n so the text fits inside the double-quoted
                // script string.
                errorMsg = errorMsg.Replace("\\", @"\\").Replace('"', '\'').Replace("\r\n", @"\n").Replace("\r", @"\n").Replace("\n", @"\n");

                System.Windows.Browser.HtmlPage.Window.Eval("throw new Error(\"Unhandled Error in Silverlight 2 Application " + errorMsg + "\");");
            }
            catch (System.Exception)
            {
            }
        }
    }
}
