using UnityEngine;
using TMPro;

public class moveCoin : MonoBehaviour
{
    public float speed;
    public float minSpeed = 3f;
    public float maxSpeed = 5f;
    private float currentSpeed;
    private Vector3 boundary;
    public float floorY;
    private mainMethod mainMethodScript;
    private AudioSource audioPlayer;
    public AudioClip coin_gained; 
    private GameObject scoreCounter;
    /// <summary>
    /// The score is static, so it is shared by every coin and outlives each destroyed one. Only
    /// ResetScore clears it.
    /// </summary>
    public static int scoreValue = 0;

    void Start()
    {
        mainMethodScript = GameObject.Find("Main Camera").GetComponent<mainMethod>();
        boundary = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, Camera.main.transform.position.z));
        // The float overload includes both ends, so each coin falls at a fixed speed between 3 and
        // 5 units per second.
        currentSpeed = Random.Range(minSpeed, maxSpeed);
        audioPlayer = GetComponent<AudioSource>();
        scoreCounter = GameObject.Find("Score"); 

        if (scoreCounter != null && scoreCounter.GetComponent<TextMeshPro>() != null)
        {
            // Each new coin refreshes the score text, which also repaints it after a reset.
            scoreCounter.GetComponent<TextMeshPro>().SetText($"Score: {scoreValue}");
        }
    }

    void Update()        
    {
        // If the coin hasn't reached the floor, it will move down. Note: adds a bit for padding so it's not right on our platform
        if (transform.position.y > floorY + GetComponent<SpriteRenderer>().bounds.size.y/2)
        {
            transform.Translate(new Vector3(0, -1, 0) * currentSpeed * Time.deltaTime);
        }

        // If the coin reaches the floor; get rid of it
        else if (transform.position.y <= floorY + GetComponent<SpriteRenderer>().bounds.size.y/2)
        {
            mainMethodScript.removeCoin();
            Destroy(gameObject);
        }
    }

    // Resets the score after game over
    public static void ResetScore(GameObject scoreCounter)
    {
        scoreValue = 0;

        if (scoreCounter != null && scoreCounter.GetComponent<TextMeshPro>() != null)
        {
            scoreCounter.GetComponent<TextMeshPro>().SetText("Score: 0");
        }
    }

    // This is for when the player has collided into the coin and has gotten it. It destory it and will add it to the scoreboard
    void OnCollisionEnter2D(Collision2D collision)
    {
        // Only the object tagged Player scores, and other collisions are ignored.
        if (collision.gameObject.CompareTag("Player"))
        {
            if (coin_gained != null)
            {
                // PlayClipAtPoint plays on a temporary object, so the sound continues after this
                // coin is destroyed below.
                AudioSource.PlayClipAtPoint(coin_gained, transform.position);
            }

            scoreValue++;

            if (scoreCounter != null && scoreCounter.GetComponent<TextMeshPro>() != null)
            {
                scoreCounter.GetComponent<TextMeshPro>().SetText($"Score: {scoreValue}");
            }

            mainMethodScript.removeCoin();
            Destroy(gameObject);
        }
    }
}
