/*
 * Exposes a download as a readable stream. The constructor starts an asynchronous get with this
 * stream as its destination. WriteInternal is the producer side: it copies each incoming chunk
 * into a queued Block, waiting while 64 KB or more is still unread. Read is the consumer side: it
 * waits for data, then drains blocks in order. Finish runs when the transfer completes and sets
 * _finished, keeping any error. Close aborts the transfer and waits for Finish. The queue, the
 * byte count and the flags are shared across threads and only touched under _sync.
 */
using System;
using System.Collections;
using System.Threading;

namespace Rebex.Net
{
    /// <summary>
    /// Download stream for FTP.
    /// </summary>
	internal class FtpDownloadStream : FtpStream
    {
        /// <summary>
        /// Total unread bytes across all queued blocks. Read waits while it is zero, and
        /// WriteInternal waits while it is at least 64 KB.
        /// </summary>
        private int _length;
        /// <summary>
        /// FIFO of Block objects; the oldest partly read block is always at the head.
        /// </summary>
        private Queue _queue;

        // creates stream with download (server->client) background thread
        public FtpDownloadStream(Ftp ftp, bool disconnectOnClose, string remotePath) : base(ftp, disconnectOnClose)
        {
            _queue = new Queue();
            _length = 0;
            // Finish is the completion callback. Passing this makes the stream the target that the
            // download writes into.
            ftp.BeginGetFile(remotePath, this, new AsyncCallback(Finish), null);
            WaitForTransfer(FtpTransferState.Downloading);
        }

        public override void Close()
        {
            // Checking and setting the flag under the lock makes a second Close return at once; it
            // also makes WriteInternal stop waiting and drop further data.
            lock (_sync)
            {
                if (_closed) return;
                _closed = true;
            }

            // After the abort, the loop polls every millisecond until Finish sets _finished. A
            // _timeout of zero or less waits without limit.
            _ftp.Abort();
            ResetTimeout();
            while (true)
            {
                lock (_sync)
                {
                    if (_finished)
                        break;
                }
                if (_timeout > 0)
                {
                    if (Environment.TickCount - this._timerStart > _timeout)
                        throw new FtpException(Messages.GetString(typeof(FtpStrings), "Timeout"), FtpExceptionStatus.Timeout);
                }
                Thread.Sleep(1);

            }

            // The connection is torn down only when the stream was created to own it.
            if (_disconnectOnClose)
            {
                _ftp.Disconnect();
                _ftp.Dispose();
            }
            GC.SuppressFinalize(this);
            // An error saved by Finish surfaces here after cleanup, always wrapped in a new
            // FtpException. An FtpException is passed through its copy constructor; any other
            // error becomes the inner exception.
            if (_exception != null)
            {
                FtpException ftpex = _exception as FtpException;
                if (ftpex != null) throw new FtpException((FtpException)_exception);
                else throw new FtpException(_exception.Message, _exception);
            }
        }

        /// <summary>
        /// An OperationAborted error is the expected result of Close calling Abort, so it is not
        /// saved; instead a Flush is tried and its failure ignored. TransferStarted is also set,
        /// even when the transfer ended before any data arrived.
        /// </summary>
        private void Finish(IAsyncResult ar)
        {
            try
            {
                _ftp.EndGetFile(ar);
            }
            catch (FtpException ftpex)
            {
                if (ftpex.Status != FtpExceptionStatus.OperationAborted)
                    _exception = ftpex;
                else
                {
                    try
                    {
                        _ftp.Flush(1000);
                    }
                    catch { }
                }
            }
            catch (Exception ex) { _exception = ex;}

            lock (_sync)
            {
                _finished = true;
                TransferStarted = true;
            }
        }

        /// <summary>
        /// Example: with queued blocks of 100 and 50 bytes and count 120, the first block gives 100
        /// bytes and is dequeued. The second gives 20 and stays with 30 bytes left. The method
        /// returns 120, and _length drops from 150 to 30.
        /// </summary>
        public override int Read(byte[] buffer, int offset, int count)
        {
            if (buffer == null)
                throw new ArgumentNullException("buffer", Messages.GetString("ArgumentNullBuffer"));

            if (offset < 0)
                throw new ArgumentOutOfRangeException("offset");

            if (count < 0)
                throw new ArgumentOutOfRangeException("count");

            if (buffer.Length - offset < count)
                throw new ArgumentException(Messages.GetString("ArgumentInvalidOffset"));

            lock (_sync)
            {
                if (_closed)
                    throw new InvalidOperationException(Messages.GetString(typeof(FtpStrings), "StreamClosed"));
            }

            if (count == 0)
                return 0;

            ResetTimeout();

            while (true)
            {
                lock (_sync)
                {
                    // End of stream is reported only after every queued byte has been read, so
                    // data that arrived before the transfer finished is never lost.
                    if (_length == 0 && _finished)
                    {
                        // The saved error is thrown as is here, unlike Close, which wraps it.
                        if (_exception != null)
                            throw _exception;	// don't lose stream exception
                        else
                            return 0;	// signal EOF
                    }

                    if (_length > 0)
                        break;
                }
                CheckTimeout();
                Thread.Sleep(1);
            }

            // read
            int res = 0;
            int rl;
            Block block;
            lock (_sync)
            {
                while (true)
                {
                    block = (Block)_queue.Peek();
                    rl = block.Read(buffer, offset, count);
                    if (block.IsEmpty)
                        _queue.Dequeue();
                    res += rl;
                    offset += rl;
                    count -= rl;

                    // The loop ends when either the caller's buffer is full or the queue is empty,
                    // so a read can return fewer bytes than requested.
                    if (_queue.Count == 0 || count <= 0)
                        break;
                }
                _length -= res;

                return res;
            }
        }

        /// <summary>
        /// A single call may push _length past 64 KB, because the check happens before adding; the
        /// limit only blocks the next write.
        /// </summary>
        public override void WriteInternal(byte[] buffer, int offset, int count)
        {
            if (count == 0)
                return;

            while (true)
            {
                lock (_sync)
                {
                    // Once closed, incoming data is silently discarded so the producer is not
                    // blocked forever.
                    if (_closed)
                        return;

                    if (_length < 1024 * 64)
                        break;
                }
                Thread.Sleep(1);
            }

            lock (_sync)
            {
                // The data is copied because the caller may reuse its buffer after this returns.
                byte[] b = new byte[count];
                Array.Copy(buffer, offset, b, 0, count);

                Block block = new Block(b);
                _queue.Enqueue(block);
                _length += count;
            }
        }

        public override bool CanRead
        {
            get
            {
                return true;
            }
        }



        /// <summary>
        /// One received chunk plus a read cursor. _data is set to null when the last byte has been
        /// taken, and IsEmpty reports exactly that.
        /// </summary>
        private class Block
        {
            private byte[] _data;
            private int _length;
            private int _offset;

            public Block(byte[] data)
            {
                _data = data;
                _offset = 0;
                _length = _data.Length;
            }

            public int Read(byte[] data, int offset, int count)
            {
                // The copy is clamped to what remains, so a block never hands out more than it
                // holds.
                if (count > _length)
                    count = _length;

                Array.Copy(_data, _offset, data, offset, count);
                _offset += count;
                _length -= count;
                if (_length == 0)
                    _data = null;
                return count;
            }

            public bool IsEmpty
            {
                get
                {
                    return _data == null;
                }
            }
        }
    }
}
