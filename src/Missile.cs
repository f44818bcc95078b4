using UnityEngine;
/// <summary>
/// One pooled missile. missileManager reuses it once it has exploded or is off screen.
/// </summary>
public class Missile : MonoBehaviour
{
    public bool isDestroyed;
    public bool isOnscreen;
    public bool shouldDisable;
    void OnBecameVisible()
    {
        isOnscreen = true;
    }
    void OnBecameInvisible()
    {
        isOnscreen = false;
    }
    void OnTriggerEnter2D(Collider2D other)     //explodes on whatever it touches
    {
        isDestroyed = true;
        transform.GetChild(0).gameObject.SetActive(false);      //hide the body
    }
}
