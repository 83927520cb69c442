/*
 * A class X declared as X : CSingleton<X> gets a single X, made by its parameterless constructor
 * on the first read of Instance and reused after that.
 */
namespace ZallaVexFramework.Singleton
{
    public class CSingleton<T> where T : CSingleton<T>, new()
    {
        private static T s_Instance;

        public static T Instance
        {
            get
            {
                if (s_Instance == null)
                {
                    s_Instance = new T();
                }
                return s_Instance;
            }
        }
    }
}
