using System;

namespace Alneren.Collections
{
    /// <summary>
    /// Base for classes whose instances are created by type, through ActivateByType.
    /// </summary>
    public class CSuperAutoPool
    {
        /// <summary>
        /// The constructor of the given type that fits the arguments builds the instance.
        /// </summary>
        public static CSuperAutoPool ActivateByType(Type type, object[] arguments)
        {
            return (CSuperAutoPool)Activator.CreateInstance(type, arguments);
        }
    }
}
