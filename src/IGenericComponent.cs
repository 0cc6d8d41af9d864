/// <summary>
/// Marks the components that managers collect; EventManager keys its listeners by such types.
/// </summary>
public interface IGenericComponent
{
}
