/*
 * Data a bullet carries: the index of its pool in the bullet pool group, and whether it passes
 * through the enemies it hits.
 */
[System.Serializable]
public class DataBullet
{
    public int bulletIndex;
    public bool isThroughable;
}
