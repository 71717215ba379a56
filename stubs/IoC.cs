// Stand-in for the XTU client SDK: IronCity.Common.IoC, the SDK's container.
using System;
using System.Collections.Generic;

namespace IronCity.Common
{
    public static class IoC
    {
        private static readonly Dictionary<Type, object> instances = new Dictionary<Type, object>();

        public static void Register<T>(T instance)
        {
            instances[typeof(T)] = instance;
        }

        public static T Resolve<T>()
        {
            return (T)instances[typeof(T)];
        }
    }
}
