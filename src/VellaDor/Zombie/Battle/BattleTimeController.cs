/*
 * Stores the battle speed, treats zero as stopped, raises OnBattleSpeedChanged on a change, and
 * registers itself in ServiceLocator.
 */
using VellaDor.Zombie.Battle;
using VellaDor.Utils;

namespace VellaDor.Zombie.Battle
{
	public class BattleTimeController : IBattleTimeController
	{
		public delegate void BattleSpeedChanged (float speed);

		public event BattleSpeedChanged OnBattleSpeedChanged;

		public bool IsStopped {
			get {
				return	_battleSpeed == 0;
			}
		}

		private float _battleSpeed;

		public float BattleSpeed {
			get {
				return _battleSpeed;
			}
			set {
				// Fires before the new value is stored, so handlers that read BattleSpeed still
				// see the old value.
				if(_battleSpeed != value){
					if( OnBattleSpeedChanged != null)
						OnBattleSpeedChanged(value);
				}
				_battleSpeed = value;
			}
		}

		[PostConstruct]
		public void PostInit ()
		{
			ServiceLocator.Set<IBattleTimeController>(this);
		}
	}
}
