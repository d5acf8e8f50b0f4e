using System;
using System.Runtime.Serialization;

namespace ILOG.Rules.ExecutionServer.Xu.Util
{
    /// <summary>
    /// Root pool exception.
    /// </summary>
    [Serializable]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class PoolException : Exception
    {
#region Constructors

        /// <summary>
        /// Constructor for serialization purpose.
        /// </summary>
        /// <param name="info">Serialisation info.</param>
        /// <param name="ctxt">Streaming context.</param>
        public PoolException(SerializationInfo info, StreamingContext ctxt)
            : base(info, ctxt)
        {
        }

        /// <summary>
        /// Constructor for message purpose.
        /// </summary>
        /// <param name="message">Exception message.</param>
        public PoolException(String message)
            : base(message)
        {
        }

#endregion
    }

    /// <summary>
    /// Exception thrown when the pool is already full.
    /// </summary>
    [Serializable]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class ExceedPoolSizeException : PoolException
    {
#region Constructors

        /// <summary>
        /// Constructor for serialization purpose.
        /// </summary>
        /// <param name="info">Serialisation info.</param>
        /// <param name="ctxt">Streaming context.</param>
        public ExceedPoolSizeException(SerializationInfo info, StreamingContext ctxt)
            : base(info, ctxt)
        {
        }

        /// <summary>
        /// Constructor for message purpose.
        /// </summary>
        /// <param name="message">Exception message.</param>
        public ExceedPoolSizeException(String message)
            : base(message)
        {
        }

#endregion
    }

    /// <summary>
    /// Exception thrown when the creation callback is not set.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class PoolResourceCreationException : PoolException
    {

#region Constructors

        /// <summary>
        /// Constructor.
        /// </summary>
        public PoolResourceCreationException()
            : base("Cannot create new resource: the creation callback is unset")
        {
        }

#endregion
    }

    /// <summary>
    /// Exception thrown when a client try to release an unknown object (to the
    /// pool).
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class UnknownPoolObjectException : PoolException
    {
#region Contructors


        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="value">Current object.</param>
        public UnknownPoolObjectException(Object value)
            : base("The object cannot be returned to the pool " + value)
        {
            // The rejected object is kept so a handler can inspect it through CurrentObject.
            currentObject = value;
        }
#endregion

        private object currentObject;

        /// <summary>
        /// Current current object.
        /// </summary>
        public Object CurrentObject
        {
            get { return currentObject; }
        }
    }
}
