// Stand-in for the maker's host/child program library: the host side invokes entries of the
// child's app ("Namespace.Method", one line each) through the pipe named after the child's UUID;
// the child side (RunApp, arguments "-run {UUID}") reads them and calls that public method of its
// app on the thread that called RunApp.
using System;
using System.Diagnostics;
using System.IO;
using System.IO.Pipes;
using System.Threading;

namespace Company.Component.Share
{
    public class HostApplication
    {
        public static HostApplication Instance { get; } = new HostApplication();

        internal Subprocess Child { get; set; }

        /// <summary>
        /// Host side: calls the entry in the child started last; false when it can't be reached in 5 s.
        /// </summary>
        public bool Invoke(string entry)
        {
            try
            {
                using (var pipe = new NamedPipeClientStream(".", Child.UUID, PipeDirection.Out))
                {
                    pipe.Connect(5000);
                    using (var writer = new StreamWriter(pipe))
                        writer.WriteLine(entry);
                }
                return true;
            }
            catch (Exception ex) when (ex is IOException || ex is TimeoutException || ex is NullReferenceException)
            {
                Trace.WriteLine(ex);
                return false;
            }
        }

        /// <summary>
        /// Child side: serves the host's invocations of app for the life of the process.
        /// </summary>
        public void RunApp(object app, string[] args)
        {
            var uuid = args[Array.IndexOf(args, "-run") + 1];
            var context = SynchronizationContext.Current;
            new Thread(() =>
            {
                while (true)
                {
                    using (var pipe = new NamedPipeServerStream(uuid, PipeDirection.In))
                    {
                        pipe.WaitForConnection();
                        var entry = new StreamReader(pipe).ReadLine();
                        var method = entry == null ? null : app.GetType().GetMethod(entry.Substring(entry.LastIndexOf('.') + 1));
                        if (method == null) continue;
                        if (context == null) method.Invoke(app, null);
                        else context.Post(_ => method.Invoke(app, null), null);
                    }
                }
            }) { IsBackground = true, Name = "HostApplication" }.Start();
        }
    }
}
