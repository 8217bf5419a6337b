/*
 * Accepts connections on a named pipe on a background thread and hands each connected pipe to the
 * OnConnected subscriber, which then owns it. One pipe instance exists at a time; after handing
 * one over, the loop creates the next. With no subscriber, the connection is disposed at once. The
 * name defaults to Rainbow unless the constructor is given another.
 */
using System;
using System.IO.Pipes;
using System.Threading;
using System.IO;
namespace LiveupdateLib
{
    class LiveupdateServer
    {
        public delegate void delegateConnected(NamedPipeServerStream pipeServer);

        public event delegateConnected OnConnected;
        
        public LiveupdateServer()
        {
            _Thread = new Thread(new ThreadStart(Run));
            _Thread.Start();
        }
        public LiveupdateServer(string pipename)
        {
            _Pipename = pipename;
            _Thread = new Thread(new ThreadStart(Run));
            _Thread.Start();
        }
        ~LiveupdateServer()
        {
            Close();
        }

        public void Close()
        {
            if (!_bClosed)
            {
            _Terminated = true;
            // Abort is used because _Terminated is read only between connections, and the loop may
            // be blocked in WaitForConnection.
            _Thread.Abort();
            _bClosed = true;
            }
        }

        void Run()
        {
           
            while (!_Terminated)
            {
                NamedPipeServerStream pipeServer = null;
                try
                {

                    pipeServer =
                            new NamedPipeServerStream(_Pipename, PipeDirection.InOut, 1, PipeTransmissionMode.Message);

                    pipeServer.WaitForConnection();

                    if (OnConnected != null)
                        OnConnected(pipeServer);
                    else
                        pipeServer.Dispose();
                }
                catch (System.IO.IOException e)
                {
                    // A failed wait leaves the pipe unowned; it is released so it can be recreated.
                    if (pipeServer != null && !pipeServer.IsConnected)
                        pipeServer.Dispose();
                    // An I/O failure pauses for a second before retrying; any other exception ends
                    // the loop and the thread.
                    Thread.Sleep(1000);
                }
                catch (Exception e)
                {
                    return;
                }
            }
        }
        bool _Terminated = false;
        bool _bClosed = false;
        string _Pipename = "Rainbow";
        Thread _Thread;
    }
}
