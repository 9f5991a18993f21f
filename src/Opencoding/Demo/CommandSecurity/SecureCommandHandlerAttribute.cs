namespace Opencoding.Demo.CommandSecurity
{
    using System;
    using UnityEngine;

    /// <summary>
    /// This attribute may be applied to command handler methods and properties to mark them as secure.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Property, AllowMultiple = false)]
    public class SecureCommandHandlerAttribute : Attribute
    {
        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="SecureCommandHandlerAttribute"/> class.
        /// </summary>
        public SecureCommandHandlerAttribute()
        {
        }

        #endregion
    }
}
