/*
 * Keeps per-user string values as custom info of the application, behind SecureStorage's
 * asynchronous operations. Each operation is queued on the ExecutionQueue and builds a combined
 * key. It then performs the read or write on the captured SynchronizationContext with Send, which
 * blocks the queued work until it completes. An empty string marks an absent entry: removal writes
 * one, and reads treat it as missing.
 */
namespace MacCleaner2
{
    using McModel;
    using System.Threading;
    using System.Threading.Tasks;
    using Util;
    using Util.Net.Auth;
    using Util.Threading;

    internal sealed class SimpleSecureStorage : SecureStorage
    {
        private readonly MacCleaner2Application _application;
        private readonly SynchronizationContext _context;
        private readonly ExecutionQueue _executionQueue;

        /// <summary>
        /// Captures SynchronizationContext.Current, so construction must happen on a thread that
        /// has a context; otherwise the null check fails.
        /// </summary>
        public SimpleSecureStorage(MacCleaner2Application application) :
            this(application, SynchronizationContext.Current, ExecutionQueue.Create())
        {
        }

        public SimpleSecureStorage(MacCleaner2Application application, SynchronizationContext context, ExecutionQueue executionQueue)
        {
            Check.ArgumentNotNull(application, "application");
            Check.ArgumentNotNull(context, "context");
            Check.ArgumentNotNull(executionQueue, "executionQueue");

            _application = application;
            _context = context;
            _executionQueue = executionQueue;
        }

        protected override Task SetAsyncImpl(string userId, string key, string data, CancellationToken token)
        {
            return _executionQueue.StartTask(() =>
            {
                var actualKey = CreateKey(userId, key);
                WriteData(actualKey, data);
            }, token);
        }

        protected override Task RemoveAsyncImpl(string userId, string key, CancellationToken token)
        {
            return _executionQueue.StartTask(() =>
            {
                var actualKey = CreateKey(userId, key);
                // Writing empty marks the key absent for later reads instead of deleting it.
                WriteData(actualKey, string.Empty);
            }, token);
        }

        protected override Task<string> GetAsyncImpl(string userId, string key, CancellationToken token)
        {
            return _executionQueue.StartTask(() =>
            {
                string data;
                var actualKey = CreateKey(userId, key);
                // Fails when the stored value is empty, which includes removed keys and keys never
                // set.
                Check.OperationValid(this.TryReadData(actualKey, out data), "Key doesn't exists");
                return data;
            }, token);
        }

        protected override Task<bool> ContainsAsyncImpl(string userId, string key, CancellationToken token)
        {
            return _executionQueue.StartTask(() =>
            {
                var actualKey = CreateKey(userId, key);
                string data;
                return this.TryReadData(actualKey, out data);
            }, token);
        }

        private static string CreateKey(string userId, string key)
        {
            // For user "u1" and key "token" the stored key is "u1_token".
            return string.Format("{0}_{1}", userId, key);
        }

        private bool TryReadData(string key, out string value)
        {
            var defaultValue = string.Empty;
            var tmpValue = string.Empty;
            // Send runs the read synchronously on the captured context, so tmpValue is assigned
            // before the next line.
            _context.Send(() =>
            {
                tmpValue = _application.GetCustomInfo(key, defaultValue);
            });
            value = tmpValue;
            // Any non-empty value counts as present; a stored empty string reads as missing.
            return defaultValue != value;
        }

        private void WriteData(string key, string value)
        {
            _context.Send(() =>
            {
                _application.SetCustomInfo(key, value);
            });
        }
    }
}
