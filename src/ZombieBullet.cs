/*
 * LastBoss2's shot: an enemy attack that flies straight along the direction it is given at
 * move_speed, without steering, until it touches the tank (whose trigger applies the damage and
 * removes it) or its lifeTime ends.
 */
using UnityEngine;

public class ZombieBullet : IngameEnemyAttack
{
    Vector3 shootDir;

    public void SetPos(Vector3 pos)
    {
        transform.position = pos;
    }

    public void SetShootDir(Vector3 dir)
    {
        shootDir = dir.normalized;
        transform.up = shootDir;
    }

    public override void MoveByTrs(Transform targetTrs)
    {
    }

    protected override void DoByLifeTime()
    {
        transform.Translate(shootDir * move_speed * Time.deltaTime, Space.World);
    }
}
