using System.Collections.Generic;
using UnityEngine;
using Game.SpriteGame;

/// <summary>
/// Queries over the active enemies under ObjectEnemyPooler and the active towers under
/// ObjectTowerPooler. A living enemy is one whose mSlotState is neither 3 nor 4.
/// </summary>
public class ValriroUtil
{
    static List<GameObject> getChildren(GameObject holder)
    {
        List<GameObject> list = new List<GameObject>();
        if (holder != null)
        {
            for (int i = 0; i < holder.transform.childCount; i++)
            {
                if (holder.transform.GetChild(i).gameObject.activeSelf)
                {
                    list.Add(holder.transform.GetChild(i).gameObject);
                }
            }
        }
        return list;
    }

    public static List<GameObject> getListEnemy()
    {
        return getChildren(GameObject.Find("ObjectEnemyPooler"));
    }

    public static GameObject getFistEnemy()
    {
        return getEnemyPos(0);
    }

    public static GameObject getEnemyPos(int i)
    {
        List<GameObject> list = getListEnemy();
        return i < list.Count ? list[i] : null;
    }

    /// <summary>
    /// The enemy of that lane nearest to pos, or null.
    /// </summary>
    public static GameObject getNearEnemy(int step, Vector2 pos)
    {
        GameObject near = null;
        foreach (GameObject go in getListEnemy())
        {
            if (go.GetComponent<Enemy>().mModel.step == step && (near == null
                || Vector2.Distance(go.transform.position, pos) < Vector2.Distance(near.transform.position, pos)))
            {
                near = go;
            }
        }
        return near;
    }

    public static List<GameObject> getListActive(List<GameObject> list)
    {
        return list.FindAll(go => go.activeSelf);
    }

    public static List<GameObject> getAllTower()
    {
        return getChildren(GameObject.Find("ObjectTowerPooler"));
    }

    public static List<GameObject> getListTower(int state)
    {
        return getAllTower().FindAll(go => go.GetComponent<Tower>().mTower.state == state);
    }

    /// <summary>
    /// That state's tower standing on the tile at pos, or null.
    /// </summary>
    public static GameObject getTowerWithPos(Vector2 pos, int state)
    {
        foreach (GameObject go in getListTower(state))
        {
            GameObject tile = go.GetComponent<Tower>().mTile;
            if (tile != null && Vector2.Distance(tile.transform.position, pos) < 0.01f)
            {
                return go;
            }
        }
        return null;
    }

    /// <summary>
    /// The object at pos; positions saved as text come back rounded, hence the tolerance.
    /// </summary>
    public static GameObject getObjWithPos(List<Transform> list, Vector2 pos)
    {
        foreach (Transform t in list)
        {
            if (Vector2.Distance(t.position, pos) < 0.01f)
            {
                return t.gameObject;
            }
        }
        return null;
    }

    /// <summary>
    /// A random active tower under holder, or null.
    /// </summary>
    public static GameObject shootTower(GameObject holder)
    {
        List<GameObject> list = getChildren(holder);
        return list.Count == 0 ? null : list[Random.Range(0, list.Count)];
    }

    /// <summary>
    /// True when a living enemy in that lane stands left of x.
    /// </summary>
    public static bool isShoot(GameObject holder, int step, float x)
    {
        foreach (GameObject go in getChildren(holder))
        {
            Enemy enemy = go.GetComponent<Enemy>();
            if (isLiving(enemy, step) && go.transform.position.x < x)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// True when a living enemy in that lane stands between x + range and x.
    /// </summary>
    public static bool isShootNear(int step, float x, float range)
    {
        foreach (GameObject go in getListEnemy())
        {
            Enemy enemy = go.GetComponent<Enemy>();
            if (isLiving(enemy, step) && go.transform.position.x <= x && go.transform.position.x >= x + range)
            {
                return true;
            }
        }
        return false;
    }

    static bool isLiving(Enemy enemy, int step)
    {
        return enemy.mModel.step == step && enemy.mSlotState != 3 && enemy.mSlotState != 4;
    }
}
