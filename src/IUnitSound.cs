/*
 * Declares sound calls for die, run, idle, stop, shot and attack start or stop.
 */
namespace Mars
{
    public interface IUnitSound
    {
		void Die();

        void Run();

        void Idle();

        void Stop();

        void Shot();

        void StartAttack();

        void StopAttack();
    }
}
