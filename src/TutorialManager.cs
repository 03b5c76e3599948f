/*
 * Shows the tutorial pages one at a time. StartTutorialFromFirst opens tutorialPanel at the first
 * page; StopAndMoveNextIndex, called when a battle starts, ends the step a running tutorial waits
 * on and shows the next page, or closes the panel after the last page.
 */
using UnityEngine;

public class TutorialManager : MonoBehaviour
{
    private static TutorialManager instance;
    public static TutorialManager Instance => instance;

    public GameObject tutorialPanel;
    public GameObject[] tutorialPages;

    private int currentIndex;

    private void Awake()
    {
        instance = this;
    }

    public void StartTutorialFromFirst()
    {
        currentIndex = 0;
        for (int i = 0; i < tutorialPages.Length; i++)
        {
            tutorialPages[i].SetActive(i == currentIndex);
        }
        tutorialPanel.SetActive(true);
    }

    public void StopAndMoveNextIndex()
    {
        if (!tutorialPanel.activeSelf)
            return;

        tutorialPages[currentIndex].SetActive(false);
        currentIndex++;
        if (currentIndex < tutorialPages.Length)
            tutorialPages[currentIndex].SetActive(true);
        else
            tutorialPanel.SetActive(false);
    }
}
