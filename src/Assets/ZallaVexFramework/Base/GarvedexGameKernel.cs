/*
 * Keeps one module per type: the first Get<T> creates it with new, stores it, then calls
 * Initialize if it implements IInitializeable, and later calls return that same object.
 */
using System;
using System.Collections.Generic;

namespace ZallaVexFramework.Base
{
    public interface IInitializeable
    {
        void Initialize();
        void UnInitialize();
    }

    // One module per type, made and initialized on first use.
    public static class GarvedexGameKernel
    {
        private static readonly Dictionary<Type, object> s_Modules = new Dictionary<Type, object>();

        public static T Get<T>() where T : class, new()
        {
            object module;
            if (!s_Modules.TryGetValue(typeof(T), out module))
            {
                module = new T();
                // The module is stored before Initialize runs, so a Get<T> of the same type from
                // inside Initialize returns this instance instead of creating a second one.
                s_Modules[typeof(T)] = module;
                IInitializeable initializeable = module as IInitializeable;
                if (initializeable != null)
                {
                    initializeable.Initialize();
                }
            }
            return (T)module;
        }
    }
}
