using UnityEngine;
/// <summary>
/// Keeps whether the object is on screen, so the managers in gameController leave it alone.
/// Rocks, power-ups and clouds carry it.
/// </summary>
public class rocks : MonoBehaviour
{
    public bool isOnscreen;
    void OnBecameVisible()
    {
        isOnscreen = true;
    }
    void OnBecameInvisible()
    {
        isOnscreen = false;
    }
}
