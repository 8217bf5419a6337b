/*
 * Client side of a two-pipe exchange with an update service. Commands go out over a client pipe,
 * and the service's progress notices come back on a pipe that this class serves. The constructor
 * connects the outgoing pipe and starts a listener thread that turns each incoming message into
 * one of the four events; Close and Dispose stop that thread. Scan fills a shared table of
 * fixed-width records, and the enumerator walks that table, so results are read with foreach after
 * Scan returns. Most command methods swallow every error, so a failed exchange shows up only as a
 * zero result or a short table.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using System.IO.Pipes;

namespace LiveupdateLib
{
    public class Liveupdate : IEnumerable, IDisposable
    {
        #region Event
        public delegate void delegateStart();
        public delegate void delegateEnd();
        public delegate void delegateInstall();
        public delegate void delegateFinish();

        public event delegateStart OnStart;
        public event delegateEnd OnEnd;
        public event delegateInstall OnInstall;
        public event delegateFinish OnFinish;
        #endregion

        NamedPipeClientStream _PipeClient;
        NamedPipeServerStream _PipeServer;
        /// <summary>
        /// Scan's results, keyed 0, 1, 2 and so on in arrival order. The enumerator looks entries
        /// up by these keys, so the keys must stay contiguous from 0.
        /// </summary>
        Dictionary<int,Dictionary<string,string>> _List;
        private bool disposed = false;
        /// <summary>
        /// Set by Close and read by the listener thread, which checks it only between connections.
        /// </summary>
        private bool _bTerminated = false;
        private bool _bClosed = false;

        Thread _Thread;
        public Liveupdate()
        {
            try
            {
                // The connection attempt is limited to two seconds and a failure is ignored;
                // CheckConnect tries again before each command.
                _PipeClient = new NamedPipeClientStream("Sunshine");
                _PipeClient.Connect(2000);
            }
            catch (Exception e)
            {
                //Unusual
            }
            _List = new Dictionary<int, Dictionary<string, string>>();
            _Thread = new Thread(new ThreadStart(() =>
            {

                while (!_bTerminated)//Listening until Close
                {
                    try
                    {
                        // Up to two instances of the listener pipe may exist. A fresh instance is
                        // made for every connection, and the using block disposes it when that
                        // connection ends.
                        _PipeServer =
                        new NamedPipeServerStream("Rainbow", PipeDirection.InOut, 2, PipeTransmissionMode.Message);

                        using (_PipeServer)
                        {
                            // Blocks until a peer connects. Close relies on this: it connects a
                            // throwaway client so the loop wakes, sees _bTerminated and returns.
                            _PipeServer.WaitForConnection();

                            if (_bTerminated)
                                return;
                            try
                            {
                                while (true)
                                {
                                    byte[] bBuffer = new byte[256];

                                    // In message mode each read returns at most one message, so a
                                    // command word shorter than 256 bytes arrives whole. A result
                                    // of 0 means the peer closed its end, which ends the inner
                                    // loop.
                                    int nReadCount = _PipeServer.Read(bBuffer, 0, bBuffer.Length);

                                    if (nReadCount > 0)
                                    {
                                        string sReceiveMessage = System.Text.Encoding.ASCII.GetString(bBuffer, 0, nReadCount);
                                        // The whole message must equal one of the four words
                                        // exactly; anything else is ignored. Handlers run on this
                                        // listener thread, not on the thread that created the
                                        // object.
                                        if (sReceiveMessage == "Start")//Start Again
                                        {
                                            if (OnStart != null)
                                                OnStart();
                                        }
                                        else if (sReceiveMessage == "Install")//Install
                                        {
                                            if (OnInstall != null)
                                                OnInstall();
                                        }
                                         else if (sReceiveMessage == "Finish")//Update Finish
                                        {
                                            if (OnFinish != null)
                                                OnFinish();
                                        }
                                        else if (sReceiveMessage == "End")//Close
                                        {
                                            if (OnEnd != null)
                                                OnEnd();
                                        }
                                    }
                                    else
                                        break;
                                }
                            }
                            catch (Exception e)
                            {
                            }

                            //Something Wrong ,Disconnect
                            _PipeServer.Disconnect();
                        }
                    }
                    catch (Exception e)
                    {
                        //Something Wrong, Pipe cant initial
                    }
                }



            }));
            _Thread.Start();
        }
        #region IDisposable member
        /// <summary>
        /// Runs the same cleanup as Dispose, including Close, when the object is collected without
        /// being disposed.
        /// </summary>
        ~Liveupdate()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The disposed flag makes repeat calls harmless. Close runs first so the listener is told
        /// to stop before the pipes are released.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                Close();
                _PipeClient.Close();
                if (_PipeServer != null)
                    _PipeServer.Dispose();

                disposed = true;
            }
        }
        #endregion

        /// <summary>
        /// Stopping takes two steps. The flag tells the listener to exit, and a short-lived
        /// connection to the listener pipe on the local machine unblocks WaitForConnection so the
        /// flag is actually read. _bClosed keeps a second call from repeating this.
        /// </summary>
        public void Close()
        {
           
            if (!_bClosed)
            {
                _bTerminated = true;
                
                NamedPipeClientStream wakeClient = new NamedPipeClientStream(".", "Rainbow");
                using (wakeClient)
                {
                    // No listener is waiting while the service is connected: the thread then
                    // returns once the service closes its end.
                    try
                    {
                        // A TimeoutException after two seconds is ignored, so Close returns even
                        // if nothing accepts the connection.
                        wakeClient.Connect(2000);
                    }
                    catch (TimeoutException)
                    {
                    }
                    wakeClient.Close();
                }
                
                _bClosed = true;
            }
        }
        #region IEnumerable member
        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// The enumerator shares _List itself, so it reflects the latest Scan and is affected if
        /// Scan runs again during a foreach.
        /// </summary>
        public LiveupdateEnum GetEnumerator()
        {
            return new LiveupdateEnum(_List);
        }
        #endregion
        #region 
        /// <summary>
        /// Matches LiveupdateServer's delegateConnected signature: it stores the handed-over pipe
        /// and reads from it on a new thread.
        /// </summary>
        void OnConnected(NamedPipeServerStream pipeServer)
        {
            _PipeServer = pipeServer;
            Thread runThread = new Thread(new ThreadStart(Run));
            runThread.Start();
        }
        /// <summary>
        /// Reconnects the command pipe if it is down, waiting up to three seconds. Only a timeout
        /// is swallowed; other exceptions reach the caller.
        /// </summary>
        private void CheckConnect()
        {
            try
            {
                if (!_PipeClient.IsConnected)
                    _PipeClient.Connect(3000);
            }
            catch (TimeoutException e)
            {
                //Server is not exist
            }
        }
        /// <summary>
        /// Run pipe server by important different(PipeClient now to PipeServer)
        /// This function is built to receive the message of update server(different PipeClient).
        /// e.g. Start,Install,Finish...
        /// </summary>
        void Run()
        {
            // Same read-and-dispatch loop as the constructor's listener, on the pipe stored by
            // OnConnected. It ends when a read returns 0 or throws, and the pipe is then
            // disconnected.
            try
            {
                while (true)
                {
                    byte[] bBuffer = new byte[256];

                    int nReadCount = _PipeServer.Read(bBuffer, 0, bBuffer.Length);

                    if (nReadCount > 0)
                    {
                        string sReceiveMessage = System.Text.Encoding.ASCII.GetString(bBuffer, 0, nReadCount);
                        if (sReceiveMessage == "Start")//Start Again
                        {
                            if (OnStart != null)
                                OnStart();
                        }
                        else if (sReceiveMessage == "Install")//Install
                        {
                            if (OnInstall != null)
                                OnInstall();
                        }
                        else if (sReceiveMessage == "Finish")//Update Finish
                        {
                            if (OnFinish != null)
                                OnFinish();
                        }
                        else if (sReceiveMessage == "End")//Close
                        {
                            if (OnEnd != null)
                                OnEnd();
                        }
                    }
                    else
                        break;
                }
            }
            catch (Exception e)
            {
            }
            //Something Wrong ,Disconnect
            _PipeServer.Disconnect();
        }
        #endregion
        #region Message
        /// <summary>
        /// Query whether we still have any updates.
        /// </summary>
        /// <returns>
        /// The status code replied by the update server, or 0 if no reply was read.
        /// </returns>
        public int UpdateRequired()
        {
            int nReturn = 0;
            try
            {
                CheckConnect();
                byte[] bSend = System.Text.Encoding.ASCII.GetBytes("Update required");
                _PipeClient.Write(bSend, 0, bSend.Length);


                bSend = new byte[8];
                int nReadCount = _PipeClient.Read(bSend, 0, bSend.Length);
                if (nReadCount > 0)
                {
                    // All 8 bytes are decoded, not just nReadCount, and parsed as a 16-bit
                    // integer. If that or any pipe step throws, nReturn stays 0, so 0 stands for
                    // both a zero reply and a failed exchange.
                    nReturn = Convert.ToInt16(System.Text.Encoding.ASCII.GetString(bSend));
                }
            }
            catch (Exception e)
            {
            }
            return nReturn;
        }
        /// <summary>
        /// Collect the information which would be updated
        /// If you want get data after you call Scan message
        /// just use for loop to collect.
        /// e.g.
        /// foreach(Dictionary&lt;string,string&gt; ts in l)
        /// {
        ///     Console.WriteLine("{0}",ts["Item"]);
        /// }
        /// </summary>
        public void Scan()
        {
            try
            {
                CheckConnect();
                byte[] bSend = System.Text.Encoding.ASCII.GetBytes("Scan");
                _PipeClient.Write(bSend, 0, bSend.Length);
                int nReadCount;
                byte[] bReply;
                int Count = 0;

                // Old results are dropped before reading, so after a failure the table holds only
                // the records read in this call.
                _List.Clear();
                while (true)
                {
                    bReply = new byte[988];
                    // Each read yields one record of up to 988 bytes. A 0-byte read throws, which
                    // ends the scan with the records collected so far.
                    nReadCount = _PipeClient.Read(bReply, 0, bReply.Length);
                    if (nReadCount <= 0)
                    {
                        throw new Exception();
                    }//Something Wrong
                    // The full buffer is decoded, so bytes past nReadCount stay zero and read as
                    // NUL characters.
                    string sRecord = System.Text.Encoding.ASCII.GetString(bReply);
                    // A record beginning with EOF marks the end of the list.
                    if (sRecord.Substring(0, 3) == "EOF")
                    {
                        break;
                    }
                    // Fields sit at fixed offsets: Item spans characters 37–86, CurrVer 87–116,
                    // OnlineVer 117–146 and WebPath 217–472. Other bytes are not read.
                    string Item = sRecord.Substring(37, 50);
                    string CurrVer = sRecord.Substring(87, 30);
                    string OnlineVer = sRecord.Substring(117, 30);
                    string WebPath = sRecord.Substring(217, 256);

                    Dictionary<string, string> newScan = new Dictionary<string, string>();

                    // Each field is cut at its first NUL. A field with no NUL makes IndexOf return
                    // -1, so Substring throws and the scan stops, keeping earlier records.
                    newScan.Add("Item", Item.Substring(0, Item.IndexOf('\0')));
                    newScan.Add("CurrVer", CurrVer.Substring(0, CurrVer.IndexOf('\0')));
                    newScan.Add("OnlineVer", OnlineVer.Substring(0, OnlineVer.IndexOf('\0')));
                    newScan.Add("WebPath", WebPath.Substring(0, WebPath.IndexOf('\0')));
                    // Count supplies contiguous keys from 0, which LiveupdateEnum depends on.
                    _List.Add(Count++, newScan);

                }
            }
            catch (Exception e)
            {
            }
        }
        /// <summary>
        /// Ask the update server to install all updates.
        /// </summary>
        public void TotalInstaller()
        {
            try
            {
                CheckConnect();
                byte[] bSend = System.Text.Encoding.ASCII.GetBytes("Total Installer");
                // No reply is read here, and any error from connecting or writing is swallowed.
                _PipeClient.Write(bSend, 0, bSend.Length);

            }
            catch (Exception e)
            {
            }
        }
        /// <summary>
        /// Ask the update server to install a single item.
        /// </summary>
        /// <param name="item"></param>
        public void Install(string item)
        {

            // Unlike the other commands, this method catches nothing, so connection and pipe
            // errors reach the caller.
            CheckConnect();
            byte[] bSend = System.Text.Encoding.ASCII.GetBytes("Install");
            _PipeClient.Write(bSend, 0, bSend.Length);
            bSend = new byte[128];
            // The service's first reply, up to 128 bytes, is read only as a pause before the item
            // name is sent; its content is not checked.
            int nReadCount = _PipeClient.Read(bSend, 0, bSend.Length);

            // The item name goes out as a separate ASCII message.
            bSend = System.Text.Encoding.ASCII.GetBytes(item);
            _PipeClient.Write(bSend, 0, bSend.Length);
        }
        #endregion
    }
}
