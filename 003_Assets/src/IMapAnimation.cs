/// <summary>
/// Animation driver of a map object: started once, then updated every frame.
/// </summary>
public interface IMapAnimation
{
    void StartAnimation();

    void UpdateAnimation();
}
