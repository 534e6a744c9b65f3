/*
 * Holds one result for callbacks: Resolve stores the value and runs the actions that Then queued,
 * and a Then after Resolve runs its action at once. Done rethrows an error already passed to
 * Reject, keeping its stack trace, and makes any later Reject rethrow as well.
 */
using System;
using System.Runtime.ExceptionServices;

namespace ZenFulcrum.EmbeddedBrowser.Promises {
    public class Promise<T> {
        private bool resolved;
        private T value;
        private Exception error;
        private Action<T> onResolve = delegate {};
        private Action<Exception> onReject = delegate {};

        public void Resolve(T value) {
            this.value = value;
            resolved = true;
            onResolve(value);
        }

        public void Reject(Exception error) {
            this.error = error;
            onReject(error);
        }

        public Promise<T> Then(Action<T> action) {
            if (resolved) action(value);
            else onResolve += action;
            return this;
        }

        public void Done() {
            if (error != null) ExceptionDispatchInfo.Throw(error);
            onReject += ExceptionDispatchInfo.Throw;
        }
    }
}
