/// <summary>
/// Define LB_Singleton pattern
/// </summary>
public class LB_Singleton<T>
{
    // An LB_Singleton pattern needs a static member to reach inside the class
    private static readonly T instance;

    // An LB_Singleton patterns needs an static constructor to create instance of
    // the singleton.
    static LB_Singleton()
    {
            // Needs T to have a public parameterless constructor, or the type initializer throws.
            instance = System.Activator.CreateInstance<T>();
    }

    // An LB_Singleton constructor must be private or protected.
    // This would prevent the users to reach the LB_Singleton's constructor
    private LB_Singleton()
    {
    }

    // With the help of this public static member, everybody will reach the
    // class's one instance and its methods.
    public static T Instance {
        get {
            return instance;
        }
    }
}
