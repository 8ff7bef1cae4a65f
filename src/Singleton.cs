/// <summary>
/// 单例实现模式
/// </summary>
/// <typeparam name="T"></typeparam>
public abstract class Singleton<T> where T : Singleton<T>, new()
{
    private static T _instance;

    public static T instance
    {
        get
        {
            // The first read of instance builds T with its parameterless constructor; every later
            // read returns that object.
            if (_instance == null)
            {
                _instance = new T();
            }

            return _instance;
        }
    }
}
