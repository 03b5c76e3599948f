/*
 * Places waves of basic zombies (enemy pool 0) for the spawn manager. A wave is a block of colCnt
 * enemies side by side along one screen edge (0 top, 1 bottom, 2 right, 3 left, as in
 * GetPosVectorByIndex) and rowCnt rows going outward; a tornado wave spawns one enemy every delay
 * seconds on a circle round the screen, turning angleStep degrees each time.
 */
using System.Collections;
using UnityEngine;

public class EnemyPatternSpawner : MonoBehaviour
{
    [SerializeField] float spacing = 0.3f;

    static readonly Vector3[] outDirs = { Vector3.up, Vector3.down, Vector3.right, Vector3.left };

    public void MakeRadomDirWave(int stageIndex, int colCnt, int rowCnt)
    {
        MakeWave(stageIndex, colCnt, rowCnt, Random.Range(0, 4));
    }

    public void MakeWave(int stageIndex, int colCnt, int rowCnt, int dirType)
    {
        Vector3 outDir = outDirs[dirType];
        Vector3 sideDir = new Vector3(-outDir.y, outDir.x, 0);
        // The block is centred on a random point of that edge.
        Vector3 center = MonsterSpawnManager.Instance.GetPosVectorByIndex(dirType);
        for (int col = 0; col < colCnt; col++)
        {
            for (int row = 0; row < rowCnt; row++)
            {
                MakeEnemy(stageIndex, center + (sideDir * (col - (colCnt - 1) * 0.5f) + outDir * row) * spacing);
            }
        }
    }

    public void MakeTornadoWave(int stageIndex, int enemyAmount, int angleStep, float delay)
    {
        StartCoroutine(IeMakeTornadoWave(stageIndex, enemyAmount, angleStep, delay));
    }

    IEnumerator IeMakeTornadoWave(int stageIndex, int enemyAmount, int angleStep, float delay)
    {
        Camera cam = Camera.main;
        Vector3 center = cam.ViewportToWorldPoint(new Vector3(0.5f, 0.5f, 0));
        center.z = 0;
        // Just outside the screen's corners.
        Vector3 corner = cam.ViewportToWorldPoint(Vector3.one);
        corner.z = 0;
        float radius = Vector3.Distance(center, corner);
        float angle = Random.Range(0, 360f);
        for (int i = 0; i < enemyAmount; i++)
        {
            Vector3 dir = Quaternion.Euler(0, 0, angle) * Vector3.up;
            MakeEnemy(stageIndex, center + dir * radius);
            angle += angleStep;
            yield return new WaitForSeconds(delay);
        }
    }

    void MakeEnemy(int stageIndex, Vector3 pos)
    {
        IngameEnemy enemy = ResourceManager.Instance.GetEnemyFromPool(0);
        enemy.transform.position = pos;
        enemy.Init(stageIndex);
        MonsterSpawnManager.Instance.ingameEnemies.Add(enemy);
    }
}
