/// <summary>
/// Contract for objects that take numeric damage or get stunned.
/// </summary>
public interface IDamagable
{
    void Damage(int damage);
    void Stun();
}
