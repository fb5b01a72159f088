/*
 * Extension and static helpers that rewrite one axis of a Transform's world or local position or
 * scale, measure x or y gaps between transforms, and wrap PathologicalGames SpawnPool spawning and
 * despawning. Overloads that take no pool go through the spawnPool of the GameManager returned by
 * MarsSingelton, so that pool must be set up; the others use whichever pool the caller passes.
 */
using UnityEngine;
using PathologicalGames;

public static class CTransform
{
    // set transform value
    public static void SetY(this Transform transform, float y)
    {
        // Position is read and written as a whole Vector3 because changing a field of the returned
        // copy would not reach the transform; the other two axes are kept.
        Vector3 tmp = new Vector3(transform.position.x, y, transform.position.z);
        transform.position = tmp;
    }

    public static void SetX(this Transform transform, float x)
    {
        Vector3 tmp = new Vector3(x, transform.position.y, transform.position.z);
        transform.position = tmp;
    }

    public static void SetZ(this Transform transform, float z)
    {
        Vector3 tmp = new Vector3(transform.position.x, transform.position.y, z);
        transform.position = tmp;
    }

    public static void SetLocalY(this Transform transform, float y)
    {
        Vector3 tmp = new Vector3(transform.localPosition.x, y, transform.localPosition.z);
        transform.localPosition = tmp;
    }

    public static void MoveY(this Transform transform, float distance)
    {
        transform.position += new Vector3(0, distance, 0);
    }

    public static void MoveLocalY(this Transform transform, float distance)
    {
        transform.localPosition += new Vector3(0, distance, 0);
    }

    /// <summary>
    /// Works on a Vector3 variable passed by reference rather than on a Transform, replacing only
    /// its x.
    /// </summary>
    public static void SetPositionX(ref Vector3 pos, float x)
    {
        pos = new Vector3(x, pos.y, pos.z);
    }

    public static void MoveLocalX(this Transform transform, float x)
    {
        Vector3 tmp = new Vector3(transform.localPosition.x + x, transform.localPosition.y, transform.localPosition.z);
        transform.localPosition = tmp;
    }

    public static float XDistance(Transform l, Transform r)
    {
        float dis = (r.position.x - l.position.x);
        // Returns the size of the x gap: with l at x 3 and r at x 1, dis is -2 and 2 is returned.
        return dis >= 0 ? dis : -dis;
    }

    public static float XAbsoluteDistance(Transform l, Transform r)
    {
        float dis = (r.position.x - l.position.x);
        // Keeps the sign of r minus l, so with l at 3 and r at 1 the result is -2.
        return dis;
    }

    public static float GetXDistance(this Transform _transform, Transform Target)
    {
        float dis = (_transform.position.x - Target.transform.position.x);
        return (dis > 0.0f) ? dis : -dis;
    }

    public static void TranslateToX(this Transform _transform, float x)
    {
        _transform.position = new Vector3(x, _transform.position.y, _transform.position.z);
    }

    public static void TranslateTopoint(this Transform _transform, Transform _target)
    {
        _transform.position = _target.position;
    }

    public static float YDistance(Transform u, Transform b)
    {
        // The sign is dropped, so the order of u and b does not change the result.
        float dis = u.position.y - b.position.y;
        return dis >= 0 ? dis : -dis;
    }

    public static void SetLocalScaleX(this Transform myTrans, float targetXScale)
    {
        myTrans.localScale = new Vector3(targetXScale, myTrans.localScale.y, myTrans.localScale.z);
    }

    // Instantiate
    public static Transform Instantiate(SpawnPool _pool, Transform _object, Vector3 _position, Quaternion _rot)
    {
        Transform _item = null;
        // The pool places and rotates the item, and the caller receives whatever transform it
        // hands back.
        _item = _pool.Spawn(_object, _position, _rot);

        return _item;
    }

    public static Transform Instantiate(Transform _object, Vector3 _position, Quaternion _rot)
    {
        Transform _item = null;
        // Uses the GameManager singleton's spawnPool, which MarsSingelton finds in the scene or
        // creates on first access.
        _item = MarsSingelton<GameManager>.Instance.spawnPool.Spawn(_object, _position, _rot);

        return _item;
    }

    public static Transform Instantiate(SpawnPool _pool, string _name, Vector3 _position, Quaternion _rot)
    {
        Transform _item = null;
        _item = _pool.Spawn(_name, _position, _rot);

        return _item;
    }


    public static Transform Instantiate(SpawnPool _pool, Transform _object, Vector3 _position, Quaternion _rot, Transform _parent)
    {
        Transform _item = null;

        _item = _pool.Spawn(_object, _position, _rot, _parent);

        return _item;
    }

    public static Transform Instantiate(SpawnPool _pool, string _name, Vector3 _position, Quaternion _rot, Transform _parent)
    {
        Transform _item = null;

        _item = _pool.Spawn(_name, _position, _rot, _parent);

        return _item;
    }


    public static Transform Instantiate(SpawnPool _pool, Transform _object, Vector3 _position, Vector3 _angle)
    {
        Transform _item = null;

        // Spawns with no rotation, then applies the angles as world Euler angles in degrees on the
        // returned transform.
        _item = _pool.Spawn(_object, _position, Quaternion.identity);
        _item.eulerAngles = _angle;

        return _item;
    }

    public static Transform Instantiate(SpawnPool _pool, Transform _object, Vector3 _position, Vector3 _angle, Transform _parent)
    {
        Transform _item = null;

        _item = _pool.Spawn(_object, _position, Quaternion.identity, _parent);
        _item.eulerAngles = _angle;

        return _item;
    }


    public static Transform Instantiate(SpawnPool _pool, Transform _object)
    {
        Transform _item = null;

        _item = _pool.Spawn(_object);

        return _item;
    }

    public static void Destroy(SpawnPool _pool, Transform _item)
    {
        // Hands the item back to the given pool instead of destroying it.
        _pool.Despawn(_item);
    }

    public static bool Despawn(this Transform _transform)
    {
        // Only transforms the shared pool reports as spawned are despawned; anything else is left
        // alone and false is returned.
        if (MarsSingelton<GameManager>.Instance.spawnPool.IsSpawned(_transform))
        {
            MarsSingelton<GameManager>.Instance.spawnPool.Despawn(_transform);

            return true;
        }

        return false;
    }

    public static void SetChild(this Transform myTrans, Transform targetTrans)
    {
        // Parent is set first so the scale and position resets are relative to targetTrans,
        // leaving the child at its origin with unit scale; the layer is copied onto this
        // GameObject alone.
        myTrans.parent = targetTrans;
        myTrans.localScale = Vector3.one;
        myTrans.localPosition = Vector3.zero;
        myTrans.gameObject.layer = targetTrans.gameObject.layer;
    }

}
