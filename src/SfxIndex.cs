/*
 * Indices of named sound effects in AudioManager's clip list. 0 is the button click and 3-4 the
 * boss blast and hit (IngameBoss plays those by number).
 */
namespace BulletDataDefine
{
    public enum SfxIndex
    {
        SFX_MonsterDead = 1,
        SFX_RocketDamage = 2,
        SFX_BossDead = 5,
        SFX_BossAlert = 6,
    }
}
