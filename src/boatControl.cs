using UnityEngine;
/// <summary>
/// On each boat. While the screen is held the boat moves toward the held half. reset, set by
/// gameController.continueAllowed, puts it back where it stood at Start.
/// </summary>
public class boatControl : MonoBehaviour
{
    public static bool reset;
    [SerializeField]
    float speed;
    Vector3 startPosition;
    void Start()
    {
        startPosition = transform.position;
    }
    void Update()
    {
        if (reset == true)
        {
            transform.position = startPosition;
            reset = false;
        }
        if (Input.GetMouseButton(0))        //held on the left half moves left, on the right half right
        {
            float direction = Input.mousePosition.x < Screen.width / 2 ? -1 : 1;
            transform.position += new Vector3(direction * speed * Time.deltaTime, 0, 0);
        }
    }
    /// <summary>
    /// A power-up gives one coin, saved so the round's counter follows it, and its body hides; a
    /// missile or a rock ends the round.
    /// </summary>
    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "powerup")
        {
            saveData.loadCoins();
            saveData.c.setCoins(saveData.c.getCoins() + 1);
            saveData.saveCoins();
            other.transform.GetChild(0).gameObject.SetActive(false);
        }
        else if (other.gameObject.tag == "missile" || other.gameObject.tag == "rock")
        {
            gameController.isGameOver = true;
        }
    }
}
