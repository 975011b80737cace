/// <summary>
/// When damaged, assigns the current player a RepareGasTankTask; stunning it does nothing.
/// </summary>
public class GasTankBreakable : BreakableI, IDamagable
{
    public void Damage(int damage)
    {
        GameplayManager.Instance.Player.AsignTask(new RepareGasTankTask(), false);
    }

    public void Stun()
    {
    }
}
