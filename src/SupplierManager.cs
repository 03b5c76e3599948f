/*
 * Drops supply crates during a round: from the round's start, every spawnDelay seconds of game time
 * while the tank is alive, a copy of supplyBoxPrefab is placed at a random spawn point. The crates
 * alive are tracked until they remove themselves; the end of the round clears the rest.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SupplierManager : MonoBehaviour
{
    private static SupplierManager instance;
    public static SupplierManager Instance => instance;

    public SupplyBox supplyBoxPrefab;
    public Transform[] spawnPoints;
    public float spawnDelay = 30f;

    private List<SupplyBox> supplyBoxes = new List<SupplyBox>();
    private Coroutine spawnCor;

    private void Awake()
    {
        instance = this;
    }

    private void Start()
    {
        EventManager.Instance.AddListener(ConstValue.EventInGameStart,
            new EventData(gameObject, (poster) => { StartSpawn(); }));
        EventManager.Instance.AddListener(ConstValue.EventInGameEnd,
            new EventData(gameObject, (poster) => { StopSpawn(); }));
        EventManager.Instance.AddListener(ConstValue.EventInGameForcedEnd,
            new EventData(gameObject, (poster) => { StopSpawn(); }));
        EventManager.Instance.AddListener(EventKey.LobbySetting,
            new EventData(gameObject, (poster) => { StopSpawn(); }));
    }

    private void StartSpawn()
    {
        StopSpawn();
        spawnCor = StartCoroutine(IeSpawn());
    }

    private void StopSpawn()
    {
        if (spawnCor != null)
            StopCoroutine(spawnCor);
        spawnCor = null;

        foreach (SupplyBox box in supplyBoxes.ToArray())
        {
            box.SetActiveFalse();
        }
    }

    private IEnumerator IeSpawn()
    {
        WaitForSeconds wait = new WaitForSeconds(spawnDelay);
        while (true)
        {
            yield return wait;
            if (!TankManager.Instance.IsTankAlive)
                yield break;

            SupplyBox box = Instantiate(supplyBoxPrefab, transform);
            supplyBoxes.Add(box);
            box.Init(spawnPoints[Random.Range(0, spawnPoints.Length)].position);
        }
    }

    public void Remove(SupplyBox box)
    {
        supplyBoxes.Remove(box);
    }
}
