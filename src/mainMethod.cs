using System.Runtime.CompilerServices;
using UnityEngine;
using TMPro;

public class mainMethod : MonoBehaviour
{
    public int maxCoin = 15;
    public int frequency = 10;
    public GameObject player;
    public float walking_speed; 
    public GameObject coin;
    public float gameDuration = 30f; // Countdown duration in seconds
    private int currentCoins;
    private Vector3 boundary;
    private Vector2 playerSize;
    private bool game_running;
    private GameObject instructions;       // UI text for instructions
    private GameObject timerText;          // UI text for timer display
    private float timer;


    void Start()
    {
        // The world position of the screen's top-right corner. Its x, negated, is the left edge,
        // and its y is the height coins spawn from.
        boundary = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, Camera.main.transform.position.z));
        playerSize = new Vector2(player.GetComponent<SpriteRenderer>().bounds.size.x, player.GetComponent<SpriteRenderer>().bounds.size.y);

        // Find the UI objects in the scene
        instructions = GameObject.Find("Instructions");
        timerText = GameObject.Find("Timer");

        // Initialize timer
        timer = gameDuration;
    }

    void Update()
    {
        if (game_running)
        {
            // Update game state and handle player input
            timer -= Time.deltaTime;
            
            // The timer is clamped to zero so the display reads 0. The early return skips movement
            // and spawning on the frame the game ends.
            if (timer <= 0)
            {
                timer = 0;
                UpdateTimerUI();
                EndGame();
                return;
            }

            HandleMovementInput();
            generateCoin();
            // This hides the instructions on every running frame, so the game-over text set in
            // EndGame stays visible only while the game is stopped.
            instructions.SetActive(false);  // Hide instructions when game plays
            UpdateTimerUI();

        }
        else if (Input.GetMouseButtonDown(0))
        {
            // game_running starts false, so the first click starts the first round as well as any
            // later one.
            RestartGame();
        }
    }

    void generateCoin()
    {
        // Randomly create a coin if there aren't too many
        if (currentCoins < maxCoin && Random.Range(0, frequency) == 0)
        {
            makeCoin();
        }
    }

    public void makeCoin()
    {
        // Create a new coin
        GameObject newCoin = Instantiate(coin);
        // The tag lets EndGame find every live coin with FindGameObjectsWithTag.
        newCoin.tag = "Coin";
        newCoin.transform.position = new Vector2(Random.Range(-boundary.x, boundary.x), boundary.y);
        // Every coin must call removeCoin exactly once, either on a catch or on reaching the
        // floor, or the cap drifts.
        currentCoins++;
    }

    public void removeCoin()
    {
        // Keeps track of how many coins have been gotten or removed
        currentCoins--;
    }

    void HandleMovementInput()
    {
        // Get player position
        Vector3 player_pos = player.transform.position;

        // Handle moving the player
        if (Input.GetKey(KeyCode.RightArrow) && (player_pos.x < boundary.x-playerSize.x/5-0.3))
        {
            movePlayer(new Vector2(1, 0));
        }
        else if (Input.GetKey(KeyCode.LeftArrow) && (player_pos.x > -boundary.x+playerSize.x/2+3.5))
        {
            movePlayer(new Vector2(-1, 0));
        }
    }

    void movePlayer(Vector2 direction)
    {
        // Move the player
        player.transform.Translate(direction * walking_speed * Time.deltaTime);
    }

    void UpdateTimerUI()
    {
        // Displays how much time left is left on the timer
        float clampedTime = Mathf.Max(timer, 0);
        // Ceil shows whole seconds rounded up, so 0.2 s left displays as 1.
        timerText.GetComponent<TextMeshPro>().SetText($"Timer: {Mathf.Ceil(clampedTime)}");
    }

    void EndGame()
    {
        // Clearing the flag first makes Update wait for a click instead of counting down.
        game_running = false;

        // Destroyy any remaining objects
        GameObject[] coins = GameObject.FindGameObjectsWithTag("Coin");
        foreach (GameObject currCoin in coins)
        {
            Destroy(currCoin);
        }

        moveCoin.ResetScore(GameObject.Find("Score"));

        // Show "Game Over" text 
        instructions.SetActive(true);
        instructions.GetComponent<TextMeshPro>().SetText("Game Over! Please Click To Restart");

        // Reset timer
        timer = gameDuration; 
    }

    void RestartGame()
    {
        game_running = true;
        timer = gameDuration;
        // Coins destroyed in EndGame never call removeCoin, so the counter is zeroed here rather
        // than left at its old value.
        currentCoins = 0;
        instructions.SetActive(false);  // Hide instructions when game plays
        generateCoin();
    }
}
