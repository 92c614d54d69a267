/*
 * Groups a list of enemy models with a single time value.
 */
using System.Collections.Generic;
namespace Game.Model
{
	public class WaveModel
	{
		public WaveModel ()
		{
		}

		public List<EnemyModel> enemy {
			get;
			set;
		}
		public float time {
			get;
			set;
		}
	}
}
