/// <summary>
/// Base for engine game objects. Both constructors go through LB_BaseObject, so each object gets an
/// id when built, and every lifecycle hook is an empty virtual that subclasses override as needed.
/// </summary>
public class LB_BaseGameObject : LB_BaseObject, LB_IBaseGameObjectFunctionality
{
    public LB_BaseGameObject()
        : base()
    {
    }

    public LB_BaseGameObject(string name)
        : base(name)
    {
    }

    public virtual void LB_Awake()
    {
    }

    public virtual void LB_Start()
    {
    }

    public virtual void LB_Init(params object[] initializerList)
    {
    }

    public virtual void LB_Update()
    {
    }

    public virtual void LB_FixedUpdate()
    {
    }

    public virtual void LB_OnDestroy()
    {
    }
}
