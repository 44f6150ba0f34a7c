/// <summary>
/// Anything that arrows, bullets, hits and spells can damage: monsters and towers.
/// </summary>
public interface IDamageble
{
    void TakeDamage(float damage);
    float GetCurrentHP();
}
