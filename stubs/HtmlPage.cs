// Stand-in for the browser page that hosts the plug-in: its window runs scripts with Jint, and an
// uncaught script error goes to standard error, as a browser's console shows it.
using Jint;
using Jint.Runtime;

namespace System.Windows.Browser
{
    public static class HtmlPage
    {
        public static HtmlWindow Window { get; } = new HtmlWindow();
    }

    public class HtmlWindow
    {
        private readonly Engine engine = new Engine();

        public object Eval(string code)
        {
            try
            {
                return this.engine.Evaluate(code).ToObject();
            }
            catch (JavaScriptException exception)
            {
                Console.Error.WriteLine("Uncaught " + exception.Error);
                return null;
            }
        }
    }
}
