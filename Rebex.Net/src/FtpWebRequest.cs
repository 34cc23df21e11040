using System;
using System.IO;
using System.Net;
using System.Threading;
using System.Runtime.CompilerServices;

namespace Rebex.Net
{
    /// <summary>
    /// Provides the <see cref="System.Net.WebRequest">WebRequest</see> with the ability to open download and upload streams from/to the FTP server (provide the downloaded/uploaded file).
    /// </summary>
    public class FtpWebRequest : WebRequest
    {
        FtpCommandSentEventHandler CommandSentDelegate;
        FtpResponseReadEventHandler ResponseReadDelegate;
        FtpStateChangedEventHandler StateChangedDelegate;
        FtpTransferProgressEventHandler TransferProgressDelegate;

        /// <summary>
        /// Occurs when command is successfully sent to a FTP server.
        /// </summary>
        public event FtpCommandSentEventHandler CommandSent
        {
            // Add and remove lock on this instance, the same lock Abort, the Begin methods and the
            // property setters use, so subscribing can briefly wait on them.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                CommandSentDelegate += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                CommandSentDelegate -= value;
            }
        }

        /// <summary>
        /// Occurs when any data is received from the server.
        /// </summary>
        public event FtpResponseReadEventHandler ResponseRead
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                ResponseReadDelegate += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                ResponseReadDelegate -= value;
            }
        }

        /// <summary>
        /// Occurs when the state of connection or data transfer is changed.
        /// </summary>
        public event FtpStateChangedEventHandler StateChanged
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                StateChangedDelegate += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                StateChangedDelegate -= value;
            }
        }

        /// <summary>
        /// Occurs when progress of upload/download is changed.
        /// </summary>
        public event FtpTransferProgressEventHandler TransferProgress
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                TransferProgressDelegate += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                TransferProgressDelegate -= value;
            }
        }

        enum FtpMethod { RETR, STOR }
        /// <summary>
        /// One shared creator built in the static constructor, so every call to Creator returns the
        /// same instance.
        /// </summary>
        static IWebRequestCreate _creator;

        RebexAsyncResult _asyncResult;
        string _contentType;
        NetworkCredential _credentials;
        Ftp _ftp;
        WebHeaderCollection _headers;
        FtpMethod _method;
        IWebProxy _proxy;
        int _timeout;
        Uri _uri;

        /// <summary>
        /// Turns a URI into a new FtpWebRequest, so Creator can be handed to WebRequest-style
        /// registration by URI prefix.
        /// </summary>
        class WebRequestCreator : IWebRequestCreate
        {
            public WebRequestCreator()
            {
            }

            public WebRequest Create(Uri uri)
            {
                return new FtpWebRequest(uri);
            }
        }

        static FtpWebRequest()
        {
            _creator = new WebRequestCreator();
        }

        /// <summary>
        /// Initializes new instance of the <see cref="Rebex.Net.FtpWebRequest" /> class with the specified <see cref="System.Uri">Uri</see>.
        /// </summary>
        /// <param name="uri">URI of downloaded/uploaded file.</param>
        /// <exception cref="System.ArgumentNullException"><paramref name="uri" /> is a null reference (<b>Nothing</b> in Visual Basic).</exception>
        internal FtpWebRequest(Uri uri)
        {
            // The proxy defaults to a plain FtpProxy, so ConnectAndLogin applies it unless the
            // caller swaps in an IWebProxy of another type.
            _proxy = new FtpProxy();
            _ftp = null;
            _asyncResult = null;

            // The proxy is assigned before the null check, but the object is never returned when
            // uri is null.
            if (uri == null)
            {
                throw new ArgumentNullException("uri");
            }

            _contentType = null;
            _credentials = null;
            _headers = new WebHeaderCollection();
            // Download is the default, so GetResponse works without setting Method first.
            _method = FtpMethod.RETR;
            _uri = uri;
            // Default timeout of 60000 ms, one minute; the Timeout setter's clamping does not run
            // here.
            _timeout = 60000;
        }

        /// <summary>
        /// The method will abort running asynchronous download or upload.
        /// </summary>
        public override void Abort()
        {
            // The session is taken out under the lock and aborted after it is released, so a slow
            // abort never holds the lock and a second Abort finds nothing to do.
            Ftp ftp = null;

            lock (this)
            {
                // Only a running asynchronous request can be aborted; a synchronous one leaves
                // _asyncResult null and returns here.
                if (_asyncResult == null)
                {
                    return;
                }

                if (_ftp == null)
                {
                    return;
                }

                ftp = _ftp;
                _ftp = null;
            }

            ftp.Abort();
        }

        /// <summary>
        /// <para>The method will initiate an asynchronous request for a FtpWebStream. This operation cannot be accomplished until the <see cref="System.Net.WebRequest">WebRequest</see> has been queried for a <see cref="System.IO.Stream">Stream</see> or associated <see cref="System.Net.WebResponse">WebResponse</see>.</para>
        /// <para>To complete an asynchronous request for a FtpWebStream, you can either block the calling thread or provide a callback method to switch control back to the main application thread.</para>
        /// <para>Note that the underlying FTP session is blocked until the stream is closed or garbage collected!</para>
        /// </summary>
        /// <param name="callback">The AsyncCallback delegate.</param>
        /// <param name="state">The state object for this request.</param>
        /// <returns>An IAsyncResult that references the asynchronous request for a FtpWebStream.</returns>
        /// <exception cref="System.InvalidOperationException">Another asynchronous operation is pending on this instance of the <see cref="Rebex.Net.FtpWebRequest">FtpWebRequest</see>.</exception>
        public override IAsyncResult BeginGetRequestStream(AsyncCallback callback, Object state)
        {
            // A request runs one operation at a time: any pending asynchronous call or live
            // session is refused.
            lock (this)
            {
                if (_asyncResult != null || _ftp != null)
                {
                    throw new InvalidOperationException(Messages.GetString(typeof(FtpStrings), "OperationPending"));
                }

                // Only an upload request may ask for a request stream; the message key is the same
                // in both Begin methods.
                if (_method != FtpMethod.STOR)
                {
                    throw new ProtocolViolationException(Messages.GetString(typeof(FtpStrings), "WebRequestInvalidVerbForUpload"));
                }
            }

            // The worker thread invokes the public GetRequestStream by reflection, so all work and
            // error wrapping happen there and surface through EndGetRequestStream.
            _asyncResult = new RebexAsyncResult(this, "GetRequestStream", callback, state);
            _asyncResult.Thread.Start();
            return _asyncResult;
        }

        /// <summary>
        /// <para>The method will initiate an asynchronous request for a FtpWebResponse. This operation cannot be accomplished until the <see cref="System.Net.WebRequest">WebRequest</see> has been queried for a <see cref="System.IO.Stream">Stream</see> or associated <see cref="System.Net.WebResponse">WebResponse</see>.</para>
        /// <para>To complete an asynchronous request for a FtpWebResponse, you can either block the calling thread or provide a callback method to switch control back to the main application thread.</para>
        /// </summary>
        /// <param name="callback">The AsyncCallback delegate.</param>
        /// <param name="state">The state object for this request.</param>
        /// <returns>An IAsyncResult that references the asynchronous request for a FtpWebResponse.</returns>
        /// <exception cref="System.InvalidOperationException">Another asynchronous operation is pending on this instance of the <see cref="Rebex.Net.FtpWebRequest">FtpWebRequest</see>.</exception>
        public override IAsyncResult BeginGetResponse(AsyncCallback callback, Object state)
        {
            // Same guard as BeginGetRequestStream, but only a download request may ask for a
            // response.
            lock (this)
            {
                if (_asyncResult != null || _ftp != null)
                {
                    throw new InvalidOperationException(Messages.GetString(typeof(FtpStrings), "OperationPending"));
                }

                if (_method != FtpMethod.RETR)
                {
                    throw new ProtocolViolationException(Messages.GetString(typeof(FtpStrings), "WebRequestInvalidVerbForUpload"));
                }
            }

            // The worker invokes the public GetResponse by name on its own thread.
            _asyncResult = new RebexAsyncResult(this, "GetResponse", callback, state);
            _asyncResult.Thread.Start();
            return _asyncResult;
        }

        /// <summary>
        /// Setters call this so properties cannot change while an asynchronous call is pending; a
        /// synchronous call in progress is not detected here.
        /// </summary>
        void CheckState()
        {
            lock (this)
            {
                if (_asyncResult != null)
                {
                    throw new InvalidOperationException(Messages.GetString(typeof(FtpStrings), "WebRequestOperationPending"));
                }
            }
        }

        void ConnectAndLogin()
        {
            // Timeout is applied only to synchronous requests; a background request keeps the
            // session's own timeout.
            if (_asyncResult == null)
            {
                _ftp.Timeout = Timeout;
            }

            // Only an FtpProxy is honoured; any other IWebProxy set through Proxy is ignored and
            // the connection goes direct.
            if (_proxy is FtpProxy)
            {
                _ftp.Proxy = (FtpProxy)_proxy;
            }

            _ftp.Connect(_uri.Host, _uri.Port);

            // Without credentials the session logs in anonymously with these fixed values.
            string userName = "anonymous";
            string password = "guest";

            if (_credentials != null)
            {
                userName = _credentials.UserName;
                password = _credentials.Password;
            }

            _ftp.Login(userName, password);
            // Binary mode is set for every transfer, so file bytes are passed unchanged.
            _ftp.SetTransferType(FtpTransferType.Binary);
        }

        /// <summary>
        /// <para>The method is called by an application to retrieve FtpWebStream returned by a previous call to <b>BeginGetRequestStream</b> and complete an asynchronous request for a stream.</para> 
        /// <para>The EndGetRequestStream method blocks until a pending asynchronous request for a stream completes. Call the EndGetResponse method to retrieve the <see cref="System.Net.WebResponse">WebResponse</see> associated with this stream.</para>
        /// </summary>
        /// <param name="asyncResult">The pending request for a stream.</param>
        /// <returns>A <see cref="System.IO.Stream">Stream</see> to use to write request data.</returns>
        /// <exception cref="System.ArgumentException"><i>asyncResult</i> was not returned by a previous call to the <see cref="Rebex.Net.FtpWebRequest.BeginGetRequestStream">BeginGetRequestStream</see> method in this instance of the <see cref="Rebex.Net.FtpWebRequest">FtpWebRequest</see>.</exception>
        /// <exception cref="System.InvalidOperationException">The EndGetRequestStream method was called previously.</exception>
        /// <exception cref="System.Net.WebException">The request failed or was aborted by the <see cref="Rebex.Net.FtpWebRequest.Abort">Abort</see> method. Inspect the Inner Exception property to find the original exception.</exception>
        public override Stream EndGetRequestStream(IAsyncResult asyncResult)
        {
            // The result must be the exact object this request returned from its Begin call; any
            // other object is rejected before waiting.
            RebexAsyncResult rebexAsyncResult = asyncResult as RebexAsyncResult;
            if (rebexAsyncResult == null || _asyncResult != rebexAsyncResult)
            {
                object[] args = { "GetRequestStream" };
                throw new ArgumentException(Messages.GetString("InvalidEndCall", args));
            }

            // Blocks until the worker finishes; a worker exception comes back as the result
            // object, not thrown.
            object result = rebexAsyncResult.Finish(this, "GetRequestStream");

            // The pending markers are cleared before any error is rethrown, so the request can be
            // started again even after a failure.
            lock (this)
            {
                _asyncResult = null;
                // Clearing _ftp drops only this request's reference; the session stays open inside
                // the returned stream.
                _ftp = null;
            }

            Exception exception = result as Exception;
            if (exception != null)
            {
                // Each failure becomes a WebException: a thread abort as RequestCanceled with
                // OperationAborted, an FtpException by its own mapping, anything else as
                // RequestCanceled with AsyncCallException.
                if (exception is ThreadAbortException)
                {
                    throw new WebException(Messages.GetString(typeof(FtpStrings), "OperationAborted"), exception, WebExceptionStatus.RequestCanceled, null);
                }
                else if (exception is FtpException)
                {
                    throw ((FtpException)exception).ToWebException();
                }
                throw new WebException(Messages.GetString("AsyncCallException"), exception, WebExceptionStatus.RequestCanceled, null);
            }

            return (FtpWebStream)result;
        }

        /// <summary>
        /// <para>The method is called by an application to retrieve FtpWebResponse returned by a previous call to <b>BeginGetResponse</b> and complete an asynchronous request for a response.</para>
        /// <para>The EndGetResponse method blocks until a pending asynchronous request for a response completes.</para> 
        /// </summary>
        /// <param name="asyncResult">The pending request for a response.</param>
        /// <returns>A <see cref="System.Net.WebResponse">WebResponse</see> that contains the response from the FTP server.</returns>
        /// <exception cref="System.ArgumentException"><i>asyncResult</i> was not returned by a previous call to the <see cref="Rebex.Net.FtpWebRequest.BeginGetResponse">BeginGetResponse</see> method in this instance of the <see cref="Rebex.Net.FtpWebRequest">FtpWebRequest</see>.</exception>
        /// <exception cref="System.InvalidOperationException">The EndGetResponse method was called previously.</exception>
        /// <exception cref="System.Net.WebException">The request failed or was aborted by the <see cref="Rebex.Net.FtpWebRequest.Abort">Abort</see> method. Inspect the Inner Exception property to find the original exception.</exception>
        public override WebResponse EndGetResponse(IAsyncResult asyncResult)
        {
            // Same handshake and cleanup as EndGetRequestStream, for the download side.
            RebexAsyncResult rebexAsyncResult = asyncResult as RebexAsyncResult;
            if (rebexAsyncResult == null || _asyncResult != rebexAsyncResult)
            {
                object[] args = { "GetResponse" };
                throw new ArgumentException(Messages.GetString("InvalidEndCall", args));
            }

            // Blocks until the worker finishes; an exception is returned as the result, not
            // thrown.
            object result = rebexAsyncResult.Finish(this, "GetResponse");

            lock (this)
            {
                _asyncResult = null;
                _ftp = null;
            }

            // Errors map the same way as in EndGetRequestStream.
            Exception exception = result as Exception;
            if (exception != null)
            {
                if (exception is ThreadAbortException)
                {
                    throw new WebException(Messages.GetString(typeof(FtpStrings), "OperationAborted"), exception, WebExceptionStatus.RequestCanceled, null);
                }
                else if (exception is FtpException)
                {
                    throw ((FtpException)exception).ToWebException();
                }
                throw new WebException(Messages.GetString("AsyncCallException"), exception, WebExceptionStatus.RequestCanceled, null);
            }

            return (FtpWebResponse)result;
        }

        /// <summary>
        /// The method will retrieve a <see cref="Rebex.Net.FtpWebStream">FtpWebStream</see> for writing request data.
        /// </summary>
        /// <returns>A <see cref="Rebex.Net.FtpWebStream">FtpWebStream</see> to use to write request data.</returns>
        /// <exception cref="System.InvalidOperationException">Another operation is active on this request.</exception>
        /// <exception cref="System.Net.WebException">If for any reason new request cannot be executed (for example could not connect to remote server), exception is thrown with <see cref="System.Net.WebException.Status">Status</see> <i>ConnectFailure</i>.</exception>
        /// <exception cref="System.Net.ProtocolViolationException"><i>Method</i> is set to an invalid value. This request was created by non-<i>STOR</i> method.</exception>
        public override Stream GetRequestStream()
        {
            // Guard and session creation share one lock, so two concurrent callers cannot both
            // create a session.
            lock (this)
            {
                // Only a live session blocks here, so this also runs on the worker thread started
                // by BeginGetRequestStream, where _asyncResult is already set.
                if (_ftp != null)
                {
                    throw new InvalidOperationException(Messages.GetString(typeof(FtpStrings), "OperationPending"));
                }

                if (_method != FtpMethod.STOR)
                {
                    throw new ProtocolViolationException(Messages.GetString(typeof(FtpStrings), "WebRequestInvalidVerbForUpload"));
                }

                _ftp = new Ftp();
                // The session's events are forwarded so subscribers to this request see them with
                // this request as sender.
                _ftp.ResponseRead += new FtpResponseReadEventHandler(OnResponseRead);
                _ftp.CommandSent += new FtpCommandSentEventHandler(OnCommandSent);
                _ftp.TransferProgress += new FtpTransferProgressEventHandler(OnTransferProgress);
                _ftp.StateChanged += new FtpStateChangedEventHandler(OnStateChanged);
            }

            FtpUploadStream stream = null;

            try
            {
                ConnectAndLogin();
                // The upload stream takes the URI path with query as the remote file name and
                // receives the session, which from here lives with the stream.
                stream = new FtpUploadStream(_ftp, true, _uri.PathAndQuery);
                return new FtpWebStream(stream);
            }
            catch (FtpException exception)
            {
                throw exception.ToWebException();
            }
            catch (Exception exception)
            {
                throw new WebException(exception.Message, exception, WebExceptionStatus.ConnectFailure, null);
            }
            finally
            {
                // A null stream means setup failed, so the session is disposed here; once the
                // stream exists it owns the session and must not be disposed.
                if (stream == null)
                {
                    lock (this)
                    {
                        // Abort may already have cleared _ftp, so it is checked again under the
                        // lock.
                        if (_ftp != null)
                        {
                            _ftp.Dispose();
                            _ftp = null;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The method will retrieve a <see cref="System.Net.WebResponse">WebResponse</see>.
        /// </summary>
        /// <returns>A <see cref="System.Net.WebResponse">WebResponse</see> that contains the response from the FTP server.</returns>
        /// <exception cref="System.InvalidOperationException">Another operation is active on this request.</exception>
        /// <exception cref="System.Net.WebException">If for any reason new request cannot be executed (for example could not connect to remote server), exception is thrown with <see cref="System.Net.WebException.Status">Status</see> <i>ConnectFailure</i>.</exception>
        /// <exception cref="System.Net.ProtocolViolationException"><i>Method</i> is set to an invalid value. This request was created by non-<i>RETR</i> methods.</exception>
        public override WebResponse GetResponse()
        {
            // Same guard as GetRequestStream, for download; on the worker thread _asyncResult is
            // already set and only _ftp is checked.
            lock (this)
            {
                if (_ftp != null)
                {
                    throw new InvalidOperationException(Messages.GetString(typeof(FtpStrings), "OperationPending"));
                }

                if (_method != FtpMethod.RETR)
                {
                    throw new ProtocolViolationException(Messages.GetString(typeof(FtpStrings), "WebRequestInvalidVerbForUpload"));
                }

                _ftp = new Ftp();
                _ftp.ResponseRead += new FtpResponseReadEventHandler(OnResponseRead);
                _ftp.CommandSent += new FtpCommandSentEventHandler(OnCommandSent);
                _ftp.TransferProgress += new FtpTransferProgressEventHandler(OnTransferProgress);
                _ftp.StateChanged += new FtpStateChangedEventHandler(OnStateChanged);
            }

            FtpDownloadStream stream = null;

            try
            {
                ConnectAndLogin();
                // The download stream owns the session once built; the response wraps it together
                // with the URI.
                stream = new FtpDownloadStream(_ftp, true, _uri.PathAndQuery);
                return new FtpWebResponse(new FtpWebStream(stream), _uri);
            }
            catch (FtpException exception)
            {
                throw exception.ToWebException();
            }
            catch (Exception exception)
            {
                throw new WebException(exception.Message, exception, WebExceptionStatus.ConnectFailure, null);
            }
            finally
            {
                // The session is disposed only when the stream was never created.
                if (stream == null)
                {
                    lock (this)
                    {
                        if (_ftp != null)
                        {
                            _ftp.Dispose();
                            _ftp = null;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Each handler reads its field twice, so a handler removed on another thread between the
        /// null check and the call may still be invoked.
        /// </summary>
        void OnCommandSent(object sender, FtpCommandSentEventArgs e)
        {
            if (CommandSentDelegate != null)
            {
                CommandSentDelegate(this, e);
            }
        }

        void OnResponseRead(object sender, FtpResponseReadEventArgs e)
        {
            if (ResponseReadDelegate != null)
            {
                ResponseReadDelegate(this, e);
            }
        }

        void OnStateChanged(object sender, FtpStateChangedEventArgs e)
        {
            if (StateChangedDelegate != null)
            {
                StateChangedDelegate(this, e);
            }
        }

        void OnTransferProgress(object sender, FtpTransferProgressEventArgs e)
        {
            if (TransferProgressDelegate != null)
            {
                TransferProgressDelegate(this, e);
            }
        }

        /// <summary>
        /// <para>This member is not supported.</para>
        /// </summary>
        /// <exception cref="System.NotSupportedException">Attempting to get or set the value always throws a <b>NotSupportedException</b>.</exception>
        public override long ContentLength
        {
            get
            {
                object[] args = { "ContentLength" };
                throw new NotSupportedException(Messages.GetString(typeof(FtpStrings), "WebRequestNotSupported", args));
            }
            set
            {
                object[] args = { "ContentLength" };
                throw new NotSupportedException(Messages.GetString(typeof(FtpStrings), "WebRequestNotSupported", args));
            }
        }

        /// <summary>
        /// This member is not used so it can be set to any value.
        /// </summary>
        public override string ContentType
        {
            get
            {
                return _contentType;
            }
            set
            {
                _contentType = value;
            }
        }

        /// <summary>
        /// The <see cref="System.Net.IWebRequestCreate">IWebRequestCreate</see> instance used to construct <see cref="Rebex.Net.FtpWebRequest">FtpWebRequest</see>.
        /// </summary>
        public static IWebRequestCreate Creator
        {
            get
            {
                return _creator;
            }
        }

        /// <summary>
        /// The credentials to authenticate the client.
        /// </summary>
        /// <exception cref="System.NotSupportedException">Value of a <b>set</b> accessor is any type except <see cref="System.Net.NetworkCredential">NetworkCredential</see>.</exception>
        public override ICredentials Credentials
        {
            get
            {
                return _credentials;
            }
            set
            {
                lock (this)
                {
                    // Only NetworkCredential is accepted, since ConnectAndLogin reads its UserName
                    // and Password; null resets to anonymous login.
                    if (value != null && !(value is NetworkCredential))
                    {
                        throw new NotSupportedException(Messages.GetString("ArgumentUnsupportedCredential"));
                    }

                    // The type is checked first, so an unsupported credential is reported even
                    // while a call is pending.
                    CheckState();
                    _credentials = (NetworkCredential)value;
                }
            }
        }

        /// <summary>
        /// Collection of header name/value pairs associated with the request.
        /// </summary>
        /// <exception cref="System.ArgumentNullException">Value of a <b>set</b> accessor is a null reference (<b>Nothing</b> in Visual Basic).</exception>
        public override WebHeaderCollection Headers
        {
            get
            {
                return _headers;
            }
            // The headers are stored but not read by the FTP transfer code.
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("value");
                }

                lock (this)
                {
                    CheckState();
                    _headers = value;
                }
            }
        }

        /// <summary>
        /// <para>The command to use for FTP request. The <b>Method</b> property is case insensitive.</para>
        /// <para>For production application you can use only those two methods. Download over FTP (<b>GET</b> or <b>RETR</b>) and upload over FTP (<b>PUT</b> or <b>STOR</b>).</para>
        /// <para>Those two methods are its HTTP equivalents. GET/RETR is used by default and you don't have to change the Method property when downloading file from FTP server.</para>
        /// <para>When using GET/RETR to download file <see cref="Rebex.Net.FtpWebRequest.GetResponse">GetResponse</see> method should be called. You can also call <see cref="Rebex.Net.FtpWebRequest.GetRequestStream">GetRequestStream</see> method, but it will cause exception to be thrown.</para>
        /// <para>When downloading file asynchonously call <see cref="Rebex.Net.FtpWebRequest.EndGetResponse">EndGetResponse</see> to retrieve <see cref="System.Net.WebResponse">WebResponse</see>.</para>
        /// <para>When using PUT/STOR to upload file <see cref="Rebex.Net.FtpWebRequest.GetRequestStream">GetRequestStream</see> method should be called, upload stream written and closed. You can also call <see cref="Rebex.Net.FtpWebRequest.GetResponse">GetResponse</see> method, but it will cause exception to be thrown.</para>
        /// <para>When uploading file asynchonously call <see cref="Rebex.Net.FtpWebRequest.EndGetRequestStream">EndGetRequestStream</see> to retrieve <see cref="Rebex.Net.FtpWebStream">FtpWebStream</see>, which is then used by the application to upload data. FTP session is running in background but is blocked until the stream is not closed.</para>
        /// </summary>
        /// <exception cref="System.ArgumentNullException">Value of a <b>set</b> accessor is a null reference (<b>Nothing</b> in Visual Basic).</exception>
        /// <exception cref="System.ArgumentException">Value of a <b>set</b> accessor is an invalid value (other than <b>GET</b>, <b>RETR</b>, <b>PUT</b> or <b>STOR</b>).</exception>
        public override string Method
        {
            get
            {
                // The enum name is already upper case, so the getter returns "RETR" or "STOR" even
                // if "GET" or "PUT" was set.
                return _method.ToString().ToUpper();
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("value");
                }

                lock (this)
                {
                    CheckState();
                    // The comparison is case-insensitive, using ToUpper under the current culture.
                    string method = value.ToUpper();
                    switch (method)
                    {
                        case "GET":
                        case "RETR":
                            _method = FtpMethod.RETR;
                            break;
                        case "PUT":
                        case "STOR":
                            _method = FtpMethod.STOR;
                            break;
                        default:
                            throw new ArgumentException(Messages.GetString(typeof(FtpStrings), "WebRequestInvalidMethod"), value);
                    }
                }
            }
        }

        /// <summary>
        /// <para>Gets or sets a value indicating whether to pre-authenticate the request.</para>
        /// <para>Preauthentication is not supported by the FTP protocol, the value is always false.</para>
        /// </summary>
        public override bool PreAuthenticate
        {
            get
            {
                return false;
            }
            set
            {
                // PreAuthenticate is not available in FTP protocol.
            }
        }

        /// <summary>
        /// Proxy info. Accepts <see cref="FtpProxy">FtpProxy</see>.
        /// </summary>
        /// <exception cref="System.ArgumentNullException">Value of a <b>set</b> accessor is a null reference (<b>Nothing</b> in Visual Basic).</exception>
        public override IWebProxy Proxy
        {
            get
            {
                return _proxy;
            }
            // Any non-null IWebProxy is stored, unlike Credentials; a type other than FtpProxy is
            // silently ignored at connect time.
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("value");
                }

                // No CheckState here, so the proxy can change while a call is pending and affects
                // the next connect.
                _proxy = value;
            }
        }

        /// <summary>
        /// The URI of the FTP file.
        /// </summary>
        public override Uri RequestUri
        {
            get
            {
                return _uri;
            }
        }

        /// <summary>
        /// This property is used to setup maximal idle time between two actions.
        /// </summary>
        /// <exception cref="System.ArgumentOutOfRangeException">Value of a <b>set</b> accessor is negative value lower than -1.</exception>
        public override int Timeout
        {
            get
            {
                return _timeout;
            }
            set
            {
                // -1 means no timeout; any value below -1 is rejected.
                if (value < -1)
                {
                    throw new ArgumentOutOfRangeException("value");
                }

                // 0 becomes -1 (no timeout) and 1 to 999 are raised to 1000, so 250 is stored as
                // 1000 and 5000 stays 5000.
                if (value < 1)
                    value = -1;
                else if (value < 1000)
                    value = 1000;

                _timeout = value;
            }
        }
    }
}
