/// <summary>
/// Declares Cooldown, the one method each implementing type must provide.
/// </summary>
public interface ICooldownable
{
    void Cooldown();
}
