/*
 * Any damage, whatever its amount, assigns the player a new electricity-repair task; stunning does
 * nothing.
 */
namespace Assets.Scripts
{
    public class EletricBreakable : BreakableI, IDamagable
    {
        public void Damage(int damage)
        {
            GameplayManager.Instance.Player.AsignTask(new RepareElectricityTask(), false);
        }

        public void Stun()
        {
        }
    }
}
