/*
 * Runs one named public instance method of an object on its own thread and exposes the run as an
 * IAsyncResult. The constructor resolves the method by name and by the runtime types of the
 * arguments, and creates the thread unstarted, so the caller must start Thread. Start invokes the
 * method, records the result or error, signals the event and fires the callback. Finish may be
 * called only once; it waits for that signal and hands back either the result or the exception as
 * a plain object.
 */
using System;
using System.Threading;
using System.Reflection;
using System.Text;

namespace Rebex.Net
{
    internal class RebexAsyncResult : IAsyncResult
    {
        bool _closed;
        bool _completed;
        Exception _error;
        string _method;
        MethodInfo _methodInfo;
        object _obj;
        object[] _params;

        ManualResetEvent _resetEvent;

        object _result;
        object _stateObject;

        object _sync;
        Thread _thread;
        AsyncCallback _userCallback;

        public RebexAsyncResult(object obj, string method, AsyncCallback userCallback, object stateObject, params object[] parameters)
        {
            _result = null;
            _error = null;
            _thread = null;
            _resetEvent = new ManualResetEvent(false);
            _completed = false;
            _closed = false;
            _sync = new object();

            _obj = obj;
            _userCallback = userCallback;
            _stateObject = stateObject;
            _params = parameters;

            int i;
            // Each parameter must be non-null, since its GetType picks the overload; with no
            // parameters the lookup matches a parameterless method.
            Type[] types = new Type[_params.Length];

            for (i = 0; i < _params.Length; i++)
            {
                types[i] = _params[i].GetType();
            }

            _method = method;
            _methodInfo = _obj.GetType().GetMethod(_method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.InvokeMethod,
                null, types, null);

            // An unmatched name or signature fails here, before any thread exists.
            if (_methodInfo == null)
            {
                throw new NotSupportedException(Messages.GetString("InvalidAsyncCall"));
            }

            _thread = new Thread(new ThreadStart(Start));
        }

        public object Finish(object obj, string method)
        {
            if (_method != method || _obj != obj)
            {
                object[] args = { method };
                throw new ArgumentException(Messages.GetString("InvalidEndCall", args));
            }

            lock (_sync)
            {
                // The flag is tested and set under the lock, so of two concurrent Finish calls
                // only one passes; the other gets EndAlreadyCalled.
                if (_closed)
                {
                    object[] args = { method };
                    throw new InvalidOperationException(Messages.GetString("EndAlreadyCalled", args));
                }

                _closed = true;
            }

            // After the wait, the event is closed and the fields cleared, so AsyncWaitHandle and
            // AsyncState return null from then on.
            _resetEvent.WaitOne();
            _resetEvent.Close();
            _resetEvent = null;
            object result = _result;
            Exception exception = _error;
            _stateObject = null;
            _result = null;
            _params = null;
            _error = null;

            // An error is returned, not thrown; callers test whether the returned object is an
            // Exception.
            if (exception != null)
            {
                return exception;
            }

            return result;
        }

        void Start()
        {
            try
            {
                try
                {
                    _result = _methodInfo.Invoke(_obj, _params);
                }
                catch (TargetInvocationException exception)
                {
                    // Reflection wraps exceptions thrown by the target in
                    // TargetInvocationException, so the inner one is stored as the real error.
                    _error = exception.InnerException;
                }
                catch (Exception exception)
                {
                    _error = exception;
                }
            } 
            finally {
                AsyncCallback callback;

                lock (_sync)
                {
                    _completed = true;
                    _resetEvent.Set();

                    // Taking and clearing the callback inside the lock means it runs at most once.
                    // It is invoked after the lock is released, so IsCompleted readers are not
                    // held up while it runs.
                    callback = _userCallback;
                    _userCallback = null;
                }

                if (callback != null)
                {
                    callback(this);
                }
            }
        }

        public object AsyncState
        {
            get
            {
                return _stateObject;
            }
        }

        public WaitHandle AsyncWaitHandle
        {
            get
            {
                return _resetEvent;
            }
        }

        public bool CompletedSynchronously
        {
            get
            {
                // Always false because the work runs on the separate thread.
                return false;
            }
        }

        public bool IsCompleted
        {
            get
            {
                bool result;

                lock (_sync)
                {
                    result = _completed;
                }

                return result;
            }
        }

        public Thread Thread
        {
            get
            {
                return _thread;
            }
        }
    }
}
