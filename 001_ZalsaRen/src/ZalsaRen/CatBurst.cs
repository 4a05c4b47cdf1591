/*
 * Feeds a list of byte-array commands into a CatWriteParam queue, either one per CatSendNext call
 * or all at once as separate, concatenated or grouped requests. Setting CatList restarts the
 * position, and each bulk sender clears the list afterwards, so a list goes out only once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace ZalsaRen
{
    internal class CatBurst
    {
        /// <summary>
        /// Index of the next command for CatSendNext; the bulk senders advance it as well.
        /// </summary>
        private int _Next;

        private List<byte[]> _CatList;

        public List<byte[]> CatList
        {
            // Assigning a list, even the same one, restarts sending from its first entry.
            set { _CatList = value; _Next = 0; }
        }

        public void CatSendNext(CatWriteParam catWriteParam)
        {
            //モード指定する前に送信しようとして例外が発生した
            //postVisible時に設定していないのに（たぶん）送信しようとしていたので
            //めんどいので　nullだったら送信しないようにした。
            if (_CatList == null)
            {
                return;
            }

            // After the last entry, the next call clears the list, so a list of n entries needs n
            // + 1 calls before it is released.
            if (_Next < _CatList.Count)
            {
                catWriteParam.Request(_CatList[_Next]);
                _Next += 1;
            }
            else
            {
                _CatList = null;
            }
        }

        /// <summary>
        /// Queues each command as its own request; expects CatList to have been set.
        /// </summary>
        public void CatSendAll(CatWriteParam catWriteParam)
        {
            for (int i = 0; i < _CatList.Count; i++)
            {
                catWriteParam.Request(_CatList[i]);
                _Next += 1;
            }
            _CatList = null;
        }

        /// <summary>
        /// Concatenates all commands into one request; an empty list, or commands that are all
        /// empty, queue nothing.
        /// </summary>
        public void CatSendPacked(CatWriteParam catWriteParam)
        {
            MemoryStream ms = new MemoryStream();
            for (int i = 0; i < _CatList.Count; i++)
            {
                byte[] cmd = _CatList[i];
                ms.Write(cmd, 0, cmd.Length);
                _Next += 1;
            }
            if (ms.Length > 0)
            {
                catWriteParam.Request(ms.ToArray());
            }
            _CatList = null;
        }

        /// <summary>
        /// Sends groups of step commands, then any remainder: 5 commands with step 2 give requests
        /// of 2, 2 and 1. A step of zero or less never matches, so everything goes in one request
        /// at the end.
        /// </summary>
        public void CatSendStep(CatWriteParam catWriteParam,int step)
        {
            MemoryStream ms = new MemoryStream();
            int c = 0;
            for (int i = 0; i < _CatList.Count; i++)
            {
                byte[] cmd = _CatList[i];
                ms.Write(cmd, 0, cmd.Length);
                _Next += 1;
                c += 1;
                if (c == step)
                {
                    catWriteParam.Request(ms.ToArray());
                    c = 0;
                    ms.SetLength(0);
                }
            }
            if (ms.Length > 0)
            {
                catWriteParam.Request(ms.ToArray());
            }
            _CatList = null;
        }



        /// <summary>
        /// Writes the concatenated commands to file, or to first_cat.bin under VBX.App.Path when no
        /// file is given; the list and position are left unchanged, and write errors are ignored.
        /// </summary>
        public void DebugSave(string file=null)
        {
            MemoryStream ms = new MemoryStream();
            for (int i = 0; i < _CatList.Count; i++)
            {
                byte[] cmd = _CatList[i];
                ms.Write(cmd, 0, cmd.Length);
            }
            if (ms.Length > 0)
            {
                try
                {
                    if (file == null)
                    {
                        file = VBX.App.Path + "\\first_cat.bin";
                    }

                    using (var sw = new FileStream(file, FileMode.Create))
                    {
                        using (BinaryWriter bw = new BinaryWriter(sw))
                        {
                            bw.Write(ms.ToArray());
                        }
                    }
                }
                catch (Exception)
                {
                }
            }
        }

    }
}
