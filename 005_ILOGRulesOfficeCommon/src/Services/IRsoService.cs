/*
 * A service that can be registered and disposed; RsoServiceCollection drives both calls.
 */
using System;

namespace ILOG.Rules.Office.Common.Services
{
    public interface IRsoService : IDisposable
    {
        void Register();
    }
}
