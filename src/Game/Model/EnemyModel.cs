/*
 * Plain data for one spawned enemy: lane, type, speed, full and current health, and contact
 * damage, filled by InitSprite.initEnemy.
 */
namespace Game.Model
{
	public class EnemyModel
	{
		public EnemyModel ()
		{
		}

		public int step {
			get;
			set;
		}
		public int state {
			get;
			set;
		}
		public float speed {
			get;
			set;
		}
		public int heath {
			get;
			set;
		}
		public int curHeath {
			get;
			set;
		}
		public int dame {
			get;
			set;
		}
	}
}
