/// <summary>
/// Lets a type receive a context of type T through Bind.
/// </summary>
public interface IDataBind<T>
{
    void Bind(T context);
}
