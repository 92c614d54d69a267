/*
 * Marks a placement target; Tile reads isDefense to choose its highlight colour.
 */
using UnityEngine;

namespace Game.SpriteGame
{
    public class Target : MonoBehaviour
    {
        public bool isDefense = false;
    }
}
