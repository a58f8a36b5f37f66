/*
 * Shows or hides the tournament UI: showing activates it first, a hide without animation
 * deactivates it, and an animated hide only plays the fade-out and leaves the object active.
 */
using UnityEngine;

public class CTournamentGame : MonoBehaviour
{
    public GameObject UIGroup;

    public void SetUIVisible(bool _IsVisible, bool _IsAnimated)
    {
        if (_IsVisible || !_IsAnimated)
        {
            UIGroup.SetActive(_IsVisible);
        }
        if (_IsAnimated)
        {
            UIGroup.GetComponent<Animator>().PlayInFixedTime(_IsVisible ? "TournamentUIAnimFadeIn" : "TournamentUIAnimFadeOut");
        }
    }
}
