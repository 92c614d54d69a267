/*
 * Plain data for one placed tower, filled from the Global tower tables by InitSprite and passed to
 * the Tower component's setState.
 */
namespace Game.Model
{
	public class TowerModel
	{
		public TowerModel ()
		{
		}

		public int level {
			get;
			set;
		}
		public float ShootWaitTime {
			get;
			set;
		}
		public int step {
			get;
			set;
		}
		public int state {
			get;
			set;
		}
		public int dame {
			get;
			set;
		}
		public float posX {
			get;
			set;
		}
		public int heath {
			get;
			set;
		}
		/// <summary>
		/// This value is refilled to heath by waitInt2, and initTowerSurvival sets it from a saved
		/// value.
		/// </summary>
		public int curHeath {
			get;
			set;
		}
		public float targetPosX {
			get;
			set;
		}
		public float targetPosY {
			get;
			set;
		}
	}
}
