using UnityEngine;

// No animation system here: keeps the state played and whether it plays.
public class SharkAnimScript : MonoBehaviour
{
    public enum AnimState
    {
        SWIM,
        ATTACK,
        DEATH
    }

    private AnimState currentAnim;
    private bool isPlaying;

    public void playAnimation(AnimState state, bool loop)
    {
        currentAnim = state;
        isPlaying = true;
    }

    public AnimState getCurrentAnim()
    {
        return currentAnim;
    }

    public void stopAnimation()
    {
        isPlaying = false;
    }
}
