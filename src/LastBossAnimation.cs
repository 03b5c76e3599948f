/*
 * Shows a boss cut-scene by activating its parent with time frozen and hides it with time
 * restored. Enabling the component freezes time and shows the parent. SetActiveParentFalse sets
 * time back and hides the parent, and SkipAnim fires the Animator's Skip trigger.
 */
using UnityEngine;

public class LastBossAnimation : MonoBehaviour
{
    Animator anim;

    void Awake()
    {
        anim = GetComponent<Animator>();
    }

    void OnEnable()
    {
        SetActiveParentTrue();
    }

    /// <summary>
    /// Time.timeScale becomes 0 while the parent is shown and 1 when it is hidden, not whatever
    /// value it held before.
    /// </summary>
    void SetActiveParent(bool IsActive)
    {
        if (IsActive)
        {
            Time.timeScale = 0;
        }
        else
        {
            Time.timeScale = 1f;
        }

        transform.parent.gameObject.SetActive(IsActive);
    }

    public void SetActiveParentFalse()
    {
        SetActiveParent(false);
    }

    public void SetActiveParentTrue()
    {
        SetActiveParent(true);
    }

    /// <summary>
    /// call in anim
    /// </summary>
    public void SkipAnim()
    {
        anim.SetTrigger("Skip");
    }
}
