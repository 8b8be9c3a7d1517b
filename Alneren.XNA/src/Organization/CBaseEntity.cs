using System;
using System.Diagnostics;
using Alneren.Collections;

namespace Alneren.XNA.Organization
{
    public class CBaseEntity : CSuperAutoPool
    {
        public CBaseEntity()
        { }

        /// <summary>
        /// Builds an instance through the pool from the type that declares the calling method
        /// (a subclass's own factory), with no constructor arguments.
        /// </summary>
        protected static CBaseEntity Create()
        {
            StackTrace stack = new StackTrace();
            Type type = stack.GetFrame(1).GetMethod().DeclaringType;

            return (CBaseEntity)CSuperAutoPool.ActivateByType(type, new object[0]);
        }

        public virtual void Dispose()
        { }
    }
}
