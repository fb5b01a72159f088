/// <summary>
/// A subject whose state observers read and write.
/// </summary>
public interface ISubject
{
    object SubjuectState { get; set; }
}
