using System;
using System.Collections.Generic;

namespace PerfTuneCommon
{
    /// <summary>
    /// The application's container: one instance registered for each service type.
    /// </summary>
    public static class IoC
    {
        private static readonly Dictionary<Type, object> registrations = new Dictionary<Type, object>();

        #region Public Methods

        /// <summary>
        /// Registers the instance that <see cref="Resolve{T}"/> returns for <typeparamref name="T"/>, replacing any earlier one.
        /// </summary>
        public static void Register<T>(T instance)
        {
            registrations[typeof(T)] = instance;
        }

        /// <summary>
        /// Returns the instance registered for <typeparamref name="T"/>.
        /// </summary>
        public static T Resolve<T>()
        {
            return (T)registrations[typeof(T)];
        }

        #endregion
    }
}
