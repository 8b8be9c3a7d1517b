/*
 * Adds to IDisposable a read-only flag that reports disposal.
 */
using System;

namespace Alneren.XNA.Organization
{
    public interface IZXDisposable : IDisposable
    {
        bool IsDisposed { get; }
    }
}
