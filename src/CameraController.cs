/*
 * The main camera's moves: ShakeEffect jolts it around its rest position with a fading strength,
 * and ZoomOut/ZoomIn ease its orthographic size between the lobby's and the battle's, then call
 * back once the zoom has finished.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Moves the main camera for effects. ShakeEffect jolts it around its position at Awake, with a
/// strength that fades to nothing over shakeTime. ZoomOut and ZoomIn ease its orthographic size to
/// the battle or lobby size over zoomTime, then run their callback. A new call stops the running
/// coroutine of its kind, so a replaced zoom never calls back.
/// </summary>
public class CameraController : MonoBehaviour
{
    private static CameraController instance;
    public static CameraController Instance => instance;

    [SerializeField] float lobbySize = 5f;
    [SerializeField] float ingameSize = 8f;
    [SerializeField] float zoomTime = 1f;
    [SerializeField] float shakeTime = 0.3f;
    [SerializeField] float shakeScale = 0.1f;

    private Camera cam;
    private Vector3 restPos;
    private Coroutine shakeCor;
    private Coroutine zoomCor;

    private void Awake()
    {
        instance = this;
        cam = GetComponent<Camera>();
        // Shakes always end here, so a camera moved after Awake snaps back to this point.
        restPos = transform.position;
    }

    public void ShakeEffect(float power)
    {
        if (shakeCor != null)
            StopCoroutine(shakeCor);
        shakeCor = StartCoroutine(IeShake(power * shakeScale));
    }

    IEnumerator IeShake(float strength)
    {
        for (float nowTime = 0; nowTime < shakeTime; nowTime += Time.deltaTime)
        {
            // Power 2 gives strength 0.2; halfway through shakeTime, each axis moves at most 0.1.
            float nowStrength = strength * (1 - nowTime / shakeTime);
            transform.position = restPos + new Vector3(UnityEngine.Random.Range(-nowStrength, nowStrength), UnityEngine.Random.Range(-nowStrength, nowStrength), 0);
            yield return null;
        }
        transform.position = restPos;
        shakeCor = null;
    }

    public void ZoomOut(Action callback)
    {
        Zoom(ingameSize, callback);
    }

    public void ZoomIn(Action callback)
    {
        Zoom(lobbySize, callback);
    }

    void Zoom(float toSize, Action callback)
    {
        if (zoomCor != null)
            StopCoroutine(zoomCor);
        zoomCor = StartCoroutine(IeZoom(toSize, callback));
    }

    IEnumerator IeZoom(float toSize, Action callback)
    {
        // Starting from the current size lets a replacing zoom carry on from where the stopped one
        // left off.
        float fromSize = cam.orthographicSize;
        for (float nowTime = 0; nowTime < zoomTime; nowTime += Time.deltaTime)
        {
            cam.orthographicSize = Mathf.Lerp(fromSize, toSize, nowTime / zoomTime);
            yield return null;
        }
        // The loop ends before the lerp reaches 1, so the exact size is set here.
        cam.orthographicSize = toSize;
        zoomCor = null;
        callback?.Invoke();
    }
}
