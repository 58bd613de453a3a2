// Stand-in for the browser plug-in: creates and starts the application, runs each input so that an
// exception escaping it goes to Application.UnhandledException, then runs the dispatcher's queue.
using System;
using System.Windows;

namespace Stubs
{
    public class Plugin
    {
        private Plugin(Application application)
        {
            this.Application = application;
        }

        public Application Application { get; }

        public static Plugin Start<TApplication>() where TApplication : Application, new()
        {
            var plugin = new Plugin(new TApplication());
            plugin.Run(plugin.Application.OnStartup);
            return plugin;
        }

        /// <summary>
        /// An exception that no UnhandledException handler marks handled ends the run with it.
        /// </summary>
        public void Run(Action input)
        {
            this.Guard(input);
            while (Deployment.Current.Dispatcher.queue.Count > 0)
            {
                this.Guard(Deployment.Current.Dispatcher.queue.Dequeue());
            }
        }

        public void Exit()
        {
            this.Run(this.Application.OnExit);
        }

        private void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception exception)
            {
                if (!this.Application.OnUnhandledException(exception))
                {
                    throw;
                }
            }
        }
    }
}
