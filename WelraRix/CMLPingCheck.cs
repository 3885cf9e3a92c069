/*
 * Pings one IPv4 address on a timer and reduces the replies to an average round-trip time and a
 * failure count. Each timer tick fires CheckPingAddress, which pings asynchronously and enqueues
 * the round-trip milliseconds, or -1 on failure, into the current run's queue. A background thread
 * started by StartPing waits until the queue holds avgPingCount entries, drains that many, and
 * publishes the average and failure count into fields the getters read. Getters return real values
 * only between StartPing and StopPing; ClosePing and Dispose also release the timer.
 */
using System;
using System.Threading;
using System.Net.NetworkInformation;
using System.Net;
using System.Timers;
using System.Threading.Tasks;
using System.Collections.Concurrent;

namespace WelraRix
{    
    public class CMLPingCheck : IDisposable
    {
        #region Members
        private System.Timers.Timer pingTimer;
        private Thread ping_Thread = null;
        /// <summary>
        /// Number of replies per averaging window; with the defaults of 60 replies and a 15 ms
        /// interval, a window fills after roughly 0.9 s of ticks.
        /// </summary>
        private int avgPingCount = 60;
        private int replyTimeOut = 1000;
        private ConcurrentQueue<int> resPingtimeQueue;
        /// <summary>
        /// Written only by the worker thread after each window and read by the getters from other
        /// threads; both hold the last completed window, and 0 before the first one.
        /// </summary>
        private int pingFailCount = 0;
        private int curAvgPingTime = 0;
        private string pingDockIP = "127.0.0.1";
        /// <summary>
        /// Gates the worker loop and makes the getters report -1 or false while stopped.
        /// </summary>
        private bool isPingActived = false;
        // Track whether Dispose has been called.
        private bool isDisposed = false;
        #endregion

        #region Functions        
        public CMLPingCheck(string tarDockIP, int setAvgCount = 60, int setInterval = 15, int setReplyTimeOut = 1000)
        {
            pingDockIP = tarDockIP;
            avgPingCount = setAvgCount;
            replyTimeOut = setReplyTimeOut;
            resPingtimeQueue = new ConcurrentQueue<int>();
            // ping timer init
            pingTimer = new System.Timers.Timer();
            pingTimer.Elapsed += new ElapsedEventHandler(CheckPingAddress);
            pingTimer.AutoReset = true;
            // Timer intervals are in milliseconds, so the default of 15 starts a ping every 15 ms.
            pingTimer.Interval = setInterval;
        }
        // Leaving a finalizer allows cleanup to happen even if
        // the consumer forgets to call Dispose.
        ~CMLPingCheck()
        {
            Dispose(isDisposing: false);
        }
        public void Dispose()
        {
            Dispose(isDisposing: true);
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// Only an explicit Dispose call closes the ping and timer; the finalizer path just sets
        /// the flag.
        /// </summary>
        protected void Dispose(bool isDisposing)
        {
            // Check if this has already been called, and return if so.
            if (this.isDisposed)
            {
                return;
            }

            if (isDisposing)
            {
                // Disposing CMLPingCheck Object
                ClosePing();

            }

            // Set disposed to true.
            this.isDisposed = true;
        }

        public void StartPing()
        {
            Console.WriteLine("[INFO] Start ping to Dock IP : " + pingDockIP);
            // A new run starts from an empty window, with nothing kept from the last run.
            pingFailCount = 0;
            curAvgPingTime = 0;
            resPingtimeQueue = new ConcurrentQueue<int>();
            pingTimer.Start();
            isPingActived = true;
            ping_Thread = new Thread(PingProcess);
            ping_Thread.IsBackground = true;
            ping_Thread.Start();
        }

        public void StopPing()
        {
            Console.WriteLine("[INFO] Stop ping to Dock IP : " + pingDockIP);
            // Cleared before the thread and timer stop, so the loop exits at its next check and
            // the getters report stopped at once.
            isPingActived = false;
            if(ping_Thread != null && ping_Thread.IsAlive)
            {
                ping_Thread.Abort();
            }
            pingTimer.Stop();
        }

        public void ClosePing()
        {
            Console.WriteLine("[INFO] Close ping check process...");
            StopPing();
            if (pingTimer != null)
            {
                pingTimer.Close();
                pingTimer.Dispose();
            }
        }
        
        /// <summary>
        /// pingFailCount covers only the last completed window: with 60 per window and a threshold
        /// of 10, true once 10 or more of those 60 pings failed.
        /// </summary>
        public Boolean IsPingDisconnected(int failThreshold)
        {
            if (isPingActived)
            {
                return (pingFailCount >= failThreshold) ? true : false;
            }
            else
            {
                return false;
            }            
        }
        /// <summary>
        /// Also returns -1 while running if every ping in the last window failed, and 0 before the
        /// first window completes.
        /// </summary>
        public int GetAveragePingTime()
        {
            if(false == isPingActived)
            {
                return -1;
            }
            return curAvgPingTime;
        }
        public int GetAvgFailPingCount()
        {
            if (false == isPingActived)
            {
                return -1;
            }
            return pingFailCount;
        }

        public Boolean IsPingStarted()
        {
            return isPingActived;
        }

        #region Ping event func.

        private void PingProcess()
        {
            while(isPingActived)
            {
                // Ticks keep enqueuing while a window is drained, so the queue can exceed the
                // window size; the surplus stays for the next window.
                if (resPingtimeQueue.Count >= avgPingCount) // process to average ping time
                {
                    int avgPing = 0;
                    int failCount = 0;
                    int totalPingCount;
                    for (int ci = 0; ci < avgPingCount; ci++)
                    {
                        int tTime;
                        // A failed dequeue is counted like a -1 reply, so every window divides by
                        // the pings that actually answered.
                        if (false == resPingtimeQueue.TryDequeue(out tTime) || -1 == tTime) // ping check fail
                        {
                            failCount++;
                            continue;
                        }
                        avgPing += tTime;
                    }
                    totalPingCount = (avgPingCount - failCount);
                    // Integer division: 50 answers summing to 1012 ms with 10 failures gives 1012
                    // / 50 = 20; if all 60 failed, -1 avoids dividing by zero.
                    avgPing = (totalPingCount == 0) ? -1 : avgPing / totalPingCount;
                    pingFailCount = failCount;
                    curAvgPingTime = avgPing;
                    // Pauses after publishing a window; the 100 ms sleep below is the polling
                    // delay while the queue fills.
                    Thread.Sleep(800);
                }
                else
                {
                    Thread.Sleep(100);
                }
            }

            Console.WriteLine("Terminate the ping dock process!!, IP : " + pingDockIP);
        }

        /// <summary>
        /// Runs on a thread-pool thread for every tick and is not awaited by the timer. Pings can
        /// overlap and finish out of order, which the ConcurrentQueue tolerates. A reply goes to the
        /// queue of the run that sent it, so one still in flight at a restart is not counted.
        /// </summary>
        private async void CheckPingAddress(object sender, EventArgs e)
        {
            ConcurrentQueue<int> runQueue = resPingtimeQueue;
            PingReply result = await ByPingAsync(pingDockIP,replyTimeOut);
            int resTime = 0;
            // A null reply means ByPingAsync caught an exception, such as an unparsable address,
            // and is counted as a failure like a timeout.
            if (result != null && result.Status == IPStatus.Success)
            {
                resTime = (int)result.RoundtripTime;
            }
            else
            {
                resTime = -1;
            }
            // make queue for average ping time
            runQueue.Enqueue(resTime);
        }

        /// <summary>
        /// Never throws: any exception is written to the console and null is returned, and the Ping
        /// is disposed only after the awaited send completes.
        /// </summary>
        public static async Task<PingReply> ByPingAsync(string ipaddress, int pingTimeOut)
        {
            PingReply pReply = null;
            try
            {
                using (Ping tPingControl = new Ping())
                {
                    // Parse accepts only literal addresses, so a host name throws FormatException,
                    // which the general catch turns into a null reply.
                    IPAddress address = IPAddress.Parse(ipaddress);
                    pReply = await tPingControl.SendPingAsync(address, pingTimeOut);
                }
            }
            catch (PingException ex)
            {
                Console.WriteLine(ex.Message);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }

            return pReply;
        }
        #endregion
        
        #endregion
    }
}
