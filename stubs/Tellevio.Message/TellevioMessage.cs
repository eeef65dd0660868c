// REPLACEMENT for the Tellevio message library, which lets two Tellevio programs talk to each
// other. Here the program waits on the local named pipe "Tellevio_" + TargateApplicationName for
// its partner; the partner connects to it as a client. Messages are text, one message a line.
using System;
using System.IO;
using System.IO.Pipes;
using System.Threading;

namespace Tellevio.Message
{
    public delegate void Delegate_MessageCallback(String msg);

    public interface ITellevioMessage
    {
        Delegate_MessageCallback ApplicationMessageCallback { get; }
        System.Windows.Forms.Form ApplicationForm { get; }
        System.Windows.Window ApplicationWPF { get; }
        String TargateApplicationName { get; }
    }

    public class TellevioMessage
    {
        public delegate void OnConnectedEventHandler();

        /// <summary>
        /// Raised on the UI thread when the partner program has connected.
        /// </summary>
        public event OnConnectedEventHandler Connected;

        private ITellevioMessage Application;
        private NamedPipeServerStream Pipe;
        private StreamWriter Writer;
        private volatile bool Stopped;

        public TellevioMessage(ITellevioMessage application)
        {
            Application = application;
            Thread listener = new Thread(Listen);
            listener.IsBackground = true;
            listener.Start();
        }

        /// <summary>
        /// Sends one message to the partner; without a partner the message is dropped.
        /// </summary>
        public void SendMessage(String msg)
        {
            try
            {
                StreamWriter writer = Writer;
                if (writer != null)
                {
                    writer.WriteLine(msg);
                }
            }
            catch (IOException)
            {
            }
        }

        public void Stop()
        {
            Stopped = true;
            if (Pipe != null)
            {
                Pipe.Dispose();
            }
        }

        /// <summary>
        /// Waits for the partner, hands each line it sends to the callback and, when the partner
        /// goes away, waits for it again until Stop.
        /// </summary>
        private void Listen()
        {
            try
            {
                while (!Stopped)
                {
                    using (Pipe = new NamedPipeServerStream("Tellevio_" + Application.TargateApplicationName, PipeDirection.InOut, 1))
                    {
                        Pipe.WaitForConnection();
                        StreamReader reader = new StreamReader(Pipe);
                        Writer = new StreamWriter(Pipe);
                        Writer.AutoFlush = true;
                        OnUIThread(() => { if (Connected != null) Connected(); });
                        String line;
                        while ((line = reader.ReadLine()) != null)
                        {
                            String msg = line;
                            OnUIThread(() => Application.ApplicationMessageCallback(msg));
                        }
                        Writer = null;
                    }
                }
            }
            catch (Exception ex) when (ex is IOException || ex is ObjectDisposedException)
            {
                // Stop closed the pipe.
            }
        }

        private void OnUIThread(Action action)
        {
            if (Application.ApplicationWPF != null)
            {
                Application.ApplicationWPF.Dispatcher.BeginInvoke(action);
            }
            else if (Application.ApplicationForm != null)
            {
                Application.ApplicationForm.BeginInvoke(action);
            }
        }
    }
}
