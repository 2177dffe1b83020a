/// <summary>
/// Something observers can watch. Observers receive it as the first argument of OnNotify.
/// </summary>
public interface ISubject
{
}
