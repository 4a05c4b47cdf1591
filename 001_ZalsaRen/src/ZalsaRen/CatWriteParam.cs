/*
 * A lock-guarded first-in, first-out queue of byte arrays: Request appends an entry and signals
 * wup_event, and PumpRequest removes the oldest entry or returns null when the queue is empty.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace ZalsaRen
{
    internal class CatWriteParam
    {
        private List<byte[]>  DataList = new List<byte[]>();
        private object syncObject = new object();
        /// <summary>
        /// Starts signaled, so a first wait on it returns at once.
        /// </summary>
        public AutoResetEvent wup_event = new AutoResetEvent(true);
        public bool terminate;

        public void Request(byte[] data)
        {
            lock (syncObject)
            {
                DataList.Add(data);
            }
            wup_event.Set();
        }
        /// <summary>
        /// Logs the data, decoded as ASCII, to the console, then queues it like Request.
        /// </summary>
        public void Request2(byte[] data)
        {
            var sdata = System.Text.Encoding.ASCII.GetString(data);
            Console.WriteLine("Request2: {0}", sdata);
            Request(data);
        }
        public byte[] PumpRequest()
        {
            lock (syncObject)
            {
                if (DataList.Count == 0)
                {
                    return null;
                }
                var data = DataList[0];
                DataList.RemoveAt(0);

                return data;
            }
        }
    }
}
