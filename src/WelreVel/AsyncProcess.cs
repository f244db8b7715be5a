/*
 * Base class for long-running operations that a coroutine can yield. As an IEnumerator it reports
 * "not finished" until a subclass calls SetDone. Subclasses set the done flag, an error text, a
 * state label and a progress value through SetDone and UpdateState, and callers read them through
 * the public properties.
 */
using System;
using System.Collections;

namespace WelreVel
{
    /// <summary>
    /// 提供生成器（iterator）模式的异步操作基类。
    /// </summary>
    public abstract class AsyncProcess : IAsyncProcess, IEnumerator
    {
        private bool _isDone;
        private string _error;
        private float _progress;
        private string _state;

        /// <summary>
        /// 构造函数。
        /// </summary>
        protected AsyncProcess()
        {

        }

        /// <summary>
        /// Returns true while the operation is unfinished, so a coroutine yielding this object
        /// keeps waiting until SetDone sets _isDone.
        /// </summary>
        bool IEnumerator.MoveNext()
        {
            if (!_isDone) return true;

            return false;
        }

        void IEnumerator.Reset()
        {
            // The process cannot be restarted, so Reset is not supported.
            throw new NotSupportedException();
        }

        object IEnumerator.Current
        {
            get { return null; }
        }

        void IAsyncProcess.Abandon()
        {
            // Abandoning marks the operation finished, with the error text "abandon".
            SetDone("abandon");
        }

        /// <summary>
        /// 完成操作。
        /// </summary>
        protected void SetDone(string error)
        {
            _error = error;
            _isDone = true;
        }

        /// <summary>
        /// 更新状态和进度。
        /// </summary>
        protected void UpdateState(string state, float progress)
        {
            _state = state;
            _progress = progress;
        }

        /// <summary>
        /// 操作是否完成。
        /// </summary>
        public bool isDone
        {
            get { return _isDone; }
        }

        /// <summary>
        /// 获取操作执行的错误日志（如果错误存在）。
        /// </summary>
        public string error
        {
            get { return _error; }
        }


        public string state
        {
            get { return _state; }
        }

        public float progress
        {
            get { return _progress; }
        }
    }
}
