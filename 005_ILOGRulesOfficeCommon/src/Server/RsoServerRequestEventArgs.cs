/*
 * Event data for a finished server request: the result, fixed at construction, and an aborted flag
 * that is exposed read-only.
 */
using System;

namespace ILOG.Rules.Office.Common.Server
{
    internal class RsoServerRequestEventArgs : EventArgs
    {
        private readonly RsoServerRequestResult _requestResult;
        private bool _requestAborted;

        public RsoServerRequestEventArgs(RsoServerRequestResult requestResult)
        {
            _requestResult = requestResult;
        }

        public RsoServerRequestResult RequestResult
        {
            get { return _requestResult; }
        }

        public bool RequestAborted {
            get {
                return _requestAborted;
            }
        }
    }
}
