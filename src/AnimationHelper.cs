/*
 * Plays an Animator's states by index: animationNames[i] is the state, animationLengths[i] its
 * length in seconds, used to go on to a next state once it has played. color tints the sprite.
 */
using System.Collections;
using UnityEngine;

public class AnimationHelper : MonoBehaviour
{
    [SerializeField] Animator anim;
    [SerializeField] SpriteRenderer sr;
    public string[] animationNames;
    public float[] animationLengths;

    Coroutine nextAnimCor;

    Animator Anim => anim != null ? anim : (anim = GetComponent<Animator>());
    SpriteRenderer Sr => sr != null ? sr : (sr = GetComponent<SpriteRenderer>());

    public Color color
    {
        get => Sr.color;
        set => Sr.color = value;
    }

    public void PlayAnimationByIndex(int index)
    {
        // A new state cancels a pending switch to the next one.
        if (nextAnimCor != null)
        {
            StopCoroutine(nextAnimCor);
            nextAnimCor = null;
        }
        Anim.Play(animationNames[index]);
    }

    public void PlayAnimationIndexThenPlayNextIndex(int index, int nextIndex)
    {
        PlayAnimationByIndex(index);
        nextAnimCor = StartCoroutine(IePlayNext(animationLengths[index], nextIndex));
    }

    IEnumerator IePlayNext(float delay, int nextIndex)
    {
        yield return new WaitForSeconds(delay);
        nextAnimCor = null;
        PlayAnimationByIndex(nextIndex);
    }
}
