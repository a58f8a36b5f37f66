/*
 * Forwards the book-open and page-open animation events to the assigned CBonusGame, and does
 * nothing when none is assigned.
 */
using UnityEngine;

public class CBonusGameAnimDelegate : MonoBehaviour
{
    public CBonusGame BonusGameController;

    public void AnimationOpenBookCompleted()
    {
        if (BonusGameController != null)
        {
            BonusGameController.AnimationOpenBookCompleted();
        }
    }

    public void AnimationOpenPageCompleted()
    {
        if (BonusGameController != null)
        {
            BonusGameController.AnimationOpenPageCompleted();
        }
    }
}
