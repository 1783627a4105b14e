namespace Melvivex.Shadow
{
    using System;
    using System.Runtime.Serialization;
    using System.Security.Permissions;

    /// <summary>
    /// Indicates an exception occurred in a modular code base
    /// </summary>
    [Serializable]
    public class ModularityException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ModularityException"/> class.
        /// </summary>
        public ModularityException()
            : this(null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ModularityException"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        public ModularityException(string message)
            : this(null, message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ModularityException"/> class.
        /// </summary>
        /// <param name="message">An error message.</param>
        /// <param name="innerException">The innerException.</param>
        public ModularityException(string message, Exception innerException)
            : this(null, message, innerException)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ModularityException"/> class.
        /// </summary>
        /// <param name="moduleName">Name of the module.</param>
        /// <param name="message">The message.</param>
        public ModularityException(string moduleName, string message)
            : this(moduleName, message, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ModularityException"/> class.
        /// </summary>
        /// <param name="moduleName">Name of the module that caused the exception.</param>
        /// <param name="message">An error message.</param>
        /// <param name="innerException">The innerException.</param>
        public ModularityException(string moduleName, string message, Exception innerException)
            : base(message, innerException)
        {
            // ModuleName may be null; every shorter constructor passes null for it.
            this.ModuleName = moduleName;
        }

        /// <summary>
        /// Gets or sets the name of the module that caused the exception.
        /// </summary>
        /// <value>
        /// The name of the module.
        /// </value>
        public string ModuleName { get; set; }

        /// <summary>
        /// Sets the object data.
        /// </summary>
        /// <param name="info">The serialization info</param>
        /// <param name="context">The stream context.</param>
        [SecurityPermission(SecurityAction.Demand, Flags = SecurityPermissionFlag.SerializationFormatter)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            // The name is written so that it survives serialization across boundaries.
            info.AddValue("ModuleName", this.ModuleName);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ModularityException"/> class.
        /// </summary>
        /// <param name="info">The serialization info</param>
        /// <param name="context">The stream context.</param>
        protected ModularityException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // Reads back the value written by GetObjectData; null if it was stored as null.
            this.ModuleName = info.GetValue("ModuleName", typeof(string)) as string;
        }
    }
}
